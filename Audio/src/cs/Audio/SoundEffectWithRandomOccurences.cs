/*
 * Pairs a plain sound effect with a RandomOccurencesSoundEffect built from the same key, path and
 * subdirectory. GetAudioClip gives the random occurrence first refusal and falls back to its own
 * clips when that returns null. A refresh also marks the inner effect for refresh, and the
 * required audio source count adds the inner effect's count to the base count.
 */
using UnityEngine;

public class SoundEffectWithRandomOccurences : SoundEffect
{
	protected RandomOccurencesSoundEffect _sfxRandomOccurences = null;
	public SoundEffectWithRandomOccurences(SFXKey sfxKey,
	                                       string audioClipPath,
	                                       string audioClipSubDir,
	                                       RandomOccurencesSoundEffect.RandSFX[] sfxRandomOccurences)
		:base(sfxKey, audioClipPath, audioClipSubDir)
	{
		_sfxRandomOccurences = new RandomOccurencesSoundEffect(sfxKey, audioClipPath, audioClipSubDir, sfxRandomOccurences);
	}
	
	public override AudioClip GetAudioClip(AudioProvider audioProvider)
	{
		if (NeedsRefresh)
		{
			RefreshAudioClips(audioProvider);
		}
		
		AudioClip ac = _sfxRandomOccurences.GetAudioClip(audioProvider);
		if (ac == null)
		{
			// The base call sees NeedsRefresh already cleared above, so clips are not loaded a
			// second time.
			ac = base.GetAudioClip(audioProvider);
		}
		return ac;
	}
	
	protected override void RefreshAudioClips(AudioProvider audioProvider)
	{
		if (_sfxRandomOccurences != null)
		{
			// Only flags the inner effect; it loads its own clips on its next GetAudioClip call.
			_sfxRandomOccurences.NeedsRefresh = true;
		}
		base.RefreshAudioClips(audioProvider);
	}
	
	protected override void SetNumbReqdAudioSources()
	{
		base.SetNumbReqdAudioSources();
		if (_sfxRandomOccurences != null)
		{
			// Takes the inner effect's count as it stands at this point; the inner effect's own
			// SetNumbReqdAudioSources is not called here.
			NumbReqdAudioSources += _sfxRandomOccurences.NumbReqdAudioSources;
		}
	}
}
