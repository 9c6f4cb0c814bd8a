using System;
using UnityEngine;

/// <summary>
/// Plays one dialog line at a time. Each line is recorded as SAID on this manager and as HEARD on
/// other dialog managers within 20 units.
/// </summary>
public class DialogAudioManager : AudioManager
{
    public override void PlaySoundEffect(SoundEffect sFX)
    {
        // for now, stop all other sounds, and queue this one up
        DialogSoundEffect dialogSFX = sFX as DialogSoundEffect;
        if (dialogSFX != null)
        {
            // The clip is fetched before anything is stopped, so a missing clip leaves the current
            // line playing. Effects that are not DialogSoundEffect are ignored.
            AudioClip clip = sFX.GetAudioClip(_audioProvider);
            if (clip != null)
            {
                StopAllSoundEffects();
                // Dialog always takes a pool slot and never a fixed source.
                AssignAudioSourceFromPool(ref sFX);
                AudioSource audioSource = _audioSources[(dialogSFX.CurrentAudioSource-1)];
                PlaySoundEffect(clip, sFX, audioSource);
				
                // The speaker and the listeners record the same timestamp. The speaker's own
                // distance is 0.
                DateTime occurrenceTime = DateTime.Now;
                string clipFile = clip.name;
                dialogSFX.AddOccurence(occurrenceTime, DialogSoundEffect.OccurrenceType.SAID, 0f, clipFile);
                UpdateOccurrencesInOtherDialogActors(occurrenceTime, dialogSFX.SFXKey, clipFile);
            }
        }
    }

    public void StopAllSoundEffects()
    {
        // stop whatever source is playing
        foreach (SoundEffect sfx in SoundEffects.Values)
        {
            // A CurrentAudioSource of 0 means the effect never played, so there is no source to
            // stop.
            if (sfx.CurrentAudioSource > 0 && _audioSources[(sfx.CurrentAudioSource-1)].isPlaying)
            {
                _audioSources[(sfx.CurrentAudioSource-1)].Stop();
            }
        }
    }
    
    public override void LoadSoundEffects()
    {
        // Restrictions are added after the base load because they attach to the loaded effects.
        // Actors not listed here get no restrictions.
        base.LoadSoundEffects();
        
		if (SoundEffects != null)
		{
			switch(SoundEffectsActor)
			{
				case SFXActor.JOSEPH:
						AddDialogRestrictionsJoseph();					
                    break;
				
				case SFXActor.REDCOAT1:
				case SFXActor.REDCOAT3:
					AddDialogRestrictionsSmartRedcoat();
					break;
				case SFXActor.REDCOAT2:
					AddDialogRestrictionsDumbRedcoat();
					break;
				default:
				break;
			}
		}
    }
	
    private void UpdateOccurrencesInOtherDialogActors(DateTime occTime, SFXKey sfxKey, string clipFile)
    {
        // first find all dialog audio managers (unity is finicky unless it is done this way)
        DialogAudioManager[] daMgrs = (DialogAudioManager[])GameObject.FindObjectsOfType(typeof(DialogAudioManager));
        if (daMgrs != null)
        {
            // then loop through each, ignoring 'this', and add this occurence / for this sfx to any that can hear it
            foreach (DialogAudioManager daMgr in daMgrs)
            {
                //check whether in the approximimate distance, greater than 0, but after 20 units - we will stop exchanging dialog rules
                float dist = Vector3.Distance(daMgr.transform.position, transform.position);
                // A distance of 0 excludes this manager itself, and any other manager at exactly
                // the same position.
                if (dist > 0 && dist < 20f)  // then check that it contains the sound effect
                {
                    if (daMgr.SoundEffects.ContainsKey(sfxKey))
                    {
                        DialogSoundEffect dSfx = daMgr.SoundEffects[sfxKey] as DialogSoundEffect;
                        if (dSfx != null)
                        {
                            dSfx.AddOccurence(occTime, DialogSoundEffect.OccurrenceType.HEARD, dist, clipFile);
                        }
                    }           
                }
            }
            
        }
    }

