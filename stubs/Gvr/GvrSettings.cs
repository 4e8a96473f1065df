// Stand-in for the Google VR SDK's GvrSettings (device settings not available here): the user's handedness, set by the host.
public static class GvrSettings
{
    public enum UserPrefsHandedness { Right, Left }

    public static UserPrefsHandedness Handedness { get; set; } = UserPrefsHandedness.Right;
}
