// Stand-in for UnityEngine.VR.InputTracking (no headset here): Recenter calls are counted for the host.
namespace UnityEngine.VR
{
    public static class InputTracking
    {
        public static int recenterCount;
        public static void Recenter() { recenterCount++; }
    }
}
