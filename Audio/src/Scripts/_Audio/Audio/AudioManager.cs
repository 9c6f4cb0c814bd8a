/*
 * Loads the sound effects configured for one actor, creates a capped pool of AudioSource
 * components sized from their needs, and plays each effect on either a rotating pool source or a
 * reserved fixed source. Init must run in this order: the provider first because effect creation
 * uses it, then the effects, then the sources because their count is summed from the loaded
 * effects, then the parameters. Continuous effects sit in one of two dictionaries, inactive or
 * active, and an entry moves between them as listening is switched. Each frame, Update switches
 * listening from parameter values, stops sources whose fade has finished, and replays or unloops
 * active effects by their play mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Upper bound on the pool size; LoadAudioSources clamps the summed requirement to this.
    /// </summary>
    private const int MAX_AUDIOSOURCES = 12;

    /// <summary>
    /// Pool of sources, addressed elsewhere by 1-based indices, so index n is element n-1.
    /// </summary>
    protected AudioSource[] _audioSources;
    internal AudioProvider _audioProvider;
    /// <summary>
    /// Last 1-based index handed out from the rotating part of the pool.
    /// </summary>
    protected int _currAudioSourcePoolIdx;
    /// <summary>
    /// Count of fixed sources handed out so far; fixed sources are taken from the top of the pool
    /// downward.
    /// </summary>
    private int _numbFixedAudioSources;
    [HideInInspector]
    protected AudioConfiguration Configuration;
    public SFXActorType SoundEffectsActorType;
    public SFXActor SoundEffectsActor;
    public string AudioConfigXMLFile;
    /// <summary>
    /// Continuous effects currently listened to; Update only drives the effects in this dictionary.
    /// </summary>
    private Dictionary<SFXKey, IContinuous> _activeContinuousSoundEffects = new Dictionary<SFXKey, IContinuous>();
    /// <summary>
    /// Continuous effects loaded but not yet listened to; all of them start here after loading.
    /// </summary>
    private Dictionary<SFXKey, IContinuous> _inactiveContinuousSoundEffects = new Dictionary<SFXKey, IContinuous>();
    /// <summary>
    /// Stays at -1 until LoadAudioSources sets the real pool size.
    /// </summary>
    protected int _numbAudioSources = -1;
    [HideInInspector]
    public SoundEffectBag SoundEffects = new SoundEffectBag();
    [HideInInspector]
    public SoundEffectParameterBag SoundEffectParameters = new SoundEffectParameterBag();
    public bool Active = true;
    
    protected virtual void Awake()
    {
        // An instance whose parent is named "player" in any letter case skips Init here and stays
        // unloaded until Init is called.
        if (transform == null || transform.parent == null || transform.parent.name.ToLower() != "player")
        {
            Init();
        }
    }

    public void Init()
    {
        // Reseeds Unity's random generator with the current millisecond (0 to 999); it drives
        // pitch variation and random folder choice.
        UnityEngine.Random.seed = DateTime.Now.Millisecond;
        // Nothing is loaded when the manager is inactive or no configuration file is named, so the
        // dictionaries and the pool stay empty.
        if(Active && AudioConfigXMLFile != null && AudioConfigXMLFile.Length > 0)
        {
            Configuration = new AudioConfiguration(SoundEffectsActorType, SoundEffectsActor, AudioConfigXMLFile);
            if (Configuration != null)
            {             
                InitAudioProvider();
                LoadSoundEffects();
                LoadAudioSources();
                LoadSoundEffectParameters();
            }
        }
    }

    public void Update()
    {
        // turn on and off any sfx listeners that have been activated or deactivated
        CheckToActivateAndDeactivateSoundEffectListening();
        
        // Runs before the play loop so sources whose fade-out completed are stopped before any
        // replay this frame.
        CleanupFaderAudioSources();
        
        // PlaySoundEffect calls made here do not change this dictionary, because every effect in
        // it already counts as listened to.
        foreach (IContinuous sfx in _activeContinuousSoundEffects.Values)
        {
            // ItIsTimeToUpdate is called each frame for its effect on the effect, and its result
            // is ignored; the clip restarts as soon as the fixed source goes quiet.
            if (sfx.SFXPlayMode == SFXPlayMode.REPEATING)
            {
                // just play the sfx over and over
                sfx.ItIsTimeToUpdate(SoundEffectParameters);
                // A FixedAudioSource of 0 or less means no source has been reserved yet, so
                // nothing is replayed.
                if (sfx.FixedAudioSource > 0 && !_audioSources[sfx.FixedAudioSource-1].isPlaying)
                {
                    PlaySoundEffect(sfx.SFXKey);
                }
            }
            else if (sfx.SFXPlayMode == SFXPlayMode.LOOP && sfx.UpdatePending)
            {
                // queue this up to be played after the current sound
                if (sfx.FixedAudioSource > 0 && !_audioSources[sfx.FixedAudioSource-1].isPlaying)
                {
                    PlaySoundEffect(sfx.SFXKey);
                }
            }
            else if (sfx.ItIsTimeToUpdate(SoundEffectParameters))
            {
                if (sfx.SFXPlayMode == SFXPlayMode.LOOP)
                {
                    // ensure it is not looping any more
                    if (sfx.FixedAudioSource > 0)
                    {
                        // Clearing loop lets the current clip run to its end instead of being cut
                        // off.
                        _audioSources[sfx.FixedAudioSource-1].loop = false;
                    }
                }
                else if(sfx.SFXPlayMode != SFXPlayMode.PLAY_ON_EVENT)
                {
                    PlaySoundEffect(sfx.SFXKey);
                }
            }
        }
    }

    /// <summary>
    /// Starts inactive effects whose activation parameter meets its criterion, and stops and
    /// unlistens active effects whose deactivation parameter meets its own.
    /// </summary>
    public void CheckToActivateAndDeactivateSoundEffectListening()
    {
        // first check any inactive sound effects
        SFXKey[] sfxKeys = new SFXKey[_inactiveContinuousSoundEffects.Count];
        // Keys are copied first because playing an effect moves it into the active dictionary, and
        // changing a dictionary while enumerating it throws.
        this._inactiveContinuousSoundEffects.Keys.CopyTo(sfxKeys, 0);                                            
        foreach (SFXKey sfxKey in sfxKeys)
        {
            IContinuous sfxContinuous = _inactiveContinuousSoundEffects[sfxKey];
            
            if (sfxContinuous.ListenerActivationParam != null)
            {
                // determine whether to activate this
                bool shouldBeActive = false;
                // Only the nearby-enemy count is tested, by exact equality; any other parameter
                // key leaves the effect as it is.
                switch (sfxContinuous.ListenerActivationParam.SFXParamKey)
                {
                    case SFXParameterKey.NUMBER_NEARBY_ENEMIES:
                        // Example: with an activation criterion of 2, the effect starts in the
                        // first check that sees exactly 2 nearby enemies and not on 1 or 3.
                        if (sfxContinuous.ListenerActivationParam.ParamValue == sfxContinuous.ActivationCriteria)
                        {
                            shouldBeActive = true;
                        }
                    break;
                    case SFXParameterKey.NOT_SET:
                    break;
                }
                if (shouldBeActive)
                {
                    // Playing a continuous effect also moves it into the active dictionary, so it
                    // is not checked again in this loop.
                    PlaySoundEffect(sfxKey);
                }
            }
        }
        
        // now check any active sound effects
        sfxKeys = new SFXKey[_activeContinuousSoundEffects.Count];
        // Copied for the same reason: stopping with deactivation moves entries back to the
        // inactive dictionary.
        this._activeContinuousSoundEffects.Keys.CopyTo(sfxKeys, 0);                                            
        foreach (SFXKey sfxKey in sfxKeys)
        {
            IContinuous sfxContinuous = _activeContinuousSoundEffects[sfxKey];
            
            if (sfxContinuous.ListenerDeactivationParam != null)
            {
                // determine whether to deactivate this
                bool shouldBeInActive = false;
                switch (sfxContinuous.ListenerDeactivationParam.SFXParamKey)
                {
                case SFXParameterKey.NUMBER_NEARBY_ENEMIES:
                    if (sfxContinuous.ListenerDeactivationParam.ParamValue == sfxContinuous.DeactivationCriteria)
                    {
                        shouldBeInActive = true;
                    }
                    break;
                case SFXParameterKey.NOT_SET:
                    break;
                }
                if (shouldBeInActive)
                {
                    // Passing true also moves the effect back to the inactive dictionary, where
                    // the activation check can start it again.
                    StopSoundEffect(sfxKey, true);
                }
            }
        }
    }

    /// <summary>
    /// Moves the effect to the active dictionary; nothing happens if it is already active or was
    /// never loaded as continuous, so a key never sits in both.
    /// </summary>
    public void ActivateListeningForSoundEffect(SFXKey sfxKey)
    {
        if (!_activeContinuousSoundEffects.ContainsKey(sfxKey) && _inactiveContinuousSoundEffects.ContainsKey(sfxKey))
        {
            _activeContinuousSoundEffects.Add(sfxKey, _inactiveContinuousSoundEffects[sfxKey]);
            _inactiveContinuousSoundEffects.Remove(sfxKey);
        }
    }

    /// <summary>
    /// Reverse move of ActivateListeningForSoundEffect, with the same no-op cases.
    /// </summary>
    public void DeactivateListeningForSoundEffect(SFXKey sfxKey)
    {
        if (_activeContinuousSoundEffects.ContainsKey(sfxKey) && !_inactiveContinuousSoundEffects.ContainsKey(sfxKey))
        {
            _inactiveContinuousSoundEffects.Add(sfxKey, _activeContinuousSoundEffects[sfxKey]);
            _activeContinuousSoundEffects.Remove(sfxKey);
        }        
    }

    /// <summary>
    /// Stops the sound effect.
    /// </summary>
    /// <param name="sfxKey">S_sfx key.</param>
    /// <param name="blnDeactivateListening">If set to <c>true, no more playing of this sound effect happens </c>.</param>
    public void StopSoundEffect(SFXKey sfxKey, bool blnDeactivateListening)
    {
        // With a fader the source is faded out and only stopped later by CleanupFaderAudioSources
        // once the fade reports complete; without one the source is stopped at once if one was
        // ever assigned.
        var sfx = SoundEffects[sfxKey];
        if (sfx != null && sfx.Fader != null)
        {
            sfx.Fader.FadeOut(_audioSources[sfx.CurrentAudioSource - 1]);
        }
        else if (sfx != null && sfx.CurrentAudioSource > 0)
        {
            StopAudioSource(sfx);
        }
        // A false flag stops the sound but leaves it listened to, so Update can start it again.
        if (_activeContinuousSoundEffects.ContainsKey(sfxKey) && blnDeactivateListening)
        {
            DeactivateListeningForSoundEffect(sfxKey);
        }
    }

    /// <summary>
    /// Stops the sound effect and deactivates its listening
    /// </summary>
    /// <param name="sfxKey">S_sfx key.</param>
    public void StopSoundEffect(SFXKey sfxKey)
    {
        StopSoundEffect(sfxKey, true);
    }

    /// <summary>
    /// Stops the source recorded on the effect; it expects CurrentAudioSource to be a 1-based index
    /// already assigned.
    /// </summary>
    private void StopAudioSource(SoundEffect sfx)
    {
        if (sfx != null)
        {
            _audioSources[sfx.CurrentAudioSource-1].Stop();
        }
    }

    /// <summary>
    /// Plays the sound effect, searches for the SoundEffect via SFXKey
    /// </summary>
    /// <param name="sfxKey">S_sfx key.</param>
    public void PlaySoundEffect(SFXKey sfxKey)
    {
		// Unknown keys are ignored silently.
		if(SoundEffects.ContainsKey(sfxKey))
		{
            SoundEffect sfx = SoundEffects[sfxKey];
            if (sfx != null)
            {
                PlaySoundEffect(sfx);
            }
		}
    }
    
    /// <summary>
    /// Plays the sound effect
    /// </summary>
    /// <param name="sFX">S FX.</param>
    public virtual void PlaySoundEffect(SoundEffect sFX)
    {
        AudioSource audioSource = null;
        // Looping and repeating continuous effects keep a reserved source, assigned only on their
        // first play and reused afterwards; every other mode, cross-fading loops included, takes
        // the next pool source on each call.
        if (sFX.SFXPlayMode == SFXPlayMode.LOOP || sFX.SFXPlayMode == SFXPlayMode.REPEATING)
        {
            IContinuous sfxCont = sFX as IContinuous;
            if (sfxCont != null && sfxCont.FixedAudioSource <= 0)
            {
                AssignNewFixedAudioSource(ref sfxCont);
                // The effect's current source is copied from its fixed one only when the fixed one
                // is first assigned.
                sFX.CurrentAudioSource = sfxCont.FixedAudioSource;
            }
        }
        else
        {
            AssignAudioSourceFromPool(ref sFX);   
        }           
        
        // play the sfx on the designated audio source
        audioSource = _audioSources[sFX.CurrentAudioSource-1];
        PlaySoundEffect(sFX, audioSource);  
    }

    protected void PlaySoundEffect(SoundEffect sFX, AudioSource aSource)
    {        
        if (sFX == null || aSource == null)
        {
            AudioHelper.logMsg("AudioManager:PlaySoundEffect sFX or aSource is null", AudioHelper.AUDIO_LOG_LEVEL.ERROR);
            return;
        }
        // The effect picks its clip itself from the provider and the current parameter values.
        AudioClip clip = sFX.GetAudioClip(_audioProvider, SoundEffectParameters);
        PlaySoundEffect(clip, sFX, aSource);
    }

    protected void PlaySoundEffect(AudioClip clip, SoundEffect sFX, AudioSource aSource)
    {
        IContinuous sfxCont = sFX as IContinuous;
        // A continuous effect becomes listened to before the clip is checked, so it is active even
        // when no clip could be found.
        if (sfxCont != null && !IsListeningForSFX(sfxCont.SFXKey))
        {
            ActivateListeningForSoundEffect(sfxCont.SFXKey);
        }
        
        if (clip == null)
        {
            AudioHelper.logMsg("AudioManager:PlaySoundEffect clip is null", AudioHelper.AUDIO_LOG_LEVEL.ERROR);
            return;
        }  

        ConfigureAudioSource(ref aSource, sFX);        
        aSource.clip = clip; 
        
        // fading?
        if(sFX.FadeInSeconds > 0f || sFX.FadeOutSeconds > 0f)
        {
            // A new Fader component is added to the game object on every play that has a fade
            // length, and it replaces the effect's previous fader reference.
            sFX.Fader = gameObject.AddComponent(typeof(Fader)) as Fader;
            sFX.Fader.fadeInLength = sFX.FadeInSeconds;
            sFX.Fader.fadeOutLength = sFX.FadeOutSeconds;
        }
        
        if (sfxCont != null)
        {
            if(sfxCont.SFXPlayMode == SFXPlayMode.LOOP_WITH_XFADE) // cross fading 
            {
                // The cross-fader is created once per effect; the first play initializes it, and
                // later plays cross-fade from its current source to the newly given one.
                if (sfxCont.XFader == null) sfxCont.XFader = (gameObject.AddComponent(typeof(XFader)) as XFader);
                sfxCont.XFader.xFadeLength = sfxCont.XFadeInSeconds;
                if (!sfxCont.XFader.Initialized)
                {                    
                    sfxCont.XFader.InitializeAndPlay(aSource, sFX.Volume);
                }
                else // else cross fade from current aSource
                {
                    sfxCont.XFader.XFade(aSource);                        
                }
            }
            else
            {
                // could be looping
                if ((sFX.Fader != null) && (sFX.Fader.fadeInLength > 0f || sFX.Fader.fadeOutLength > 0f))
                {
                    sFX.Fader.InitializeAndPlay(aSource, sFX.Volume);
                }
                else
                {
                    // Example: a configured volume of 0.5 sets the source to 0.75, while a fade
                    // path uses the configured volume as given.
                    aSource.volume = sFX.Volume*1.5f; // musics sound quieter unless adjusting smoothly
                    aSource.Play();
                }
            }
            
            AudioHelper.logMsg("AudioManager.PlaySoundEffect Key: " + sFX.SFXKey +  " : " + clip.name +" at "+ DateTime.Now + " with AudioSource: " + _currAudioSourcePoolIdx + " at Volume: " + aSource.volume, AudioHelper.AUDIO_LOG_LEVEL.LOOP);
        }
        else  // non-continuous play
        {
            // Non-continuous effects fade only when a fade-in is set; with only a fade-out they
            // start at full configured volume and the fader is used when StopSoundEffect fades
            // them out.
            if (sFX.Fader != null && sFX.Fader.fadeInLength > 0f)
            {
                sFX.Fader.InitializeAndPlay(aSource, sFX.Volume);
            }
            else
            {
                aSource.volume = sFX.Volume;
                aSource.Play();
            }
            
            AudioHelper.logMsg("AudioManager.PlaySoundEffect Key: " + sFX.SFXKey +  " Clip: " + clip.name +" at "+ DateTime.Now + " with AudioSource: " + _currAudioSourcePoolIdx + " at Volume: " + aSource.volume + " at Pitch: " + aSource.pitch, AudioHelper.AUDIO_LOG_LEVEL.INFO);
        }  
    }

    /// <summary>
    /// Determines whether this instance is listening for the specified SFxKey.
    /// </summary>
    public bool IsListeningForSFX(SFXKey sfxKey)
    {
        return _activeContinuousSoundEffects.ContainsKey(sfxKey);
    }

    /// <summary>
    /// Loads the sound effects.
    /// </summary>
    public virtual void LoadSoundEffects()
    {
        LoadSoundEffectsForActor(SoundEffectsActorType, SoundEffectsActor);
    }

    /// <summary>
    /// Runs every frame from Update and stops every source whose effect's fader reports its fade as
    /// complete.
    /// </summary>
    private void CleanupFaderAudioSources()
    {
        foreach(SoundEffect sfx in SoundEffects.Values)
        {
            if(sfx.Fader != null && sfx.Fader.IsComplete)
            {
                StopAudioSource(sfx);
            }
        }
    }

    /// <summary>
    /// Adds the four parameters only when absent, so calling Init again does not add a key twice.
    /// </summary>
    private void LoadSoundEffectParameters()
    {
        // right now just add everything, in the future this could be configured
        if (!SoundEffectParameters.ContainsKey(SFXParameterKey.ENEMY_DISTANCE))
        {
            SoundEffectParameter<float> enemyDistParameter = new SoundEffectParameter<float>(SFXParameterKey.ENEMY_DISTANCE, true);            
            SoundEffectParameters.Add(SFXParameterKey.ENEMY_DISTANCE, enemyDistParameter);
        }		
		if (!SoundEffectParameters.ContainsKey(SFXParameterKey.PLAYER_POSITION))
        {
            SoundEffectParameter<Vector3> playerPositionParam = new SoundEffectParameter<Vector3>(SFXParameterKey.PLAYER_POSITION, true);            
            SoundEffectParameters.Add(SFXParameterKey.PLAYER_POSITION, playerPositionParam);
        }
		if (!SoundEffectParameters.ContainsKey(SFXParameterKey.NUMBER_NEARBY_ENEMIES))
        {
			SoundEffectParameter<int> numbNearbyEnemiesParam = new SoundEffectParameter<int>(SFXParameterKey.NUMBER_NEARBY_ENEMIES, true);            
			SoundEffectParameters.Add(SFXParameterKey.NUMBER_NEARBY_ENEMIES, numbNearbyEnemiesParam);
        }
        if (!SoundEffectParameters.ContainsKey(SFXParameterKey.TRIGGER))
        {
			SoundEffectParameter<int> triggerParam = new SoundEffectParameter<int>(SFXParameterKey.TRIGGER, true);            
			SoundEffectParameters.Add(SFXParameterKey.TRIGGER, triggerParam);
        }
	}

    /// <summary>
    /// Loads the sound effects for actor.
    /// </summary>
    /// <param name="sfxActorType">S_sfx actor type.</param>
    /// <param name="sfxActor">Sfx actor.</param>
    protected void LoadSoundEffectsForActor(SFXActorType sfxActorType, SFXActor sfxActor)
    {
        SoundEffect sfx = null;
        
        if (Configuration != null && Configuration.ConfigurationBags != null && Configuration.ConfigurationBags.Count > 0)
        {
            foreach (SFXConfiguration.ConfigurationBag bag in Configuration.ConfigurationBags.Values)
            {
                foreach (SFXConfiguration defCfg in bag.Values)
                {
                    if (defCfg.SFXKey != SFXKey.UNKNOWN && !SoundEffects.ContainsKey(defCfg.SFXKey))
                    {
                        // The configuration actually used is resolved for this actor type and
                        // actor from the key, so it can differ from the bag entry being iterated.
                        SFXConfiguration cfg = Configuration.GetSFXConfiguration(sfxActorType, sfxActor, defCfg.SFXKey);
                        AudioHelper.logMsg("About to try to create SFX for SFXActor: " + sfxActor + " using Parent " + cfg.SFXActor + " Key: " + cfg.SFXKey , AudioHelper.AUDIO_LOG_LEVEL.INFO);
                        sfx = SoundEffectFactory.CreateSoundEffect(cfg, _audioProvider);
						if(sfx != null)
						{
                            // is this continuous? add to the listener list
                            IContinuous iCont = sfx as IContinuous;
                            if (iCont != null)
                            {
                                // Every continuous effect starts out inactive; playing or
                                // activation later moves it to the active dictionary.
                                _inactiveContinuousSoundEffects.Add(sfx.SFXKey, iCont);
                            }
								AudioHelper.logMsg("Created sfx for:" + cfg.SFXActor + " Key: " + cfg.SFXKey , AudioHelper.AUDIO_LOG_LEVEL.INFO);

								SoundEffects.Add(defCfg.SFXKey, sfx);
								if (defCfg.AnimName != null && defCfg.AnimName.Length > 0)
							{
									// The animation name is lower-cased here and in
									// ResetAlternatingSoundEffect, so lookups ignore letter case.
									SoundEffects.AnimNameIndex.Add(defCfg.AnimName.ToLower(), defCfg.SFXKey);
							}
						}
						else
						{
								AudioHelper.logMsg("No sfx for:" + defCfg.SFXActor + " Key: " + cfg.SFXKey , AudioHelper.AUDIO_LOG_LEVEL.INFO);
						}
					}
                }
            }

        }

    }

    /// <summary>
    /// Scales a volume by the bus level of this manager's actor type relative to 5, ten percent per
    /// bus unit, capped at 1: a bus of 7 would turn 0.8 into 0.8 × 1.2 = 0.96. Every case sets the
    /// bus to 5, so the offset is 0 and the result is the input capped at 1.
    /// </summary>
    public double GetVolume(float volume)
    {
        //this function adjusts the volume from each bus in order to have the game be more cohesive

        float current_bus_volume = 5f;//max bus volume is set to a default value unless changed

        switch (SoundEffectsActorType)
        {
            case SFXActorType.AMBIENCES:
                current_bus_volume = 5f;
                break;
            case SFXActorType.CHARACTERS:
            case SFXActorType.OBJECTS:
                current_bus_volume = 5f;
                break;
            case SFXActorType.MUSIC:
                current_bus_volume = 5f;
                break;
            case SFXActorType.GAME:
                //because of being a seperate audio manager, feel like we should let these play at top volume
                current_bus_volume = 5f;
                break;
        }

        float offset = current_bus_volume - 5f;

        float increase = offset / 10f;
        float actual_increase = 1 + increase;//units added per unit of increase

        float retval = volume * actual_increase;

        if (retval > 1f) 
        {
            retval = 1f;
        }

        return retval;
    }
    public void InitAudioProvider()
    {
        _audioProvider = new AudioProvider();
    }

    /// <summary>
    /// Writes the next rotating pool index into the effect; the ref has no effect, as the effect
    /// object itself is changed.
    /// </summary>
    protected void AssignAudioSourceFromPool(ref SoundEffect sfx)
    {
        int nextAudioSource = GetNextAudioSourceIndexFromPool();
        sfx.CurrentAudioSource = nextAudioSource;
    }
    
    /// <summary>
    /// Counting from the top: with 4 sources the first fixed source is 4, then 3, then 2; on the
    /// fourth call the count reaches 4, resets to 1, and source 4 is handed out again, so sources
    /// are shared once the range is used up.
    /// </summary>
    protected void AssignNewFixedAudioSource(ref IContinuous sfxContinuous)
    {
        // assign the bottom end of the audio pool to these guys
        _numbFixedAudioSources++;        
        if (_numbFixedAudioSources >= _numbAudioSources)
        {
            _numbFixedAudioSources = 1;
        }
        // first reserved source would be _numbAudioSources
        // ...then num audio sources- currFixedSource + 1 
        // ex: if there are 4 audio sources total, ... (2 if there is one fixed source)... 
        //  ... second fixed source is audio 3
        int fixedSourceIdx = _numbAudioSources -(_numbFixedAudioSources-1);
        
        sfxContinuous.FixedAudioSource = fixedSourceIdx;
    }

    /// <summary>
    /// Cycles 1 through the pool size minus the fixed count, so while fixed sources are counted the
    /// rotation stays below them: 4 sources with 1 fixed gives 1, 2, 3, 1.
    /// </summary>
    private int GetNextAudioSourceIndexFromPool()
    {
        _currAudioSourcePoolIdx++;
        if (_currAudioSourcePoolIdx > (_numbAudioSources - _numbFixedAudioSources))
        {
            _currAudioSourcePoolIdx = 1;
        }
        return _currAudioSourcePoolIdx;
    }

    /// <summary>
    /// Must run after the effects are loaded, since the pool size is summed from their required
    /// source counts; example: needs of 3, 5 and 6 give 14, clamped to 12.
    /// </summary>
    private void LoadAudioSources()
    {
        // determine how many audio sources should be created
        int maxReqdAudioSources = 0;
        foreach (SoundEffect sE in SoundEffects.Values)
        {
            maxReqdAudioSources += sE.NumbReqdAudioSources;
        }
        if (maxReqdAudioSources == 0)
        {
            maxReqdAudioSources = 1; // created one as a minimum, in case no sound effects are there
        }
        _numbAudioSources = (maxReqdAudioSources > MAX_AUDIOSOURCES ? MAX_AUDIOSOURCES : maxReqdAudioSources);

        // An existing pool of the right size is kept as it is, so its sources and their settings
        // survive a second Init.
        if (_audioSources == null || _audioSources.Length != _numbAudioSources)
        {
            _audioSources = new AudioSource[_numbAudioSources];
            for (int i = 0; i < _numbAudioSources; i++)
            {
                AudioSource tmpAudioSource = gameObject.AddComponent("AudioSource") as AudioSource;
                {
                    tmpAudioSource.rolloffMode = AudioRolloffMode.Logarithmic;//needs to be set by game object
                    tmpAudioSource.maxDistance = 1000f;//need two settle on a distance
                    tmpAudioSource.dopplerLevel = 5f;
                    tmpAudioSource.volume = 0.7f; //since the actors do not interact with the master, this seems to be a reasonable starting place
                    _audioSources[i] = tmpAudioSource;
                }
            }
            AudioHelper.logMsg("AudioManager.LoadAudioSources Number Audio Sources Created: " + _numbAudioSources, AudioHelper.AUDIO_LOG_LEVEL.VERBOSE);
        }
    }

    private void ConfigureAudioSource(ref AudioSource aSource, SoundEffect sFX)
    {        
        // Only plain LOOP sets looping on the source; repeating and cross-fading effects are
        // restarted or faded by the manager instead.
        if (sFX.SFXPlayMode == SFXPlayMode.LOOP)
        {
            aSource.loop = true;
        }
        else
        {
            aSource.loop = false;
        }
        
        // A positive static offset replaces the base pitch of 1, and a positive random offset
        // spreads around it: static 1.2 with random 0.1 picks a pitch between 1.08 and 1.32.
        float newPitch = 1f;
        if (sFX.StaticPitchOffset > 0f)
        {
            newPitch = 1f * sFX.StaticPitchOffset;
        }
        if (sFX.RandomPitchOffset > 0f)
        {
            newPitch = UnityEngine.Random.Range(newPitch * (1f - sFX.RandomPitchOffset), newPitch * (1f + sFX.RandomPitchOffset));
        }

        aSource.pitch = newPitch;
    }

    /// <summary>
    /// Resets the alternation position of the effect indexed under this animation name; unknown
    /// names and effects that do not alternate are ignored.
    /// </summary>
    public void ResetAlternatingSoundEffect(string animName)
    {
        animName = animName.ToLower();
        SFXKey sfxKey = SFXKey.UNKNOWN;
        SoundEffect sfx = null;
        if (SoundEffects.AnimNameIndex.ContainsKey(animName))
        {
            sfxKey = SoundEffects.AnimNameIndex[animName];
        }
        
        if (sfxKey != SFXKey.UNKNOWN && SoundEffects.ContainsKey(sfxKey))
        {
            sfx = SoundEffects[sfxKey];
            AlternatingSoundEffect altSFX = sfx as AlternatingSoundEffect;
            if (altSFX != null)
            {
                altSFX.ResetAlternationPosition();
            }
        }
    }

    /// <summary>
    /// Only sets the actor field; effects already loaded are not reloaded, so this must come before
    /// Init to change what is loaded. IDs outside 0 to 3 fall back to the same actor as 0.
    /// </summary>
    public void SetPlayerCharacterActorByCharacterID(int characterID)
    {
        switch (characterID)
        {
            case 0://Joseph
                SoundEffectsActor = SFXActor.JOSEPH;
                break;
            case 1://ally
                SoundEffectsActor = SFXActor.ALLY;
                break;
            case 2://doug
                SoundEffectsActor = SFXActor.DOUG;
                break;
            case 3://sarah
                SoundEffectsActor = SFXActor.SARAH;
                break;
            default:
                SoundEffectsActor = SFXActor.JOSEPH;
                break;
        }
    }
}
