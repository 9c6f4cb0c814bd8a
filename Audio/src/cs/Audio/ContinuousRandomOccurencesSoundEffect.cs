/// <summary>
/// A random-occurrence sound effect that also meets the IContinuous contract, holding the criteria,
/// listener parameters, crossfader, fade timings and fixed audio source index that continuous
/// playback sets and reads. Its update timing comes from the base ItIsTimeToPlay: when that reports
/// true, the pending flag is set and the caller is told to update. The parameter-bag overload
/// ignores its argument and gives the same answer. Both GetAudioClip overloads delegate to the base
/// class and then clear the flag, so UpdatePending means an update was signalled but no clip has
/// been fetched since.
/// </summary>
public class ContinuousRandomOccurencesSoundEffect : RandomOccurencesSoundEffect, IContinuous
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
	
	
	/// <summary>
	/// Leaves the crossfade length and its random offset at zero.
	/// </summary>
	public ContinuousRandomOccurencesSoundEffect(SFXKey sfxKey,
	                                             string audioClipPath,
	                                             string audioClipSubDir,
	                                             RandomOccurencesSoundEffect.RandSFX[] sfxRandomOccurences)
		:base(sfxKey, audioClipPath, audioClipSubDir, sfxRandomOccurences)
	{
		_xFadeInSeconds = 0f;
		_randOffsetInSeconds = 0f;
	}
	
	/// <summary>
	/// xFadeRandomOffsetSeconds is the value later read back as RandomOffsetInSeconds.
	/// </summary>
	public ContinuousRandomOccurencesSoundEffect(SFXKey sfxKey,
	                                             string audioClipPath,
	                                             string audioClipSubDir,
	                                             float xFadeInSeconds,
	                                             float xFadeRandomOffsetSeconds,
	                                             RandomOccurencesSoundEffect.RandSFX[] sfxRandomOccurences)
		:base(sfxKey, audioClipPath, audioClipSubDir, sfxRandomOccurences)
	{
		_xFadeInSeconds = xFadeInSeconds;
		_randOffsetInSeconds = xFadeRandomOffsetSeconds;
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
	
	bool IContinuous.ItIsTimeToUpdate()
	{
		// The flag is set only on a true answer and is never reset on false, so once set it stays
		// true until a GetAudioClip call clears it.
		if (ItIsTimeToPlay())
		{
			_updatePending = true;
			return true;
		}
		return false;
	}
	//An overloaded version for when we need the parameters:
	bool IContinuous.ItIsTimeToUpdate(SoundEffectParameterBag sfxParams)
	{
		//even though ContinuousRandomOccurencesSoundEffect has parameters, it has no need for them currently.
		return ((IContinuous)this).ItIsTimeToUpdate();
	}
	
	public override UnityEngine.AudioClip GetAudioClip(AudioProvider audioProvider,
	                                                   SoundEffectParameterBag parameters)
	{
		// The flag is cleared after the base returns, even when the base returns no clip.
		UnityEngine.AudioClip ac = base.GetAudioClip(audioProvider, parameters);
		_updatePending = false;
		return ac;
	}
	
	public override UnityEngine.AudioClip GetAudioClip(AudioProvider audioProvider)
	{
		UnityEngine.AudioClip ac = base.GetAudioClip(audioProvider);
		_updatePending = false;
		return ac;
	}
	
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