	void AddDialogRestrictionsDumbRedcoat()
	{
				// The foreach casts every loaded effect to DialogSoundEffect and throws
				// InvalidCastException if one is not. Keys not listed in the switch get no
				// restriction.
				foreach (DialogSoundEffect sfx in SoundEffects.Values)
				{
					
					int appliesToOccurrenceNumber = 0;
					int restrictionLengthInSeconds = 0;
					int timeLimitInSeconds = 0;
					int reoccurPercent = 0;

					DialogSoundEffect.DialogRestriction.ElapsedTimeRestriction timeRestriction;
					// Each effect gets its own restriction collection, so restrictions are never
					// shared between effects.
					DialogSoundEffect.DialogRestriction.ElapsedTimeRestrictions timeRestrictions = new DialogSoundEffect.DialogRestriction.ElapsedTimeRestrictions();
				switch (sfx.SFXKey)
				{
					case SFXKey.DX_SPOTKID:
					case SFXKey.DX_LOSESKID:
					case SFXKey.DX_SEARCHING:
					case SFXKey.DX_SPOTDOWNRC:
						
						appliesToOccurrenceNumber = 1;
						restrictionLengthInSeconds = 10;
						
						// adding medium restrictions
						timeLimitInSeconds = 3;
						reoccurPercent = 20;
						timeRestriction = new DialogSoundEffect.DialogRestriction.ElapsedTimeRestriction(timeLimitInSeconds, reoccurPercent);
						timeRestrictions.Add(timeLimitInSeconds, timeRestriction);
						
						// adding large restrictions
						timeLimitInSeconds = 5;
						reoccurPercent = 20;
						timeRestriction = new DialogSoundEffect.DialogRestriction.ElapsedTimeRestriction(timeLimitInSeconds, reoccurPercent);
						timeRestrictions.Add(timeLimitInSeconds, timeRestriction);
						
						// adding significant restrictions
						timeLimitInSeconds = 10;
						reoccurPercent = 30;
						timeRestriction = new DialogSoundEffect.DialogRestriction.ElapsedTimeRestriction(timeLimitInSeconds, reoccurPercent);
						timeRestrictions.Add(timeLimitInSeconds, timeRestriction);
						
						sfx.AddRestriction(appliesToOccurrenceNumber, restrictionLengthInSeconds, timeRestrictions);
						break;
					case SFXKey.DX_GRUNT:
					case SFXKey.DX_WAKESUP:
					case SFXKey.DX_WAKINGRC:
						appliesToOccurrenceNumber = 1;
						restrictionLengthInSeconds = 4;
						
						// adding medium restrictions
						timeLimitInSeconds = 4;
						reoccurPercent = 0;
						timeRestriction = new DialogSoundEffect.DialogRestriction.ElapsedTimeRestriction(timeLimitInSeconds, reoccurPercent);
						timeRestrictions.Add(timeLimitInSeconds, timeRestriction);
						
						sfx.AddRestriction(appliesToOccurrenceNumber, restrictionLengthInSeconds, timeRestrictions);
						break;
				case SFXKey.DX_IDLE:
						appliesToOccurrenceNumber = 1;
						restrictionLengthInSeconds = 180;
						
						// adding medium restrictions
						timeLimitInSeconds = 180;
						reoccurPercent = 0;
						timeRestriction = new DialogSoundEffect.DialogRestriction.ElapsedTimeRestriction(timeLimitInSeconds, reoccurPercent);
						timeRestrictions.Add(timeLimitInSeconds, timeRestriction);
						
						sfx.AddRestriction(appliesToOccurrenceNumber, restrictionLengthInSeconds, timeRestrictions);
						break;
				}
					timeRestrictions = null;
				}
	}
	void AddDialogRestrictionsJoseph()
	{
				// Every effect gets the same rule: a 5 second restriction with one 5 second tier
				// at 0 percent.
				foreach (DialogSoundEffect sfx in SoundEffects.Values)
				{
					
					int appliesToOccurrenceNumber = 0;
					int restrictionLengthInSeconds = 0;
					int timeLimitInSeconds = 0;
					int reoccurPercent = 0;
					DialogSoundEffect.DialogRestriction.ElapsedTimeRestriction timeRestriction;
					DialogSoundEffect.DialogRestriction.ElapsedTimeRestrictions timeRestrictions = new DialogSoundEffect.DialogRestriction.ElapsedTimeRestrictions();
					appliesToOccurrenceNumber = 1;
					restrictionLengthInSeconds = 5;
					timeLimitInSeconds = 5;
					reoccurPercent = 0;
					timeRestriction = new DialogSoundEffect.DialogRestriction.ElapsedTimeRestriction(timeLimitInSeconds, reoccurPercent);
					timeRestrictions.Add(timeLimitInSeconds, timeRestriction);
					
					sfx.AddRestriction(appliesToOccurrenceNumber, restrictionLengthInSeconds, timeRestrictions);
				}
			}
			
