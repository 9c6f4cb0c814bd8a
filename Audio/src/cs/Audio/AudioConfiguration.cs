/*
 * Loads sound-effect configurations for one actor from an XML source and answers lookups by actor
 * and key, falling back through more general actors when a key is missing. The constructor gets
 * the XML string and fills ConfigurationBags with one bag per actor, loading only the bags that
 * the requested actor's fallback chain can reach. GetSFXConfiguration reads that shared map and,
 * on a miss, calls itself for the next actor up: DOUG, ALLY or JOSEPH go to PLAYER_CHARACTER, then
 * CHARACTER, then the built-in default, and objects go to DEFAULT_OBJECT, then the default. A
 * record marked as an alteration is not returned as is; its volume, pitch and sync values are laid
 * over a copy of the configuration the chain resolves to.
 */
using System.Collections.Generic;

public class AudioConfiguration
{
	/// <summary>
	/// Last resort of every fallback chain: UNKNOWN key, CHARACTERS type and the defaults set by
	/// the SFXConfiguration constructor. The same instance is returned on every miss unless an
	/// alteration clones it, so changes made to a returned default show up in later misses.
	/// </summary>
	private SFXConfiguration defaultConfiguration;
	//This construction forces AudioConfiguration to look in my bags rather than calling Resources.Load at random in GetAudioClip()
	public Dictionary<SFXActor, SFXConfiguration.ConfigurationBag> ConfigurationBags =
		new Dictionary<SFXActor, SFXConfiguration.ConfigurationBag>();
	
