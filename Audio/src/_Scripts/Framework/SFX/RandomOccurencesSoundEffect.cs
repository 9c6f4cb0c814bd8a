/*
 * Holds RandSFX children, each of which becomes due after a randomized number of checks or a
 * randomized number of seconds. GetAudioClip asks the children in array order and plays the first
 * due one that yields a clip, then resets that child's randomized interval. Init must run before
 * use so every child starts with a fresh interval and timestamp.
 */
using UnityEngine;

public class RandomOccurencesSoundEffect : SoundEffect {

    public RandSFX[] RandomSFX;
    public RandomOccurencesSoundEffect(SFXKey sfxKey, string audioClipPath, string audioClipSubDir, RandSFX[] sfxRandomOccurences)
        : base(sfxKey, audioClipPath, audioClipSubDir) {

        if (sfxRandomOccurences != null) {
            RandomSFX = sfxRandomOccurences;
        }
    }

    public override AudioClip GetAudioClip(AudioProvider audioProvider) {

        AudioClip chosenAudioClip = null;

        if (RandomSFX != null) {
            // Checking a child also counts one occurrence for it, and children after the first one
            // that yields a clip are not checked on this call.
            foreach (RandSFX sfxRandom in RandomSFX) {
                if (sfxRandom.ItIsTimeToPlay()) {
                    chosenAudioClip = sfxRandom.GetAudioClip(audioProvider);
                    // A due child is reset even if it returned no clip, and the loop then moves on
                    // to the next child.
                    sfxRandom.ResetFrequencyRandomization();
                }

                if (chosenAudioClip != null)
                    break;
            }
        }

        return chosenAudioClip;
    }

    protected override void RefreshAudioClips(AudioProvider audioProvider){
        if(RandomSFX != null){
            foreach(RandomOccurencesSoundEffect.RandSFX randSfx in RandomSFX) {
                randSfx.NeedsRefresh = true;
            }
        }
    }



    /// <summary>
    /// Stops at the first due child and resets nothing, so a check here followed by GetAudioClip
    /// counts two occurrences for each child it reached.
    /// </summary>
    public virtual bool ItIsTimeToPlay() {
        if(RandomSFX != null) {
            foreach (RandSFX sfxRandom in RandomSFX) {
                if (sfxRandom.ItIsTimeToPlay())
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Two children need 2 sources; otherwise it is 1 plus Length / 2 in integer division, so 1
    /// child gives 1 and 5 children give 3.
    /// </summary>
    protected override void SetNumbReqdAudioSources() {

        if(RandomSFX != null) {
            NumbReqdAudioSources = 1;
            if(RandomSFX.Length == 2) {
                NumbReqdAudioSources = 2;
            }
            else {
                NumbReqdAudioSources += (int)Mathf.Round(RandomSFX.Length / 2);
            }    
        }

        
    }

    public override void Init() {
        base.Init();

        if (RandomSFX != null) {
            foreach(RandomOccurencesSoundEffect.RandSFX randSfx in RandomSFX) {
                randSfx.Init();
            }
        }
    }

    public class RandSFX : SoundEffect {
        internal int _freqInSeconds;
        internal int _freqInOccurs;
        /// <summary>
        /// A factor of 0.1 lets each interval vary from 90% to 110% of its base value; both
        /// constructors overwrite it.
        /// </summary>
        float _randFreqOffsetFactor = 0.1f;
        int _occursSinceLastPlay;
        int _randomizedOccurFrequency;
        System.TimeSpan _randomizedTimeFrequency;
        System.DateTime _lastPlayed;

        public RandSFX(SFXKey sfxKey, AudioClip[] clips, int freqInSeconds, int freqInOccurs, float randFreqOffsetFactor) : base(sfxKey,clips) {
            _freqInSeconds = freqInSeconds;
            _freqInOccurs = freqInOccurs;
            _randFreqOffsetFactor = randFreqOffsetFactor;
        }



        public RandSFX(SFXKey sfxKey, string audioClipPath, string audioClipSubDir, int freqInSeconds, int freqInOccurs, float randFreqOffsetFactor)
            : base(sfxKey, audioClipPath, audioClipSubDir) {
            _freqInSeconds = freqInSeconds;
            _freqInOccurs = freqInOccurs;
            _randFreqOffsetFactor = randFreqOffsetFactor;
        }


        #region overrides

        public override void Init() {
            base.Init();
            ResetFrequencyRandomization();
        }
        
        /// <summary>
        /// A frequency of zero or less disables that trigger; when both are set, either one firing
        /// is enough, and every call counts one occurrence.
        /// </summary>
        public bool ItIsTimeToPlay() {

            if (_freqInOccurs > 0) {
                _occursSinceLastPlay++;
                AudioHelper.logMsg("SFXwRO.ItIsTimeToPlay 1: _occursSinceLastPlay: " + _occursSinceLastPlay + " _randomizedOccurFrequency: " + _randomizedOccurFrequency, AudioHelper.AUDIO_LOG_LEVEL.SFX_ACTIVATE_PLAY);
                if (_occursSinceLastPlay >= _randomizedOccurFrequency) {
                    return true;
                }
            }
            if (_freqInSeconds > 0) {
                System.DateTime currentTime = System.DateTime.Now;
                AudioHelper.logMsg("SFXwRO.ItIsTimeToPlay 1: _lastPlayed: "+ _lastPlayed + " currentTime: "+ currentTime + " _randomizedTimeFrequency: "+ _randomizedTimeFrequency, AudioHelper.AUDIO_LOG_LEVEL.SFX_ACTIVATE_PLAY);
                if (_lastPlayed.Add(_randomizedTimeFrequency) <= currentTime) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Example: 30 seconds with factor 0.1 draws a multiplier between 0.9 and 1.1 and rounds to
        /// 27 to 33 whole seconds, restarting the clock; 10 occurrences becomes 9 to 11 with the
        /// counter cleared.
        /// </summary>
        public void ResetFrequencyRandomization() {
            if (_freqInSeconds > 0) {
                float randFreqOffset = Random.Range(1f - _randFreqOffsetFactor, 1f + _randFreqOffsetFactor);
                _randomizedTimeFrequency = new System.TimeSpan(0, 0, Mathf.RoundToInt(_freqInSeconds * randFreqOffset));
                _lastPlayed = System.DateTime.Now;
            }
            if (_freqInOccurs > 0) {
                _randomizedOccurFrequency = Mathf.RoundToInt(_freqInOccurs * Random.Range(1f - _randFreqOffsetFactor, 1f + _randFreqOffsetFactor));
                _occursSinceLastPlay = 0;
            }
        }

        #endregion
        


    }


}
