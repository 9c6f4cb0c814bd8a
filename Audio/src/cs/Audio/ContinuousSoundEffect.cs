/*
 * Schedules and signals clip changes for a continuous sound effect. GetAudioClip takes a clip from
 * the base class; in LOOP_WITH_XFADE mode it also sets the time at which the next clip should
 * cross-fade in. ItIsTimeToUpdate returns true once that time has passed and sets UpdatePending,
 * which stays true until the next clip is fetched.
 */
using UnityEngine;

public class ContinuousSoundEffect : SoundEffect, IContinuous
{
	float _updateTime = float.MaxValue; // LOOP_WITH_XFADE: when the next clip should cross-fade in
	
	public ContinuousSoundEffect(SFXKey sfxKey, string audioClipPath, string audioClipSubDir, float xFadeInSeconds, float xFadeRandomOffsetSeconds)
		:base(sfxKey, audioClipPath, audioClipSubDir)
	{
		XFadeInSeconds = xFadeInSeconds;
		RandomOffsetInSeconds = xFadeRandomOffsetSeconds;
	}
	
	public int ActivationCriteria { get; set; }
	public int DeactivationCriteria { get; set; }
	public float RandomOffsetInSeconds { get; set; }
	public float XFadeInSeconds { get; set; }
	public XFader XFader { get; set; }
	public SoundEffectParameter<int> ListenerActivationParam { get; set; }
	public SoundEffectParameter<int> ListenerDeactivationParam { get; set; }
	public int FixedAudioSource { get; set; } = -1;
	public bool UpdatePending { get; private set; }
	
	public bool ItIsTimeToUpdate()
	{
		if (Time.time < _updateTime)
		{
			return false;
		}
		_updateTime = float.MaxValue;
		return UpdatePending = true;
	}
	
	public bool ItIsTimeToUpdate(SoundEffectParameterBag parameters)
	{
		return ItIsTimeToUpdate();
	}
	
	public override AudioClip GetAudioClip(AudioProvider audioProvider)
	{
		AudioClip ac = base.GetAudioClip(audioProvider);
		UpdatePending = false;
		if (ac != null && SFXPlayMode == SFXPlayMode.LOOP_WITH_XFADE)
		{
			// For example, a 10 s clip fetched at time 100, with a 2 s cross-fade and a 0.5 s
			// offset, sets the next change between 107.5 and 108.5 s, before this clip ends.
			_updateTime = Time.time + ac.length - XFadeInSeconds + Random.Range(-RandomOffsetInSeconds, RandomOffsetInSeconds);
		}
		return ac;
	}
	
	protected override void SetNumbReqdAudioSources()
	{
		NumbReqdAudioSources = SFXPlayMode == SFXPlayMode.LOOP_WITH_XFADE ? 2 : 1;
	}
}
