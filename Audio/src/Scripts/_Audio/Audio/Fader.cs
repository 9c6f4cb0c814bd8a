/*
 * Fades one AudioSource's volume in a straight line from a start level to a target over a set
 * time. InitializeAndPlay fades up from silence and starts playback, and FadeOut fades down from
 * the current volume. Both call StartFade, which applies the first step at once. Update then
 * advances the fade every frame until it ends and drops the source.
 */
using UnityEngine;

public class Fader : MonoBehaviour
{
    public float fadeInLength;
    public float fadeOutLength;
    private AudioSource _source;
    private float _from, _to, _length, _elapsed;
    private bool _fadingOut;

    // the fade-out has finished (AudioManager then stops the source)
    public bool IsComplete { get; private set; }

    public void InitializeAndPlay(AudioSource src, float targetVolume)
    {
        StartFade(src, 0f, targetVolume, fadeInLength, false);
        src.Play();
    }

    public void FadeOut(AudioSource src)
    {
        StartFade(src, src.volume, 0f, fadeOutLength, true);
    }

    private void StartFade(AudioSource src, float from, float to, float length, bool fadingOut)
    {
        _source = src;
        _from = from;
        _to = to;
        _length = length;
        _elapsed = 0f;
        _fadingOut = fadingOut;
        IsComplete = false;
        Step(0f);
    }

    void Update()
    {
        if (_source != null)
        {
            Step(Time.deltaTime);
        }
    }

    private void Step(float deltaTime)
    {
        _elapsed += deltaTime;
        // A length of zero or less jumps straight to the end, avoiding a division by zero: length
        // 0 gives t = 1 and the target volume at once.
        float t = _length > 0f ? Mathf.Clamp01(_elapsed / _length) : 1f;
        _source.volume = Mathf.Lerp(_from, _to, t);
        if (t >= 1f)
        {
            // Only a finished fade-out counts as complete; a finished fade-in leaves it false.
            IsComplete = _fadingOut;
            _source = null;
        }
    }
}
