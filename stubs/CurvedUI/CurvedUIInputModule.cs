// Stand-in for CurvedUI's CurvedUIInputModule (library not available here): the custom ray's button state, shared statically.
using UnityEngine;

namespace CurvedUI
{
    public class CurvedUIInputModule : MonoBehaviour
    {
        // Set by the game each frame: whether the custom ray's button is held.
        public static bool CustomRayButtonPressed { get; set; }
    }
}
