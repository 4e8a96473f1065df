// Stand-in for UnityEngine.VR.InputTracking (no headset here): Recenter does nothing.
namespace UnityEngine.VR
{
    public static class InputTracking
    {
        public static void Recenter() { }
    }
}
