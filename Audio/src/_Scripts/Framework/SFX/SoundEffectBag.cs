/*
 * Dictionary of sound effects keyed by SFXKey, with an index from animation names to keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundEffectBag : Dictionary<SFXKey,SoundEffect> {


    public class AnimationNameKeys: Dictionary<string,SFXKey> {
        /// <summary>
        /// Keeps the first key for a name; an identical repeat is ignored and a different key only
        /// logs a warning.
        /// </summary>
        public void Add(string animName, SFXKey sfxKey){
            if(!this.ContainsKey(animName)) {
                base.Add(animName, sfxKey);
            }
            else {
                if(this[animName] != sfxKey)
                    AudioHelper.logMsg("AnimationSoundEffectKeys: Trying to set different SFXKey's to the same animation name.", AudioHelper.AUDIO_LOG_LEVEL.WARN);
            }

        }
    }

    public AnimationNameKeys AnimNameIndex = new AnimationNameKeys();
    
}