	/// <summary>
	/// Bags are added with Dictionary.Add, so each case must add distinct actors; a repeated actor
	/// would throw ArgumentException.
	/// </summary>
	public AudioConfiguration(SFXActorType sfxActorType,
	                          SFXActor sfxActor,
	                          string xmlConfigFile)
	{
		string xml = SFXConfigXMLProvider.GetXMLString(xmlConfigFile);
		
		//Default configuration:
		defaultConfiguration = new SFXConfiguration(SFXKey.UNKNOWN, "DefaultConfig", 
		                                            SFXActorType.CHARACTERS, SFXActor.CHARACTER);
		
		// An actor type not listed here adds no bag, so every lookup for it ends at the default
		// configuration.
		switch(sfxActorType)
		{
			case SFXActorType.CHARACTERS:
			SFXConfiguration.ConfigurationBag confBag;
			switch(sfxActor)
			{
				// The three loads match the lookup chain DOUG, then PLAYER_CHARACTER, then
				// CHARACTER, so each step of the fallback finds its bag; ALLY and JOSEPH below
				// follow the same pattern.
				case SFXActor.DOUG:
					confBag = SFXConfigXMLProvider.LoadAudioConfiguration(SFXActorType.CHARACTERS, SFXActor.CHARACTER, xml);
					ConfigurationBags.Add(SFXActor.CHARACTER, confBag);
					confBag = SFXConfigXMLProvider.LoadAudioConfiguration(SFXActorType.CHARACTERS, SFXActor.PLAYER_CHARACTER, xml);
					ConfigurationBags.Add(SFXActor.PLAYER_CHARACTER, confBag);
					confBag = SFXConfigXMLProvider.LoadAudioConfiguration(SFXActorType.CHARACTERS, SFXActor.DOUG, xml);
					ConfigurationBags.Add(SFXActor.DOUG, confBag);
				break;
				case SFXActor.ALLY:
					confBag = SFXConfigXMLProvider.LoadAudioConfiguration(SFXActorType.CHARACTERS, SFXActor.CHARACTER, xml);
					ConfigurationBags.Add(SFXActor.CHARACTER, confBag);
					confBag = SFXConfigXMLProvider.LoadAudioConfiguration(SFXActorType.CHARACTERS, SFXActor.PLAYER_CHARACTER, xml);
					ConfigurationBags.Add(SFXActor.PLAYER_CHARACTER, confBag);
					confBag = SFXConfigXMLProvider.LoadAudioConfiguration(SFXActorType.CHARACTERS, SFXActor.ALLY, xml);
					ConfigurationBags.Add(SFXActor.ALLY, confBag);
				break;
				case SFXActor.JOSEPH:
					confBag = SFXConfigXMLProvider.LoadAudioConfiguration(SFXActorType.CHARACTERS, SFXActor.CHARACTER, xml);
					ConfigurationBags.Add(SFXActor.CHARACTER, confBag);
					confBag = SFXConfigXMLProvider.LoadAudioConfiguration(SFXActorType.CHARACTERS, SFXActor.PLAYER_CHARACTER, xml);
					ConfigurationBags.Add(SFXActor.PLAYER_CHARACTER, confBag);
					confBag = SFXConfigXMLProvider.LoadAudioConfiguration(SFXActorType.CHARACTERS, SFXActor.JOSEPH, xml);
					ConfigurationBags.Add(SFXActor.JOSEPH, confBag);
				break;
				// REDCOAT loads only its own bag and CHARACTER, because on a miss the lookup goes
				// straight from REDCOAT to CHARACTER.
				case SFXActor.REDCOAT:
					confBag = SFXConfigXMLProvider.LoadAudioConfiguration(SFXActorType.CHARACTERS, SFXActor.CHARACTER, xml);
					ConfigurationBags.Add(SFXActor.CHARACTER, confBag);
					confBag = SFXConfigXMLProvider.LoadAudioConfiguration(SFXActorType.CHARACTERS, SFXActor.REDCOAT, xml);
					ConfigurationBags.Add(SFXActor.REDCOAT, confBag);
				break;
				// These three load only their own bag; a lookup for them reaches the default
				// branch of the fallback switch, so a missing key gives the default configuration
				// rather than CHARACTER's.
				case SFXActor.REDCOAT1:
				case SFXActor.REDCOAT2:
				case SFXActor.REDCOAT3:
					confBag = SFXConfigXMLProvider.LoadAudioConfiguration(SFXActorType.CHARACTERS, sfxActor, xml);
					ConfigurationBags.Add(sfxActor, confBag);
				break;
				// Any other character actor gets only the CHARACTER bag, which is where
				// PLAYER_CHARACTER and NON_PLAYER_CHARACTER lookups fall through to.
				default:
					confBag = SFXConfigXMLProvider.LoadAudioConfiguration(SFXActorType.CHARACTERS, SFXActor.CHARACTER, xml);
					ConfigurationBags.Add(SFXActor.CHARACTER, confBag);
				break;
			}
			break;
		case SFXActorType.OBJECTS:
			confBag = SFXConfigXMLProvider.LoadAudioConfiguration(sfxActorType, sfxActor, xml);
			ConfigurationBags.Add(sfxActor, confBag);
			//Add the default:
			confBag = SFXConfigXMLProvider.LoadAudioConfiguration(sfxActorType, SFXActor.DEFAULT_OBJECT, xml);
			// Indexer assignment rather than Add, so that when the requested actor is
			// DEFAULT_OBJECT itself the second load replaces the first instead of throwing on a
			// duplicate key.
			ConfigurationBags[SFXActor.DEFAULT_OBJECT] = confBag;
			break;
		case SFXActorType.GAME:
			confBag = SFXConfigXMLProvider.LoadAudioConfiguration(sfxActorType, sfxActor, xml);
			ConfigurationBags.Add(sfxActor, confBag);
			break;
		case SFXActorType.MUSIC:
		case SFXActorType.AMBIENCES:
			confBag = SFXConfigXMLProvider.LoadAudioConfiguration(sfxActorType, sfxActor, xml);
			ConfigurationBags.Add(sfxActor, confBag);
			break;
		}
	}
	
