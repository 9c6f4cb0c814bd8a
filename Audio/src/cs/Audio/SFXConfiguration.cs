/*
 * Holds one sound effect's settings. Bags group these configurations by SFXKey, one bag per actor,
 * and AudioConfiguration fills and resolves them. The constructor runs Init first, so every field
 * it does not set starts at a fixed default. Clone makes a memberwise copy, which
 * AudioConfiguration uses to apply alterations without touching stored records.
 */
using System.Collections.Generic;

public class SFXConfiguration
{
	/// <summary>
	/// Keyed by SFXKey, so each actor's bag holds at most one configuration per key.
	/// </summary>
	public class ConfigurationBag : Dictionary<SFXKey, SFXConfiguration>{};
	public SFXKey SFXKey;
	public string SFXName;
	public SFXActorType SFXActorType;
	public SFXActor SFXActor;
	public string LocalDirectory;
	public float Volume;
	public string AnimName;
	public int[] SyncCells;
	public float RandomPitchOffset;
	public string[] Subdirectories;
	public SFXObjectClass SoundEffectObjectClass;
	public int NumbGraduatedLevels; //0 means not applicable
	public float StaticPitchMultiplierMin;
	public float StaticPitchMultiplierMax;
	public int NumbInstanceRandomizationFolders;
	public SFXPlayMode SFXPlayMode;
	public float XFadeInSeconds;
	public float XFadeRandomOffsetSeconds;
	public float FadeInSeconds;
	public float FadeOutSeconds;
	public RandOccurSFXConfiguration[] RandOccurSFXConfigs;
	public GraduatedSoundEffectConfig GraduatedSFXConfig;
	public IContinuousConfig IContinuousCfg;
	/// <summary>
	/// Init does not set this field, so every new configuration starts with lazy loading on from
	/// this initializer.
	/// </summary>
	public bool LazyLoad = true;
	
	public SFXConfiguration(SFXKey sfxKey,
	                        string sfxName, 
	                        SFXActorType sfxActorType,
	                        SFXActor sfxActor
	                        )
	{
		// Init must run first: it also sets SFXActor to CHARACTER, and the assignments below then
		// replace that with the caller's values.
		Init();
		this.SFXKey = sfxKey;
		this.SFXName = sfxName;
		this.SFXActorType = sfxActorType;
		this.SFXActor = sfxActor;
	}
	
	/// <summary>
	/// Shallow copy: arrays such as SyncCells and Subdirectories, and the nested config objects,
	/// are shared with the original. Reassigning a field on the copy is safe, but changing an
	/// element of one of those arrays also changes the original.
	/// </summary>
	public SFXConfiguration Clone()
	{
		return (SFXConfiguration)MemberwiseClone();
	}
	
	private void Init()
	{
		this.SFXActor = SFXActor.CHARACTER;
		this.Volume = 0.7f;
		this.RandomPitchOffset = 0f;
		this.Subdirectories = null;
		this.SyncCells = null;
		this.LocalDirectory = null;
		this.SoundEffectObjectClass = SFXObjectClass.SoundEffect;
		this.NumbGraduatedLevels = 0;
		this.StaticPitchMultiplierMin = 0f;
		this.StaticPitchMultiplierMax = 0f;
		this.NumbInstanceRandomizationFolders = 0;
		this.XFadeInSeconds = 0f;
		this.XFadeRandomOffsetSeconds = 0f;
		this.SFXPlayMode = SFXPlayMode.SINGLE;
	}
}
