/*
 * When the Player enters this trigger, it sends PlayerWon to the LevelStateController on the main
 * camera. If a ContinuousAudioManager is found under MusicAudioManager, it stops all effects and
 * plays the alarm sting. It then stops effects again after 3 s and moves to the next build index
 * after 8 s.
 */
using UnityEngine;
using System.Collections;

public class EndOfWarehouse : MonoBehaviour
{
    public virtual void OnTriggerEnter(Collider c) 
	{
        if(c.gameObject.tag == "Player")
		{		
			// Notify LevelStateController
			Camera.main.gameObject.GetComponent("LevelStateController").SendMessage("PlayerWon");			
				
			// STOP BACKGROUND MUSIC
			{
				GameObject musicObject = GameObject.Find("MusicAudioManager");
            	ContinuousAudioManager musicMgr = (ContinuousAudioManager)musicObject?.gameObject.GetComponentInChildren(typeof(ContinuousAudioManager));

            	if(musicMgr!= null)
				{
					// If the manager already reports listening for this sting, a repeat entry does
					// nothing more.
					if(!musicMgr.IsListeningForSFX(SFXKey.SfxSetpieceAlarmFollicorn))
					{
                    	musicMgr.StopAllSoundEffects();		
						// PLAY FOLLICORN STING
						musicMgr.PlaySoundEffect(SFXKey.SfxSetpieceAlarmFollicorn);
						
						// FADEOUT BACKGROUND MUSIC
						StartCoroutine(TriggerFadeOutTrack(musicMgr, 3));

						// Transit to next scene
						StartCoroutine(TriggerLoadLevel(8));
					}
				}
				else {
						// With no music manager, the next scene loads with zero delay.
						StartCoroutine(TriggerLoadLevel(0));
				}

			}
		}
    }

    private IEnumerator TriggerFadeOutTrack(ContinuousAudioManager musicMgr, float delayInSeconds) {
        yield return new WaitForSeconds(delayInSeconds);
        musicMgr.StopAllSoundEffects();
	}	
	
    private IEnumerator TriggerLoadLevel(float delayInSeconds) {
        yield return new WaitForSeconds(delayInSeconds);
        // The argument only sets the wait; the target is always the current index plus one.
        Application.LoadLevel(Application.loadedLevel+1);
    }
}
