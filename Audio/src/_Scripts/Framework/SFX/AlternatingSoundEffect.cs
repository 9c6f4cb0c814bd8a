/*
 * Plays a set of sub-effects in round-robin order, but first gives the random-occurrence children
 * a chance: a due random clip is returned in place of the next alternating clip and the rotation
 * does not advance. Refreshing marks every sub-effect for refresh and then lets the base refresh
 * the random children.
 */
using UnityEngine;

public class AlternatingSoundEffect : SoundEffectWithRandomOccurences
{

    protected SoundEffect[] _alternatingSoundEffects;
    protected int _numberAlternations;
    protected int _alternatingPosition = -1;

    /// <summary>
    /// The container gets an empty clip path and subdirectory, since GetAudioClip draws clips only
    /// from the sub-effects and random occurrences; the array must be non-null because its Length
    /// is read here.
    /// </summary>
    public AlternatingSoundEffect(SFXKey sfxKey, SoundEffect[] alternatingSoundEffects, RandomOccurencesSoundEffect.RandSFX[] sfxRandomOccurences)
        : base(sfxKey, string.Empty, string.Empty, sfxRandomOccurences) {
        _alternatingSoundEffects = alternatingSoundEffects;
        _numberAlternations = alternatingSoundEffects.Length;
        _alternatingPosition = -1;
    }

    #region overrides

    public override AudioClip GetAudioClip(AudioProvider audioProvider) {

        if(NeedsRefresh) {
            RefreshAudioClips(audioProvider);
        }


        AudioClip chosenAudioClip = null;

        
        chosenAudioClip = _sfxRandomOccurences.GetAudioClip(audioProvider);

        if (chosenAudioClip == null) {

            chosenAudioClip = _alternatingSoundEffects[GetNextAlternatingPosition()].GetAudioClip(audioProvider);

            if (chosenAudioClip == null) {
                AudioHelper.logMsg("AlternatingSoundEfect.GetAudioClip No clip found.", AudioHelper.AUDIO_LOG_LEVEL.WARN);
            }
        }

        return chosenAudioClip;
    }

    protected override void RefreshAudioClips(AudioProvider audioProvider) {
        foreach (SoundEffect sfx in _alternatingSoundEffects) {
            sfx.NeedsRefresh = true;
        }

        // Calls the base so the inner RandomOccurenceSFX can Refresh themselves.
        base.RefreshAudioClips(audioProvider);
    }

    /// <summary>
    /// The position starts at -1, so the first call returns 0; with 3 sub-effects successive calls
    /// return 0, 1, 2, 0, 1 and so on.
    /// </summary>
    protected int GetNextAlternatingPosition() {
        _alternatingPosition++;

        if(_alternatingPosition == _numberAlternations) {
            _alternatingPosition = 0;
        }
        return _alternatingPosition;
    }

    public void ResetAlternationPosition() {
        _alternatingPosition = -1;
    }

    /// <summary>
    /// Adds to the inherited count; Length / 2 is integer division before rounding, so 4 or 5
    /// sub-effects add 2, and exactly 2 also add 2.
    /// </summary>
    protected override void SetNumbReqdAudioSources() {
        if(_alternatingSoundEffects != null) {
            if(_alternatingSoundEffects.Length == 2) {
                NumbReqdAudioSources += 2;
            }
            else {
                // We only need 2 audio sources for each called instance since they will be cycled.
                NumbReqdAudioSources += (int)Mathf.Round(_alternatingSoundEffects.Length / 2);
            }
        }
    }
    #endregion
}
