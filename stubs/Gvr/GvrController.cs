// Stand-in for the Google VR SDK's GvrController (Daydream controller, a device not available here): static state the host sets each frame.
using UnityEngine;

public enum GvrConnectionState { Error, Disconnected, Connected }

public class GvrController : MonoBehaviour
{
    public static GvrConnectionState State { get; set; } = GvrConnectionState.Disconnected;
    public static Quaternion Orientation { get; set; } = Quaternion.identity;
    public static bool ClickButton { get; set; }
    public static bool ClickButtonDown { get; set; }
    public static bool AppButton { get; set; }
    public static bool AppButtonDown { get; set; }

    static bool s_releaseClick, s_releaseApp;

    // Host: the touchpad click held for one frame (ClickButton and ClickButtonDown until HostEndFrame).
    public static void HostPressClick()
    {
        ClickButtonDown = !ClickButton;
        ClickButton = true;
        s_releaseClick = true;
    }

    // Host: the app button held for one frame (AppButton and AppButtonDown until HostEndFrame).
    public static void HostPressApp()
    {
        AppButtonDown = !AppButton;
        AppButton = true;
        s_releaseApp = true;
    }

    // Host: call after each frame's updates: the Down flags last one frame, and a HostPress* is released.
    public static void HostEndFrame()
    {
        ClickButtonDown = false;
        AppButtonDown = false;
        if (s_releaseClick) { ClickButton = false; s_releaseClick = false; }
        if (s_releaseApp) { AppButton = false; s_releaseApp = false; }
    }

    // Host: back to a disconnected controller at rest (between runs in one process).
    public static void HostReset()
    {
        State = GvrConnectionState.Disconnected;
        Orientation = Quaternion.identity;
        ClickButton = ClickButtonDown = AppButton = AppButtonDown = false;
        s_releaseClick = s_releaseApp = false;
    }
}
