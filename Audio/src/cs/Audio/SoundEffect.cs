/*
 * Base sound effect that holds either clips given at construction or a path to load them from, and
 * returns one clip per request. The provider-taking GetAudioClip calls RefreshAudioClips once
 * while NeedsRefresh is set, which asks the AudioProvider to fill the clip array from
 * GetAudioClipPath. It then picks a clip: null when there are no clips, the only clip when there
 * is one, or a random clip that tries to avoid repeating the last pick. Subclasses change the
 * path, the refresh step or the required audio source count by overriding the virtual members.
 * Init must be called to apply that count.
 */
using System;
using UnityEngine;

public class SoundEffect
{
	protected AudioClip[] _audioClips = null;
	protected string _audioClipPath = null;
	protected string _audioClipSubDir = null;
	private SFXKey _sfxKey;
	private SFXPlayMode _sfxPlayMode;
	public bool LazyLoad = true;
	/// <summary>
	/// Starts true for every constructor, so the first provider-taking GetAudioClip runs
	/// RefreshAudioClips even when clips were passed in.
	/// </summary>
	public bool NeedsRefresh = true;
	public float Volume = 0.7f;
	public int[] SyncCells = null;
	public float RandomPitchOffset = 0f;
	public float StaticPitchOffset = 0f;
	public int NumbReqdAudioSources = 1;
	public int CurrentAudioSource = -1;
	public Fader Fader = null;
	public float FadeInSeconds = 0;
	public float FadeOutSeconds = 0;
	
	protected int _lastPlayedClipNumb = -1;
	
	public SoundEffect (SFXKey sfxKey,
	                    AudioClip[] clips)
	{
		this._sfxKey = sfxKey;
		this._audioClips = clips;
	}
	
	public SoundEffect(SFXKey sfxKey, string audioClipPath)
	{
		this._sfxKey = sfxKey;
		this._audioClipPath = audioClipPath;
	}
	
	public SoundEffect(SFXKey sfxKey, string audioClipPath, string audioClipSubDir)
	{
		this._sfxKey = sfxKey;
		this._audioClipPath = audioClipPath;
		this._audioClipSubDir = audioClipSubDir;
	}
	
	public SFXPlayMode SFXPlayMode{
		get {
			return _sfxPlayMode;
		}
		
		set {
			_sfxPlayMode = value;
		}
	}
	
	public SFXKey SFXKey
	{
		get {
			return _sfxKey;
		}
	}
	
	
	
	/// <summary>
	/// A null SyncCells means no cell restriction at all; an empty array counts as having sync
	/// cells.
	/// </summary>
	public bool HasSyncCell()
	{
		if (SyncCells != null)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Example: with SyncCells {2, 5}, cell 5 gives true and cell 3 gives false. With no list every
	/// cell gives true, and with an empty array every cell gives false.
	/// </summary>
	public bool IsSyncCell(int cellNumber)
	{
		bool synchable = true;
		if (HasSyncCell())
		{
			synchable = false;
			foreach(int allowedCell in SyncCells)
			{
				if (cellNumber == allowedCell)
				{
					synchable = true;
					break;
				}
			}
		}
		return synchable;
	}
	
	public virtual AudioClip GetAudioClip(AudioProvider audioProvider, SoundEffectParameterBag parameters)
	{
			return GetAudioClip(audioProvider);
	}
	
	public virtual AudioClip GetAudioClip(AudioProvider audioProvider)
	{
		if (NeedsRefresh)
		{
			RefreshAudioClips(audioProvider);
		}
		
		return GetAudioClip();
	}
	
	protected AudioClip GetAudioClip()
	{
		int numbClips = 0;
		if (this._audioClips == null)
		{
			return null;
		}
		else
		{
			numbClips = this._audioClips.Length;
		}
		
		AudioClip ac = null;
		if (numbClips == 1)
		{
			ac = this._audioClips[0];
		}
		else if (numbClips > 1)
		{
			int selectedClipNumb;
			int attempts = 0;
			// At most four draws: the loop stops as soon as the draw differs from the last clip or
			// attempts reaches 4. With two clips the same clip repeats with a chance of 1 in 16.
			do{
				// The integer overload of Random.Range excludes the upper bound, so the index lies
				// between 0 and numbClips - 1.
				selectedClipNumb = UnityEngine.Random.Range(0, numbClips);
				attempts++;
			}while(selectedClipNumb == _lastPlayedClipNumb && attempts <= 3);
			//stash our last clip numb:
			_lastPlayedClipNumb = selectedClipNumb;
			ac = this._audioClips[selectedClipNumb];
		}
		return ac;
	}
	
	protected virtual string GetAudioClipPath()
	{
		// Example: path "Sfx" with subdir "Steps" gives "Sfx/Steps"; a null or empty subdir gives
		// just "Sfx".
		string audioPath = _audioClipPath +
			((_audioClipSubDir != null && _audioClipSubDir.Length > 0)? "/" + _audioClipSubDir : string.Empty);
		return audioPath;
	}
	
	protected virtual void RefreshAudioClips(AudioProvider audioProvider)
	{
		if (audioProvider != null)
		{
			audioProvider.LoadAudioClips(GetAudioClipPath(), ref this._audioClips);
		}
		else
		{
			AudioHelper.logMsg("SoundEffect.RefreshAudioClips: AudioProvider=null", AudioHelper.AUDIO_LOG_LEVEL.ALERT);
		}
		// Cleared even when the provider is null, so a failed load is not retried and later calls
		// use whatever clips are already held.
		this.NeedsRefresh = false;
	}
	
	public virtual void Init()
	{
		SetNumbReqdAudioSources();
	}
	
	protected virtual void SetNumbReqdAudioSources()
	{
		NumbReqdAudioSources = 1;
	}
	
}
