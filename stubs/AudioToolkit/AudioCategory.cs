// Stand-in for ClockStone Audio Toolkit's AudioCategory and AudioItem (library not available here): names and lengths as the scene sets them.
using System;

[Serializable]
public class AudioCategory
{
    public string Name;
    public AudioItem[] AudioItems;

    public AudioCategory(string name, params AudioItem[] items) { Name = name; AudioItems = items; }
}

[Serializable]
public class AudioItem
{
    public string Name;
    public bool Loop;
    // Seconds the (blank) clip lasts: a non-looping item ends after it; 0 plays until stopped.
    public float Length;

    public AudioItem(string name, float length = 0f, bool loop = false) { Name = name; Length = length; Loop = loop; }
}
