/*
 * Turns an SFXConfiguration into a ready sound effect: CreateSoundEffect picks the concrete class
 * from the configured object class, and the Make helpers build sub-effects from the subdirectory
 * list and RandSFX children from the random-occurrence configs, copying the common settings onto
 * every object before the finished parent is initialised once. Within one build the same
 * instanceRandFolderSuffix variable is passed by ref to each BuildAudioDirectories call, so any
 * value one call stores there is seen by the calls after it, for children and parent alike.
 */
using UnityEngine;
public sealed class SoundEffectFactory  {

    public SoundEffectFactory() {

    }

    public static SoundEffect CreateSoundEffect(SFXConfiguration cfg, AudioProvider audioProvider) {
        SoundEffect soundEffect = null;
        // A plain SoundEffect with at least one random-occurrence config is built as
        // SoundEffectWithRandomOccurences instead.
        switch(cfg.SoundEffectObjectClass) {
            case SFXObjectClass.SoundEffect:

                if(cfg.RandOccurSFXConfigs != null && cfg.RandOccurSFXConfigs.Length > 0) {
                    soundEffect = MakeSoundEffectWithRandomOccurencesObject(cfg, audioProvider);
                }
                else {
                    soundEffect = MakeSoundEffectObject(cfg, audioProvider);
                }
                break;

            case SFXObjectClass.ContinuousSoundEffect:
                soundEffect = MakeContinuousSoundEffectObject(cfg, audioProvider);
                break;

            case SFXObjectClass.ContinuousRandomOccurencesSoundEffect:
                soundEffect = MakeContinuousRandomOccurencesSoundEffect(cfg, audioProvider);
                break;

            case SFXObjectClass.AlternatingSoundEffect:
                soundEffect = MakeAlternatingSoundEffectObject(cfg, audioProvider);
                break;

            case SFXObjectClass.GraduatedSoundEffect:
                soundEffect = MakeGraduatedSoundEffectObject(cfg, audioProvider);
                break;

            case SFXObjectClass.ContinuousGraduatedSoundEffect:
                soundEffect = MakeContinuousGraduatedSoundEffectObject(cfg, audioProvider);
                break;

            case SFXObjectClass.DialogSoundEffect:
                soundEffect = MakeDialogSoundEffectObject(cfg, audioProvider);
                break;
            // Customized, and any value not listed, yields null and skips Init, as do alternating
            // and graduated configs without subdirectories.
            case SFXObjectClass.Customized:
                break;
        }
        if(soundEffect != null) {
            // Init runs only on the returned parent, after all of its properties are set.
            soundEffect.Init();
        }

        return soundEffect;
    }

    /// <summary>
    /// Both the plain and dialog makers build one effect from the first subdirectory and the
    /// BuildAudioDirectories overload without a shared suffix.
    /// </summary>
    private static SoundEffect MakeSoundEffectObject(SFXConfiguration cfg, AudioProvider audioProvider) {
        SoundEffect sfx = null;

        // Only the first subdirectory is used; with none it stays null.
        string audioClipSubDir = null;
        if(cfg.Subdirectories != null && cfg.Subdirectories.Length > 0) {
            audioClipSubDir = cfg.Subdirectories[0];
        }

        string audioClipPath = audioProvider.BuildAudioDirectories(cfg);

        sfx = new SoundEffect(cfg.SFXKey, audioClipPath, audioClipSubDir);
        if(sfx != null) {
            SetBasicConfigurationProperties(cfg, sfx);
        }

        return sfx;
    }

    private static DialogSoundEffect MakeDialogSoundEffectObject(SFXConfiguration cfg, AudioProvider audioProvider) {
        DialogSoundEffect sfx = null;

        string audioClipSubDir = null;
        if (cfg.Subdirectories != null && cfg.Subdirectories.Length > 0) {
            audioClipSubDir = cfg.Subdirectories[0];
        }

        string audioClipPath = audioProvider.BuildAudioDirectories(cfg);

        sfx = new DialogSoundEffect(cfg.SFXKey, audioClipPath, audioClipSubDir);
        if (sfx != null) {
            SetBasicConfigurationProperties(cfg, sfx);
        }

        return sfx;
    }

