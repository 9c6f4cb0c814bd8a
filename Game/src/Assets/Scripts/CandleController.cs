/*
 * Drives a light on a child of the player: while the parent's Player is not caught, the "o" key
 * toggles it. Turning off is immediate; turning on waits half a second in a coroutine. Each toggle
 * plays a sound when an AudioManager was found among the children. Every tenth frame it flickers.
 */
using UnityEngine;
using System.Collections;

public class CandleController : MonoBehaviour
{
    int c = 0;
    [HideInInspector] AudioManager audioManager;
    dynamic p;
    dynamic l;

    public void Awake()
    {
        audioManager = (AudioManager)gameObject.GetComponentInChildren(typeof(AudioManager));
        p=transform.parent.gameObject.GetComponent("Player");
        l = GetComponent("Light");
    }

    public void Update()
    {
        if (!p.gotCaught)
        {
            if (Input.GetKeyDown("o"))
            {
                if (l.enabled)
                {
                    if (audioManager != null){
						audioManager.PlaySoundEffect(SFXKey.TorchToggleOff);
					}
                    l.enabled = false;
                }
                else
                {
                    if (audioManager != null){
						audioManager.PlaySoundEffect(SFXKey.TorchToggleOn);
					}
                    StartCoroutine(EnableLightAfterDelay(0.5f));
                }
            }

            // The counter only advances while the player is not caught, so flickering pauses then
            // too.
            c++;
            if (c == 10)
                Flicker();
        }
    }

    void Flicker()
    {
        l.intensity = UnityEngine.Random.Range(1f, 2f);
        c = 0;
        // Random.Range(0f,.2f) minus 1 puts local z between -1 and -0.8.
        float flickerZ=Random.Range(0f,.2f)-1;
		Vector3 localPos=transform.localPosition;
        localPos.z=flickerZ;
        transform.localPosition=localPos;
    }

    IEnumerator EnableLightAfterDelay(float s)
    {
        yield return new WaitForSeconds(s);
        l.enabled = true;
    }	
}
