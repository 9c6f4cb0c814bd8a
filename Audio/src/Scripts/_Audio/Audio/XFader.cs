/*
 * Cross-fades between AudioSources at one shared volume. InitializeAndPlay starts the first source
 * at full volume. Each XFade call starts a new source silent, and Update then raises it while
 * lowering the previous source over xFadeLength, stopping the old one when the fade ends.
 */
using UnityEngine;

public class XFader : MonoBehaviour
{
    public float xFadeLength;
    private AudioSource _current, _previous;
    private float _volume, _elapsed;
    private bool _fading;

    public bool Initialized { get; private set; }

    public void InitializeAndPlay(AudioSource src, float targetVolume)
    {
        _current = src;
        _volume = targetVolume;
        src.volume = targetVolume;
        src.Play();
        Initialized = true;
    }

    // fades the current source out and newSrc in over xFadeLength; newSrc becomes the current source
    public void XFade(AudioSource newSrc)
    {
        // If a new cross-fade begins before the last one has ended, the source still fading out is
        // stopped at once, unless it is the one being faded back in.
        if (_previous != null && _previous != newSrc)
        {
            _previous.Stop();
        }
        // Cross-fading to the source that is already current leaves no previous source, so only
        // that source fades in from zero.
        _previous = _current != newSrc ? _current : null;
        _current = newSrc;
        _elapsed = 0f;
        _fading = true;
        newSrc.volume = 0f;
        newSrc.Play();
    }

    void Update()
    {
        if (!_fading)
        {
            return;
        }
        _elapsed += Time.deltaTime;
        float t = xFadeLength > 0f ? Mathf.Clamp01(_elapsed / xFadeLength) : 1f;
        _current.volume = _volume * t;
        if (_previous != null)
        {
            _previous.volume = _volume * (1f - t);
        }
        if (t >= 1f)
        {
            _fading = false;
            if (_previous != null)
            {
                _previous.Stop();
                _previous = null;
            }
        }
    }
}