    private static void AddDialogRestrictions(DialogSoundEffect sfx){
    }

    private static ContinuousRandomOccurencesSoundEffect MakeContinuousRandomOccurencesSoundEffect(SFXConfiguration cfg, AudioProvider audioProvider) {
        ContinuousRandomOccurencesSoundEffect sfx = null;

        string instanceRandFolderSuffix = string.Empty;
        // Random children are built before the parent's path, so their BuildAudioDirectories calls
        // run first and the parent call sees whatever they left in the shared suffix.
        RandomOccurencesSoundEffect.RandSFX[] randomOccurenceSFX = MakeRandOccurenceSubSoundEffectsObject(cfg, ref instanceRandFolderSuffix, audioProvider);

        string audioClipSubDir = null;
        if(cfg.Subdirectories != null && cfg.Subdirectories.Length > 0) {
            audioClipSubDir = cfg.Subdirectories[0];
        }

        string audioClipPath = audioProvider.BuildAudioDirectories(cfg, ref instanceRandFolderSuffix);

        sfx = new ContinuousRandomOccurencesSoundEffect(cfg.SFXKey, audioClipPath, audioClipSubDir, cfg.XFadeInSeconds, cfg.XFadeRandomOffsetSeconds, randomOccurenceSFX);
        if(sfx != null) {
            SetBasicConfigurationProperties(cfg, sfx);
            // Continuous types also receive play mode and listener activation settings.
            SetIContinuousConfigurationProperties(cfg, sfx);
        }

        return sfx;
    }

    /// <summary>
    /// Like MakeSoundEffectObject, but passes XFadeInSeconds and XFadeRandomOffsetSeconds to the
    /// continuous constructor and then adds the IContinuous settings.
    /// </summary>
    private static ContinuousSoundEffect MakeContinuousSoundEffectObject(SFXConfiguration cfg, AudioProvider audioProvider) {
        ContinuousSoundEffect sfx = null;

        string audioClipSubDir = null;
        if(cfg.Subdirectories != null && cfg.Subdirectories.Length > 0) {
            audioClipSubDir = cfg.Subdirectories[0];
        }

        string audioClipPath = audioProvider.BuildAudioDirectories(cfg);

        sfx = new ContinuousSoundEffect(cfg.SFXKey, audioClipPath, audioClipSubDir, cfg.XFadeInSeconds, cfg.XFadeRandomOffsetSeconds);
        if(sfx != null) {
            SetBasicConfigurationProperties(cfg, sfx);
            SetIContinuousConfigurationProperties(cfg, sfx);
        }

        return sfx;
    }

    /// <summary>
    /// Same build order as the continuous random variant, random children first and then the parent
    /// path with the shared suffix, but no IContinuous settings are applied.
    /// </summary>
    private static SoundEffectWithRandomOccurences MakeSoundEffectWithRandomOccurencesObject(SFXConfiguration cfg, AudioProvider audioProvider) {

        SoundEffectWithRandomOccurences sfx = null;

        string instanceRandFolderSuffix = string.Empty;

        RandomOccurencesSoundEffect.RandSFX[] randomOccurenceSFX = MakeRandOccurenceSubSoundEffectsObject(cfg, ref instanceRandFolderSuffix, audioProvider);

        string audioClipSubDir = null;
        if(cfg.Subdirectories != null && cfg.Subdirectories.Length > 0) {
            audioClipSubDir = cfg.Subdirectories[0];
        }

        string audioClipPath = audioProvider.BuildAudioDirectories(cfg, ref instanceRandFolderSuffix);

        sfx = new SoundEffectWithRandomOccurences(cfg.SFXKey, audioClipPath, audioClipSubDir, randomOccurenceSFX);

        if(sfx != null) {
            SetBasicConfigurationProperties(cfg, sfx);
        }

        return sfx;
    }

