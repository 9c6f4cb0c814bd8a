/*
 * Chooses one of several sub-effects by a float parameter: the value is compared against ascending
 * or descending thresholds to find a 1-based level, and the sub-effect at that level supplies the
 * clip. The level is kept between calls and only recomputed when the parameter bag contains the
 * configured key, so otherwise the last level, initially 1, keeps playing.
 */
using UnityEngine;

public class GraduatedSoundEffect : SoundEffect {

    protected SoundEffect[] _graduatedSoundEffects;
    protected string[] _audioClipSubDirs;
    protected int _numbGraduatedLevels = -1;
    protected int _currentGraduatedLevel = 1;
    protected SFXParameterKey _graduatedLevelParamKey;

    float[] _graduationCriteria;
    GraduationDirection _graduationDirection;

    public GraduatedSoundEffect(SFXKey sfxKey, SoundEffect[] graduatedEffects, float[] graduatedCriteria, GraduationDirection graduationDirection, SFXParameterKey sfxParameterKey )
        :base(sfxKey, string.Empty) {
        if(graduatedEffects != null) {

            _graduatedSoundEffects = graduatedEffects;
            _numbGraduatedLevels = _graduatedSoundEffects.Length;
            _graduatedLevelParamKey = sfxParameterKey;
        }
        _graduationCriteria = graduatedCriteria;
        _graduationDirection = graduationDirection;
    }

    #region overrides

    public override AudioClip GetAudioClip(AudioProvider audioProvider, SoundEffectParameterBag parameters) {

        if(NeedsRefresh) {
            RefreshAudioClips(audioProvider);
        }

        AudioClip chosenAudioClip = null;

        if(parameters != null && parameters.ContainsKey(_graduatedLevelParamKey))
            UpdateGraduatedLevel(parameters);

        // Levels are 1-based, hence the -1 when indexing the sub-effect array.
        chosenAudioClip = _graduatedSoundEffects[_currentGraduatedLevel - 1].GetAudioClip(audioProvider);

        return chosenAudioClip;

    }

    protected override void RefreshAudioClips(AudioProvider audioProvider) {
        foreach (SoundEffect sfx in _graduatedSoundEffects) {
            sfx.NeedsRefresh = true;
        }

        // Only the children are marked; clearing this flag makes later calls skip the refresh
        // until NeedsRefresh is set again.
        NeedsRefresh = false;
    }


    #endregion

    /// <summary>
    /// Updates the currentGraduatedLevel by evaluating the current parameters against the graduation criteria
    /// </summary>
    /// <param name="sfxParams">The bag of SoundEffectParameters for this instance.</param>
    protected bool UpdateGraduatedLevel(SoundEffectParameterBag sfxParams) {
        bool didUpdateLevel = false;
        int desiredGraduatedLevel = -1;

        // The parameter under this key must be a SoundEffectParameter<float>; for any other type
        // the as-cast gives null.
        SoundEffectParameter<float> gradLevelParam = sfxParams[_graduatedLevelParamKey] as SoundEffectParameter<float>;

        float currentParameterValue = gradLevelParam.ParamValue;

        // Example with criteria {10, 20} and 3 levels, ascending: 15 fails 10, moves to 2, passes
        // 20, so level 2; 25 matches nothing, so level 3. Descending starts at 3, so 15 gives 2
        // and 5 gives 3.
        int currentCriteriaIndex = 1;
        if (_graduationDirection == GraduationDirection.DESCENDING)
            currentCriteriaIndex = _numbGraduatedLevels;

        foreach (float criteriaValue in _graduationCriteria) {
            if (currentParameterValue <= criteriaValue) {
                desiredGraduatedLevel = currentCriteriaIndex;
                break;
            }
            else {

                if (_graduationDirection == GraduationDirection.DESCENDING)
                    currentCriteriaIndex -= 1;
                else
                    currentCriteriaIndex += 1;
            }
        }

        // if the value discovered above is the same as the value passed in, there is no need to update the new
        // graduated level param.  If not, go ahead and update it.
        if (desiredGraduatedLevel == -1) {
            // No threshold matched, so the index is one step past the last criterion: with N
            // criteria that is N + 1 ascending or levels - N descending, which must be a valid
            // level.
            desiredGraduatedLevel = currentCriteriaIndex;
        }

        if (desiredGraduatedLevel != _currentGraduatedLevel) {
            didUpdateLevel = true;
            _currentGraduatedLevel = desiredGraduatedLevel;
        }

        AudioHelper.logMsg("SetGraduatedLevel currentGraduated:" + _currentGraduatedLevel, AudioHelper.AUDIO_LOG_LEVEL.NO_LOG);

        return didUpdateLevel;

    }


}
