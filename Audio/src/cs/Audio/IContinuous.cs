/// <summary>
/// The members a continuous sound effect exposes: activation and deactivation criteria and
/// parameters, cross-fade timing and its XFader, a fixed audio-source index, and the timing checks
/// for updates.
/// </summary>
public interface IContinuous
{
	SFXKey SFXKey { get; }
	SFXPlayMode SFXPlayMode { get; set; }
	int ActivationCriteria { get; set; }
	int DeactivationCriteria { get; set; }
	float RandomOffsetInSeconds { get; set; }
	float XFadeInSeconds { get; set; }
	XFader XFader { get; set; }
	SoundEffectParameter<int> ListenerActivationParam { get; set; }
	SoundEffectParameter<int> ListenerDeactivationParam { get; set; }
	int FixedAudioSource { get; set; }
	bool UpdatePending { get; }
	bool ItIsTimeToUpdate();
	bool ItIsTimeToUpdate(SoundEffectParameterBag parameters);
}
