/// <summary>
/// A graduated sound effect that also meets the IContinuous contract, holding activation and
/// deactivation criteria, listener parameters, a crossfader, fade timings and a fixed audio source
/// index that the continuous playback code sets and reads. An update is signalled only through the
/// overload that takes a parameter bag, which asks the base UpdateGraduatedLevel whether the level
/// changed and records the answer as pending. GetAudioClip loads clips on first use, runs that same
/// check so the current level is up to date, clears the pending flag and returns a clip from the
/// effect at the current level.
/// </summary>
public class ContinuousGraduatedSoundEffect : GraduatedSoundEffect, IContinuous
{
	bool _updatePending = false;
	int _activationCriteria = 0;
	int _deactivationCriteria = 0;
	SoundEffectParameter<int> _listenerActivationParam = null;
	SoundEffectParameter<int> _listenerDeactivationParam = null;
	XFader _xFader = null;
	float _xFadeInSeconds = 0;
	float _randOffsetInSeconds = 0;
	int _fixedAudioSource = -1;
	
	public ContinuousGraduatedSoundEffect(SFXKey sfxKey,
	                                      SoundEffect[] graduatedEffects,
	                                      float[] graduatedCriteria,
	                                      GraduationDirection graduationDirection,
	                                      SFXParameterKey sfxParameterKey)
		:base(sfxKey,
		      graduatedEffects,
		      graduatedCriteria,
		      graduationDirection,
		      sfxParameterKey)
	{
		_xFadeInSeconds = 0f;
		_randOffsetInSeconds = 0f;
	}
	int IContinuous.ActivationCriteria
	{
		get {
			return _activationCriteria;
		}
		
		set {
			_activationCriteria = value;
		}
	}
	
	int IContinuous.DeactivationCriteria
	{
		get {
			return _deactivationCriteria;
		}
		
		set {
			_deactivationCriteria = value;
		}
	}
	
	float IContinuous.RandomOffsetInSeconds
	{
		get {
			return _randOffsetInSeconds;
		}
		
		set {
			_randOffsetInSeconds = value;
		}
	}
	
	float IContinuous.XFadeInSeconds
	{
		get {
			return _xFadeInSeconds;
		}
		
		set {
			_xFadeInSeconds = value;
		}
	}
	
	XFader IContinuous.XFader
	{
		get {
			return _xFader;
		}
		
		set {
			_xFader = value;
		}
	}
	
	SoundEffectParameter<int> IContinuous.ListenerActivationParam
	{
		get {
			return _listenerActivationParam;
		}
		
		set {
			_listenerActivationParam = value;
		}
	}
	
	SoundEffectParameter<int> IContinuous.ListenerDeactivationParam
	{
		get {
			return _listenerDeactivationParam;
		}
		
		set {
			_listenerDeactivationParam = value;
		}
	}
	
	int IContinuous.FixedAudioSource
	{
		get {
			return _fixedAudioSource;
		}
		
		set {
			_fixedAudioSource = value;
		}
	}
	
	bool IContinuous.UpdatePending
	{
		get {
			return _updatePending;
		}
	}
	
	/// <summary>
	/// Always reports no update; only the overload with a parameter bag can report a level change.
	/// </summary>
	bool IContinuous.ItIsTimeToUpdate()
	{
		return false;
	}
	//An overloaded version for when we need the parameters:
	bool IContinuous.ItIsTimeToUpdate(SoundEffectParameterBag parameters)
	{
		// The result is stored as well as returned, so UpdatePending stays true until GetAudioClip
		// clears it.
		_updatePending = UpdateGraduatedLevel(parameters);
		return _updatePending;
	}
	
	public override UnityEngine.AudioClip GetAudioClip(AudioProvider audioProvider, SoundEffectParameterBag parameters)
	{
		if (NeedsRefresh)
		{
			RefreshAudioClips(audioProvider);
		}
		UnityEngine.AudioClip ac = null;
		IContinuous c = this;
		// The check is run here for its side effect: it may move _currentGraduatedLevel, which the
		// selection below reads, so it has to come before the indexing.
		if (c.ItIsTimeToUpdate(parameters))
		{
			_updatePending = false;
			//In leau of knowing what AudioSource (if any) is already playing this soundeffect, we 'rely' on the GraduatedSoundEffects:
		}
		
		// Levels are counted from 1, so level 1 picks element 0 of the graduated effects and level
		// 3 picks element 2.
		ac = this._graduatedSoundEffects[this._currentGraduatedLevel - 1].GetAudioClip(audioProvider);
		return ac;
	}
	
	/// <summary>
	/// Forwards to the SFXPlayMode property inherited from SoundEffect, so both views share one
	/// value.
	/// </summary>
	SFXPlayMode IContinuous.SFXPlayMode
	{
		get
		{
			return this.SFXPlayMode;
		}
		set
		{
			this.SFXPlayMode = value;
		}
	}
	
	SFXKey IContinuous.SFXKey
	{
		get
		{
			return this.SFXKey;
		}
	}
}
