// Stand-in for ClockStone Audio Toolkit's AudioController (library not available here): plays named items as AudioObjects, no sound.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    // The categories and their items, as the scene configures them.
    public AudioCategory[] AudioCategories;

    // The objects playing now (the host's `look` reads this through GetPlayingAudioObjects).
    List<AudioObject> playing = new List<AudioObject>();

    static AudioController s_instance;

    // The controller in the scene: the last one awoken, else the active object named "AudioController".
    public static AudioController Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = GameObject.Find("AudioController");
                s_instance = go == null ? null : go.GetComponent<AudioController>();
            }
            return s_instance;
        }
    }

    void Awake() { s_instance = this; }

    void OnDestroy() { if (s_instance == this) s_instance = null; }

    // Places a new AudioObject at worldPosition under parentObj; an unknown id logs a warning and returns null.
    public static AudioObject Play(string audioID, Vector3 worldPosition, Transform parentObj)
    {
        return Play(audioID, worldPosition, parentObj, 1f, 0f, 0f);
    }

    public static AudioObject Play(string audioID, Vector3 worldPosition, Transform parentObj, float volume, float delay, float startTime)
    {
        AudioController ac = Instance;
        if (ac == null) { Debug.LogWarning("No AudioController found in the scene: cannot play '" + audioID + "'."); return null; }
        AudioCategory category;
        AudioItem item = ac.FindItem(audioID, out category);
        if (item == null) { Debug.LogWarning("Audio item with name '" + audioID + "' does not exist"); return null; }

        GameObject go = new GameObject("AudioObject:" + audioID);
        go.transform.position = worldPosition;
        if (parentObj != null) go.transform.SetParent(parentObj, true);
        AudioObject ao = go.AddComponent<AudioObject>();
        ao.Begin(ac, audioID, category, item, delay, startTime);
        ac.playing.Add(ao);
        return ao;
    }

    // Stops every playing object of that id; false when none was playing.
    public static bool Stop(string audioID)
    {
        bool any = false;
        foreach (AudioObject ao in GetPlayingAudioObjects(true))
            if (ao.audioID == audioID) { ao.Stop(); any = true; }
        return any;
    }

    public static List<AudioObject> GetPlayingAudioObjects(bool includePausedAudio)
    {
        return GetPlayingAudioObjects(null, includePausedAudio);
    }

    // The live objects whose category has that name (all of them when categoryName is null).
    public static List<AudioObject> GetPlayingAudioObjects(string categoryName, bool includePausedAudio)
    {
        var result = new List<AudioObject>();
        AudioController ac = Instance;
        if (ac == null) return result;
        ac.playing.RemoveAll(a => a == null || !a.IsPlaying());
        foreach (AudioObject ao in ac.playing)
            if (categoryName == null || (ao.category != null && ao.category.Name == categoryName)) result.Add(ao);
        return result;
    }

    internal void Forget(AudioObject ao) { playing.Remove(ao); }

    AudioItem FindItem(string audioID, out AudioCategory category)
    {
        category = null;
        if (AudioCategories == null) return null;
        foreach (AudioCategory c in AudioCategories)
        {
            if (c == null || c.AudioItems == null) continue;
            foreach (AudioItem i in c.AudioItems)
                if (i != null && i.Name == audioID) { category = c; return i; }
        }
        return null;
    }
}
