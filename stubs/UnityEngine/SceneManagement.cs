// Stand-in for UnityEngine.SceneManagement (engine not available here): the scripts import it but call nothing in it (there is one scene, built by the host).
namespace UnityEngine.SceneManagement
{
}
