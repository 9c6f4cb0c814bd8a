/*
 * Turns an effect configuration into a Resources folder path and loads every clip in that folder,
 * keeping the loaded arrays in a per-path cache so each folder is read once for each provider. The
 * path is built from the actor type, the actor, the configuration's local directory, an optional
 * random folder number and an optional subdirectory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioProvider
{
    private AudioCache _cache;

    public AudioProvider()
    {
        _cache = new AudioCache();
    }

    public void LoadSFXClips(SFXConfiguration cfg, ref AudioClip[] clips)
    {
        string audioFileDir = BuildAudioDirectories(cfg);
        LoadAudioClips(audioFileDir, ref clips);
    }

    public void LoadSFXClips(SFXConfiguration cfg, string currentSubDirectory, ref AudioClip[] clips)
    {
        // The subdirectory is appended after any random folder number, separated by a slash.
        string audioFileDir = BuildAudioDirectories(cfg) + (currentSubDirectory != null && currentSubDirectory.Length > 0 ? "/" + currentSubDirectory : string.Empty);
        LoadAudioClips(audioFileDir, ref clips);
    }

    /// <summary>
    /// Loads the audio clips.
    /// </summary>
    /// <param name="audioFileDir">Audio file dir.</param>
    /// <param name="clips">Clips.</param>
    public void LoadAudioClips(string audioFileDir, ref AudioClip[] clips)
    {
        // check the cache
        if (audioFileDir != null && audioFileDir.Length > 0)
        {
            if (_cache.ContainsKey(audioFileDir))
            {
                clips = _cache[audioFileDir];
            }
            else
            {
                AudioHelper.logMsg("AudioProvider.LoadClips: About to load clips from " + audioFileDir, AudioHelper.AUDIO_LOG_LEVEL.VERBOSE);
                // Loads every asset under the folder; the cache key is the exact path string, so
                // two spellings of one folder are loaded and cached separately.
                UnityEngine.Object[] objectClips = Resources.LoadAll(audioFileDir);
                ConvertObjArrayToAudioClipArray(ref objectClips, ref clips);
                
                // only cache it if something was loaded
                if (clips != null)
                {
                    _cache.Add(audioFileDir, clips);
                }
                AudioHelper.logMsg("AudioProvider.LoadClips: Clips.Length " + (objectClips != null ? objectClips.Length : 0), AudioHelper.AUDIO_LOG_LEVEL.VERBOSE);
            }
        }
        else
        {
            AudioHelper.logMsg("AudioProvider.LoadClips: No audioFileDir Provided", AudioHelper.AUDIO_LOG_LEVEL.ERROR);
        }
    }

    /// <summary>
    /// Example: type CHARACTERS, actor PLAYER_CHARACTER, local directory "Steps" and three random
    /// folders give "SoundFx/CHARACTERS/PlayerCharacter/Steps" followed by 1, 2 or 3. This overload
    /// draws a new random number on each call.
    /// </summary>
    public string BuildAudioDirectories(SFXConfiguration cfg)
    {
        
        string audioFileDir = cfg.LocalDirectory;
        string tmp = string.Empty;
        audioFileDir += GetInstanceRandomizationFolderSuffix(cfg, ref tmp);
        string retval = GetSFXActorDirectory(cfg.SFXActorType, cfg.SFXActor) + (audioFileDir != null && audioFileDir.Length > 0 ? "/" + audioFileDir : string.Empty);

        return retval;
    }

    /// <summary>
    /// Reuses a suffix already in the ref argument and draws one only when it is empty, so the
    /// caller can keep every build pointing at the same random folder.
    /// </summary>
    public string BuildAudioDirectories(SFXConfiguration cfg, ref string instanceRandFolderSuffix)
    {
        
        string audioFileDir = cfg.LocalDirectory;
        audioFileDir += GetInstanceRandomizationFolderSuffix(cfg, ref instanceRandFolderSuffix);
        string retval = GetSFXActorDirectory(cfg.SFXActorType, cfg.SFXActor) + (audioFileDir != null && audioFileDir.Length > 0 ? "/" + audioFileDir : string.Empty);

        return retval;
    }

    /// <summary>
    /// Gets the SFX actor directory.
    /// </summary>
    /// <returns>The SFX actor directory.</returns>
    /// <param name="sfxActorType">S_sfx actor type.</param>
    /// <param name="sfxActor">Sfx actor.</param>
    public static string GetSFXActorDirectory(SFXActorType sfxActorType, SFXActor sfxActor)
    {
        string retval = string.Empty;
        switch (sfxActorType)
        {
            case SFXActorType.MUSIC:
                retval = "Music";
                break;
            default:
                retval = "SoundFx/" + sfxActorType.ToString();
                break;
        }
        switch (sfxActor)
        {
            case SFXActor.PLAYER_CHARACTER:
                retval += "/PlayerCharacter";
                break;
            case SFXActor.NON_PLAYER_CHARACTER:
                retval += "/NonPlayerCharacter";
                break;
            case SFXActor.IN_GAME_FEEDBACK:
                retval += "/InGameFeedback";
                break;
            case SFXActor.DEFAULT_OBJECT:
                retval += "/DefaultObject";
                break;
            case SFXActor.OCEAN_STINGERS:
                retval += "/OceanStingers";
                break;
            case SFXActor.DISTANT_CRICKETS:
                retval += "/DistantCrickets";
                break;
            case SFXActor.LAPPING_WATER:
                retval += "/LappingWater";
                break;
            case SFXActor.BIRD_1:
                retval += "/Bird1";
                break;
            case SFXActor.DOCK_STINGERS:
                retval += "/DockStingers";
                break;
            default:
                retval += "/" + sfxActor.ToString();
                break;

        }

        return retval;
    }

    /// <summary>
    /// Converts the obj array to audio clip array.
    /// </summary>
    /// <param name="objArray">Object array.</param>
    /// <param name="audioClipArray">Audio clip array.</param>
    protected static void ConvertObjArrayToAudioClipArray(ref UnityEngine.Object[] objArray, ref AudioClip[] audioClipArray)
    {
        if (objArray != null)
        {
            audioClipArray = new AudioClip[objArray.Length];
            int idx = 0;
            foreach (UnityEngine.Object obj in objArray)
            {
                audioClipArray[idx] = obj as AudioClip;
                idx++;
            }
        }
    }

    /// <summary>
    /// Range with integer bounds excludes the maximum, so N folders give a number from 1 to N; with
    /// no folders configured the suffix stays empty.
    /// </summary>
    protected static string GetInstanceRandomizationFolderSuffix(SFXConfiguration cfg, ref string instanceRandFolderSuffix)
    {
       
        if (instanceRandFolderSuffix == null)
        {
            instanceRandFolderSuffix = string.Empty;
        }
        if (cfg.NumbInstanceRandomizationFolders > 0 && instanceRandFolderSuffix.Length == 0)
        {
            instanceRandFolderSuffix = UnityEngine.Random.Range(1, cfg.NumbInstanceRandomizationFolders + 1).ToString();
        }

        return instanceRandFolderSuffix;
    }

    /// <summary>
    /// Cache from a folder path to the clips loaded from it.
    /// </summary>
    class AudioCache : Dictionary<string, AudioClip[]>
    {
        public AudioCache()
        {    
        }
        public void Add(string audioDir, AudioClip[] audioClips)
        {
            base.Add(audioDir, audioClips);
        }
    }
}
