/// <summary>
/// Holds the settings for a continuous sound effect: a listener activation parameter key with its
/// integer criterion, a deactivation key with its criterion, and the play mode. These match the
/// ListenerActivationParam, ActivationCriteria and related members of the IContinuous effects. The
/// constructor copies each argument unchanged, and the activation and deactivation pairs are
/// independent of each other.
/// </summary>
public class IContinuousConfig
{
	public SFXParameterKey ListenerActivationParameterKey;
	public int ListenerActivationCriteria;
	public SFXParameterKey ListenerDeactivationParameterKey;
	public int ListenerDeactivationCriteria;
	public SFXPlayMode SFXPlayMode;
	public IContinuousConfig(SFXParameterKey listenerActivationParameterKey,
	                         int listenerActivationCriteria,
	                         SFXParameterKey listenerDeactivationParameterKey,
	                         int listenerDeactivationCriteria,
	                         SFXPlayMode sfxPlayMode)
	{
		this.ListenerActivationParameterKey = listenerActivationParameterKey;
		this.ListenerActivationCriteria = listenerActivationCriteria;
		this.ListenerDeactivationParameterKey = listenerDeactivationParameterKey;
		this.ListenerDeactivationCriteria = listenerDeactivationCriteria;
		this.SFXPlayMode = sfxPlayMode;
	}
}
