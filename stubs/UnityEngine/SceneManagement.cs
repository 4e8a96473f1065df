// Stand-in for UnityEngine.SceneManagement (engine not available here): the scripts import it; loading a scene only logs, as there is one scene built by the host.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Debug.Log("LoadScene: " + sceneName); }
    }
}