    private static AlternatingSoundEffect MakeAlternatingSoundEffectObject(SFXConfiguration cfg, AudioProvider audioProvider) {
        AlternatingSoundEffect sfx = null;

        string instanceRandFolderSuffix = string.Empty;

        // Sub-effects are built before random children, both sharing the suffix;
        // randomOccurenceSFX is null when there are no random configs and is passed on as it is.
        SoundEffect[] alternatingSoundEffects = MakeSubSoundEffectsObject(cfg, ref instanceRandFolderSuffix, audioProvider);

        RandomOccurencesSoundEffect.RandSFX[] randomOccurenceSFX = MakeRandOccurenceSubSoundEffectsObject(cfg, ref instanceRandFolderSuffix, audioProvider);


        // MakeSubSoundEffectsObject returns an empty array rather than null, so no subdirectories
        // means no effect and a null return.
        if(alternatingSoundEffects.Length > 0) {

            sfx = new AlternatingSoundEffect(cfg.SFXKey, alternatingSoundEffects, randomOccurenceSFX );
            SetBasicConfigurationProperties(cfg, sfx);
            AudioHelper.logMsg("AlternatingSoundEffect: Created " + sfx.SFXKey, AudioHelper.AUDIO_LOG_LEVEL.SFX_CREATE);
        }

        return sfx;
    }

    /// <summary>
    /// Graduated effects ignore RandOccurSFXConfigs; only the subdirectories and GraduatedSFXConfig
    /// feed them.
    /// </summary>
    private static ContinuousGraduatedSoundEffect MakeContinuousGraduatedSoundEffectObject(SFXConfiguration cfg, AudioProvider audioProvider) {
        ContinuousGraduatedSoundEffect sfx = null;

        string instanceRandFolderSuffix = string.Empty;

        SoundEffect[] graduatedRangeEffects = MakeSubSoundEffectsObject(cfg, ref instanceRandFolderSuffix, audioProvider);

        // The number of subdirectories sets the number of levels; GraduatedSFXConfig is read here,
        // so it must be non-null once subdirectories exist.
        if(graduatedRangeEffects.Length > 0) {

            sfx = new ContinuousGraduatedSoundEffect( cfg.SFXKey, graduatedRangeEffects, cfg.GraduatedSFXConfig.GraduationCriteria, cfg.GraduatedSFXConfig.GraduationDirection, cfg.GraduatedSFXConfig.GraduatedParameterKey );

            SetBasicConfigurationProperties(cfg, sfx);
            SetIContinuousConfigurationProperties(cfg, sfx);

            AudioHelper.logMsg("ContinuousGraduatedSoundEffect: Created " + sfx.SFXKey, AudioHelper.AUDIO_LOG_LEVEL.SFX_CREATE);
        }

        return sfx;
    }

    private static GraduatedSoundEffect MakeGraduatedSoundEffectObject(SFXConfiguration cfg, AudioProvider audioProvider) {
        GraduatedSoundEffect sfx = null;

        string instanceRandFolderSuffix = string.Empty;

        SoundEffect[] graduatedRangeEffects = MakeSubSoundEffectsObject(cfg, ref instanceRandFolderSuffix, audioProvider);

        if(graduatedRangeEffects.Length > 0) {

            // Same as the continuous variant but without the IContinuous settings.
            sfx = new GraduatedSoundEffect(cfg.SFXKey, graduatedRangeEffects, cfg.GraduatedSFXConfig.GraduationCriteria, cfg.GraduatedSFXConfig.GraduationDirection, cfg.GraduatedSFXConfig.GraduatedParameterKey);
            SetBasicConfigurationProperties(cfg, sfx);
            AudioHelper.logMsg("GraduatedSoundEffect: Created " + sfx.SFXKey, AudioHelper.AUDIO_LOG_LEVEL.SFX_CREATE);
        }

        return sfx;
    }


