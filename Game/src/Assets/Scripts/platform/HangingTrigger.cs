/*
 * Starts the player hanging when a "Box" under a "PointHanger" enters this trigger, and stops it
 * when a "Hanger" leaves. Awake saves the local position, which SetDefaultPos restores.
 */
using UnityEngine;

public class HangingTrigger : MonoBehaviour 
{
	dynamic p;

	AudioManager audioManager;

	Vector3 defaultPos;

	public void Awake()
	{
		p = GameObject.Find("Player").GetComponent("Player");
		defaultPos = transform.localPosition;
	}

	public void SetDefaultPos()
	{
		transform.localPosition = defaultPos;
	}

	public void Start()
	{
		// Searches the parent's children, so a sibling's AudioManager is used.
		AudioManager genericAudioManager=(AudioManager)transform.parent.GetComponentInChildren(typeof(AudioManager));
		if(genericAudioManager!=null)
			audioManager=genericAudioManager;
	}
	
	public void OnTriggerEnter(Collider other)
	{
		// Hanging starts only if the player is not already hanging or slamming and v is zero or
		// more.
		if(other.name == "Box" && other.transform.parent.name == "PointHanger" && !p.isHanging && p.v >= 0 && !p.isSlamming)
		{
			p.StartHanging(other.gameObject);
			if(audioManager){
				audioManager.PlaySoundEffect(SFXKey.Graving);
			}
		}
	}
	
	public void OnTriggerExit(Collider other)
	{
		if(other.name == "Hanger" && p.isHanging)
		{
			p.StopHanging();
		}
	}
}
