// Stand-in for ClockStone Audio Toolkit's AudioObject (library not available here): a playing item on its own GameObject, no sound.
using UnityEngine;

public class AudioObject : MonoBehaviour
{
    public string audioID;
    public AudioCategory category;
    public AudioItem audioItem;
    // Seconds played so far (unscaled, as sound plays through timeScale 0), counting from the start time.
    public float playTime;

    AudioController controller;
    float delayLeft;
    bool playing;

    internal void Begin(AudioController owner, string id, AudioCategory cat, AudioItem item, float delay, float startTime)
    {
        controller = owner;
        audioID = id;
        category = cat;
        audioItem = item;
        delayLeft = delay;
        playTime = startTime;
        playing = true;
    }

    public bool IsPlaying() { return playing && this != null; }

    public void Stop()
    {
        if (!playing) return;
        playing = false;
        if (controller != null) controller.Forget(this);
        if (this != null) Destroy(gameObject);
    }

    void Update()
    {
        if (!playing) return;
        float dt = Time.unscaledDeltaTime;
        if (delayLeft > 0f) { delayLeft -= dt; if (delayLeft > 0f) return; dt = -delayLeft; delayLeft = 0f; }
        playTime += dt;
        if (audioItem != null && !audioItem.Loop && audioItem.Length > 0f && playTime >= audioItem.Length) Stop();
    }

    void OnDestroy()
    {
        playing = false;
        if (controller != null) controller.Forget(this);
    }
}