    /// <summary>
    /// Loops through the SFXConfiguration.Subdirectories array and calls MakeSubSoundEffectObject for each, assembling an array of all sub clip sfx's.
    /// </summary>
    /// <param name="cfg">The configuration object we are assembling.</param>
    /// <param name="parentinstanceRandFolderSuffix">The random Subfolder discovered by the SoundEffect parent class (if exists)</param>
    /// <param name="audioProvider">The AudioProvider Instance</param>
    private static SoundEffect[] MakeSubSoundEffectsObject(SFXConfiguration cfg, ref string parentinstanceRandFolderSuffix, AudioProvider audioProvider) {

        // Sub-effects follow the subdirectory order, which fixes the rotation order of
        // AlternatingSoundEffect and makes the first subdirectory level 1 of GraduatedSoundEffect.
        SoundEffect[] sfxCollection = new SoundEffect[0];

        if(cfg.Subdirectories != null && cfg.Subdirectories.Length > 0) {

            string[] subDirs = cfg.Subdirectories;
            int numbSubDirs = subDirs.Length;
            sfxCollection = new SoundEffect[numbSubDirs];

            int currentSubDirIndex = 0;
            foreach (string subDir in subDirs) {
                // Each call may update the shared suffix, which the next sub-effect's call then
                // receives.
                sfxCollection[currentSubDirIndex] = MakeSubSoundEffectObject(cfg, ref parentinstanceRandFolderSuffix, subDir, audioProvider);

                currentSubDirIndex++;
            }
        }

        return sfxCollection;
    }

    private static SoundEffect MakeSubSoundEffectObject(SFXConfiguration cfg, ref string instanceRandFolderSuffix, string subFolder, AudioProvider audioProvider) {
        
        SoundEffect sfx = null;

        string audioClipPath;
        // Every sub-effect shares the parent's SFXKey and configuration and differs only by its
        // subfolder.
        audioClipPath = audioProvider.BuildAudioDirectories(cfg, ref instanceRandFolderSuffix);

        sfx = new SoundEffect(cfg.SFXKey, audioClipPath,subFolder);
        if(sfx != null) {
            SetBasicConfigurationProperties(cfg, sfx);
        }

        return sfx;
    }

    private static RandomOccurencesSoundEffect.RandSFX[] MakeRandOccurenceSubSoundEffectsObject(SFXConfiguration cfg, ref string parentinstanceRandFolderSuffix, AudioProvider audioProvider) {
        // Returns null, not an empty array, when there are no random configs.
        RandomOccurencesSoundEffect.RandSFX[] randomOccurenceSfxCol = null;

        if(cfg.RandOccurSFXConfigs != null && cfg.RandOccurSFXConfigs.Length > 0) {

            randomOccurenceSfxCol = new RandomOccurencesSoundEffect.RandSFX[cfg.RandOccurSFXConfigs.Length];
            int i = 0;
            RandomOccurencesSoundEffect.RandSFX randomOccurenceSoundEffect;

            // Array order matches config order, which is the priority order
            // RandomOccurencesSoundEffect.GetAudioClip uses when several children are due.
            foreach (RandOccurSFXConfiguration rndCfgSrc in cfg.RandOccurSFXConfigs) {

                string subFolder = rndCfgSrc.SubDirectory;
                int rndFreqInSeconds = rndCfgSrc.FreqInSeconds;
                int rndFreqInOccurences = rndCfgSrc.FreqInOccurences;
                float rndOffsetFactor = rndCfgSrc.RandomFreqOffsetFactor;

                randomOccurenceSoundEffect = MakeRandOccurenceSubSoundEffectObject(cfg, ref parentinstanceRandFolderSuffix, subFolder, rndFreqInSeconds, rndFreqInOccurences, rndOffsetFactor, audioProvider);

                randomOccurenceSfxCol[i] = randomOccurenceSoundEffect;
                i++;

            }
        }

        return randomOccurenceSfxCol;
    }