			void AddDialogRestrictionsSmartRedcoat()
			{
				foreach (DialogSoundEffect sfx in SoundEffects.Values)
				{
					
					int appliesToOccurrenceNumber = 0;
					int restrictionLengthInSeconds = 0;
					int timeLimitInSeconds = 0;
					int reoccurPercent = 0;
	
					DialogSoundEffect.DialogRestriction.ElapsedTimeRestriction timeRestriction;
					DialogSoundEffect.DialogRestriction.ElapsedTimeRestrictions timeRestrictions = new DialogSoundEffect.DialogRestriction.ElapsedTimeRestrictions();
					// Same layout as the dumb redcoat rules, but the spotting keys use 12 seconds
					// with 5 second/0 percent and 10 second/20 percent tiers, and the wake keys
					// use 5 seconds.
					switch (sfx.SFXKey)
					{
					case SFXKey.DX_SPOTKID:
					case SFXKey.DX_LOSESKID:
					case SFXKey.DX_SEARCHING:
						case SFXKey.DX_SPOTDOWNRC:
							
							appliesToOccurrenceNumber = 1;
							restrictionLengthInSeconds = 12;
							
							// adding medium restrictions
							timeLimitInSeconds = 5;
							reoccurPercent = 0;
							timeRestriction = new DialogSoundEffect.DialogRestriction.ElapsedTimeRestriction(timeLimitInSeconds, reoccurPercent);
							timeRestrictions.Add(timeLimitInSeconds, timeRestriction);
							
							// adding large restrictions
							timeLimitInSeconds = 10;
							reoccurPercent = 20;
							timeRestriction = new DialogSoundEffect.DialogRestriction.ElapsedTimeRestriction(timeLimitInSeconds, reoccurPercent);
							timeRestrictions.Add(timeLimitInSeconds, timeRestriction);
							
							sfx.AddRestriction(appliesToOccurrenceNumber, restrictionLengthInSeconds, timeRestrictions);
							break;
						case SFXKey.DX_GRUNT:
						case SFXKey.DX_WAKESUP:
						case SFXKey.DX_WAKINGRC:
							appliesToOccurrenceNumber = 1;
							restrictionLengthInSeconds = 5;
							
							// adding medium restrictions
							timeLimitInSeconds = 4;
							reoccurPercent = 0;
							timeRestriction = new DialogSoundEffect.DialogRestriction.ElapsedTimeRestriction(timeLimitInSeconds, reoccurPercent);
							timeRestrictions.Add(timeLimitInSeconds, timeRestriction);
							
							sfx.AddRestriction(appliesToOccurrenceNumber, restrictionLengthInSeconds, timeRestrictions);
							break;
					}
					timeRestrictions = null;
				}
			}
		}
