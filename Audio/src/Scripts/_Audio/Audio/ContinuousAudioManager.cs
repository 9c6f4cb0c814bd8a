/*
 * Derived manager that, once active, waits DelayStart seconds after Start and then plays every
 * continuous effect except those activated by the trigger parameter, which wait for activation.
 * StopAllSoundEffects stops every loaded effect and deactivates listening.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ContinuousAudioManager : AudioManager
{
    public int DelayStart;
    
    
    // Initialization
    void Start()
    {
        if (Active)
        {
            StartCoroutine(Delay(DelayStart));
        }
    }

    private void StartSoundEffects()
    {
        foreach (SoundEffect sfx in SoundEffects.Values)
        {
            IContinuous sfxCont = sfx as IContinuous;
            if (sfxCont != null)
            {
                // Trigger-activated effects are left in the inactive set.
                if (sfxCont.ListenerActivationParam == null || sfxCont.ListenerActivationParam.SFXParamKey != SFXParameterKey.TRIGGER)
                {
                    PlaySoundEffect(sfx.SFXKey);
                }
            }
        }
    }

    public void StopAllSoundEffects()
    {
        foreach (SFXKey sfxKey in SoundEffects.Keys)
        {
            StopSoundEffect(sfxKey, true);
        }
    }
     
    IEnumerator Delay(float seconds) 
    {
        yield return new WaitForSeconds(seconds);
        StartSoundEffects();
    }
}