	/// <summary>
	/// Resolves a configuration in three steps: look up this actor's bag, on a miss or an
	/// alteration recurse to the next actor up the chain, then overlay any alteration on a copy. It
	/// never returns null, since each chain ends at the default configuration.
	/// </summary>
	public SFXConfiguration GetSFXConfiguration(SFXActorType sfxActorType, SFXActor sfxActor, SFXKey sfxKey)
	{
		SFXConfiguration sfxConf = null;
		SFXConfiguration alteredConfig = null;
		AudioHelper.logMsg("AudioConfig.GetSFXConfiguration Actor: " + sfxActor + " Key: " + sfxKey, AudioHelper.AUDIO_LOG_LEVEL.DEBUG);
		
		//See if we have our configuration object:
		if (ConfigurationBags.ContainsKey(sfxActor) && ConfigurationBags[sfxActor].ContainsKey(sfxKey))
		{
			sfxConf = ConfigurationBags[sfxActor][sfxKey];
		}
		//If this is an alteration record we don't have that config yet. So grab existant config and alter it:
		if (sfxConf != null && sfxConf.SoundEffectObjectClass == SFXObjectClass.Alteration)
		{
			alteredConfig = new SFXConfiguration(sfxConf.SFXKey, sfxConf.SFXName, sfxConf.SFXActorType, sfxConf.SFXActor);
			alteredConfig.Volume = sfxConf.Volume;
			alteredConfig.SyncCells = sfxConf.SyncCells;
			alteredConfig.RandomPitchOffset = sfxConf.RandomPitchOffset;
			alteredConfig.Subdirectories = sfxConf.Subdirectories;
			alteredConfig.SoundEffectObjectClass = sfxConf.SoundEffectObjectClass;
			alteredConfig.NumbGraduatedLevels = sfxConf.NumbGraduatedLevels;
			alteredConfig.StaticPitchMultiplierMin = sfxConf.StaticPitchMultiplierMin;
			alteredConfig.StaticPitchMultiplierMax = sfxConf.StaticPitchMultiplierMax;
			sfxConf = null;
		}
		
		if (sfxConf == null)
		{
			switch(sfxActorType)
			{
			case SFXActorType.CHARACTERS:
				switch(sfxActor)
				{
				// Example: DOUG with a key absent from the DOUG bag asks PLAYER_CHARACTER; if that
				// misses too it asks CHARACTER, and if CHARACTER misses it gets the default. Each
				// recursive call can apply an alteration found in its own bag.
				case SFXActor.JOSEPH:
				case SFXActor.ALLY:
				case SFXActor.DOUG:
					//Should it be the case that the above should have defined a record prior to this, otherwise it'll
					//get the default one for the PLAYER_CHARACTER:
					sfxConf = GetSFXConfiguration(sfxActorType, SFXActor.PLAYER_CHARACTER, sfxKey);
					break;
				case SFXActor.PLAYER_CHARACTER:
					sfxConf = GetSFXConfiguration(sfxActorType, SFXActor.CHARACTER, sfxKey);
					break;
				case SFXActor.NON_PLAYER_CHARACTER:
				case SFXActor.REDCOAT:
					sfxConf = GetSFXConfiguration(sfxActorType, SFXActor.CHARACTER, sfxKey);
					break;
				case SFXActor.CHARACTER:
				default:
					sfxConf = this.defaultConfiguration;
					break;
				}
				break;
			case SFXActorType.OBJECTS:
				// The DEFAULT_OBJECT test stops the recursion: a miss on a specific object asks
				// DEFAULT_OBJECT once, and a miss there returns the default.
				sfxConf = sfxActor == SFXActor.DEFAULT_OBJECT ? this.defaultConfiguration : GetSFXConfiguration(sfxActorType, SFXActor.DEFAULT_OBJECT, sfxKey);
			break;
			default:
				sfxConf = this.defaultConfiguration;
			break;
			}
		}
		
		//Some of the actor configurations are relative (in this case dynamic audio source info), so the altered config
		//will retain items that were defined for the root being altered (on a copy, so the root itself stays as it is):
		if (alteredConfig != null)
		{
			sfxConf = sfxConf.Clone();
			sfxConf.StaticPitchMultiplierMax = alteredConfig.StaticPitchMultiplierMax;
			sfxConf.StaticPitchMultiplierMin = alteredConfig.StaticPitchMultiplierMin;
			sfxConf.RandomPitchOffset = alteredConfig.RandomPitchOffset;
			sfxConf.SyncCells = alteredConfig.SyncCells;
			sfxConf.Volume = alteredConfig.Volume;
		}
		return sfxConf;
	}
}