    private static RandomOccurencesSoundEffect.RandSFX MakeRandOccurenceSubSoundEffectObject(SFXConfiguration cfg, ref string parentinstanceRandFolderSuffix, string subFolder, int freqInSeconds, int freqInOccur, float randOffsetFactor, AudioProvider audioProvider) {
        RandomOccurencesSoundEffect.RandSFX sfx = null;

        string audioClipPath;
        // The clip path comes from the parent configuration; only the subfolder and frequencies
        // come from the random config.
        audioClipPath = audioProvider.BuildAudioDirectories(cfg, ref parentinstanceRandFolderSuffix);

        sfx = new RandomOccurencesSoundEffect.RandSFX(cfg.SFXKey, audioClipPath, subFolder, freqInSeconds, freqInOccur, randOffsetFactor);

        if(sfx != null) {
            SetBasicConfigurationProperties(cfg, sfx);
        }

        return sfx;
    }

    private static void SetIContinuousConfigurationProperties(SFXConfiguration cfg, IContinuous sfx) {
        // Without an IContinuous config nothing here is set on the effect.
        if(cfg.IContinuousCfg != null) {
            IContinuousConfig iCont = cfg.IContinuousCfg;

            sfx.SFXPlayMode = iCont.SFXPlayMode;

            if(iCont.ListenerActivationParameterKey != SFXParameterKey.NOT_SET) {

                // Only NUMBER_NEARBY_ENEMIES and TRIGGER create an activation parameter; any other
                // key leaves ListenerActivationParam and ActivationCriteria unset.
                switch(iCont.ListenerActivationParameterKey) {
                    case SFXParameterKey.NUMBER_NEARBY_ENEMIES:
                        // Passing true keeps NeedsUpdate true, and the SoundEffectParameter
                        // constructor fetches an initial value right away.
                        sfx.ListenerActivationParam = new SoundEffectParameter<int>(iCont.ListenerActivationParameterKey, true);
                        sfx.ActivationCriteria = cfg.IContinuousCfg.ListenerActivationCriteria;
                        break;
                    case SFXParameterKey.TRIGGER:
                        sfx.ListenerActivationParam = new SoundEffectParameter<int>(iCont.ListenerActivationParameterKey, true);
                        sfx.ActivationCriteria = cfg.IContinuousCfg.ListenerActivationCriteria;
                        break;
                }
            }

            if(iCont.ListenerDeactivationParameterKey != SFXParameterKey.NOT_SET) {
                // Any deactivation key other than NOT_SET gets an int parameter, with no filter on
                // which key it is.
                sfx.ListenerDeactivationParam = new SoundEffectParameter<int>(iCont.ListenerDeactivationParameterKey, true);
                sfx.DeactivationCriteria = cfg.IContinuousCfg.ListenerDeactivationCriteria;
            }
        }
    }

    private static void SetBasicConfigurationProperties(SFXConfiguration cfg, SoundEffect sfx) {
        // Every object built here, including sub-effects and RandSFX children, gets the same
        // volume, sync, pitch-offset, lazy-load and fade values.
        sfx.Volume = cfg.Volume;
        sfx.SyncCells = cfg.SyncCells;
        sfx.RandomPitchOffset = cfg.RandomPitchOffset;
        sfx.LazyLoad = cfg.LazyLoad;
        sfx.FadeInSeconds = cfg.FadeInSeconds;
        sfx.FadeOutSeconds = cfg.FadeOutSeconds;

        // The static pitch is drawn once per object at creation, so each sub-effect and RandSFX
        // built from the same config gets its own value; with min 0.9 and max 1.1 each fixes a
        // value in that range. If either bound is 0 or less, StaticPitchOffset is not set.
        if(cfg.StaticPitchMultiplierMin > 0 && cfg.StaticPitchMultiplierMax > 0) {
            sfx.StaticPitchOffset = Random.Range(cfg.StaticPitchMultiplierMin, cfg.StaticPitchMultiplierMax);
        }
        

    }

}
