/*
 * Builds sound-effect configurations from XML text. GetXMLString reads the text from a Resources
 * asset. LoadAudioConfiguration parses it, caching the parsed document in static fields, and turns
 * each SFX element under the matching Actor into an SFXConfiguration stored by its key. Its
 * helpers treat a missing attribute as null or as a given default.
 */
using System;
using System.Globalization;
using System.Xml;
using UnityEngine;

// <AudioConfiguration><Actor type="CHARACTERS" name="REDCOAT"><SFX key=".." class=".." .../></Actor>...</AudioConfiguration>
public static class SFXConfigXMLProvider
{
	static string _xml;
	static XmlDocument _doc;
	
	public static string GetXMLString(string xmlConfigFile)
	{
		// Returns null if nothing is found at that path or the asset is not a TextAsset.
		TextAsset asset = Resources.Load(xmlConfigFile) as TextAsset;
		return asset != null ? asset.text : null;
	}
	
	public static SFXConfiguration.ConfigurationBag LoadAudioConfiguration(SFXActorType sfxActorType, SFXActor sfxActor, string xml)
	{
		SFXConfiguration.ConfigurationBag bag = new SFXConfiguration.ConfigurationBag();
		// Null or empty text gives an empty bag rather than an error.
		if (string.IsNullOrEmpty(xml))
		{
			return bag;
		}
		// The cache is compared by string, so different text replaces the cached document.
		// Malformed XML makes LoadXml throw.
		if (xml != _xml)
		{
			_doc = new XmlDocument();
			_doc.LoadXml(xml);
			_xml = xml;
		}
		foreach (XmlElement actor in _doc.SelectNodes("/AudioConfiguration/Actor"))
		{
			if (actor.GetAttribute("type") != sfxActorType.ToString() || actor.GetAttribute("name") != sfxActor.ToString())
			{
				continue;
			}
			foreach (XmlElement e in actor.SelectNodes("SFX"))
			{
				SFXKey key = Enum(e, "key", SFXKey.UNKNOWN);
				// Without a name attribute, the configuration is named after its key's enum name.
				SFXConfiguration c = new SFXConfiguration(key, Attr(e, "name") ?? key.ToString(), sfxActorType, sfxActor);
				c.SoundEffectObjectClass = Enum(e, "class", c.SoundEffectObjectClass);
				c.LocalDirectory = Attr(e, "localDirectory");
				c.Subdirectories = List(e, "subdirectories");
				c.AnimName = Attr(e, "animName");
				string[] cells = List(e, "syncCells");
				// syncCells is a comma-separated list of integers, so "3,7" gives {3, 7}; an entry
				// that is not an integer throws.
				c.SyncCells = cells != null ? Array.ConvertAll(cells, int.Parse) : null;
				c.Volume = Float(e, "volume", c.Volume);
				c.RandomPitchOffset = Float(e, "randomPitchOffset");
				c.StaticPitchMultiplierMin = Float(e, "staticPitchMin");
				c.StaticPitchMultiplierMax = Float(e, "staticPitchMax");
				// Counts are read as floats and truncated, so "2.9" gives 2; a missing count gives
				// 0.
				c.NumbInstanceRandomizationFolders = (int)Float(e, "instanceFolders");
				c.NumbGraduatedLevels = (int)Float(e, "graduatedLevels");
				c.SFXPlayMode = Enum(e, "playMode", c.SFXPlayMode);
				c.XFadeInSeconds = Float(e, "xFadeIn");
				c.XFadeRandomOffsetSeconds = Float(e, "xFadeRandomOffset");
				c.FadeInSeconds = Float(e, "fadeIn");
				c.FadeOutSeconds = Float(e, "fadeOut");
				// Lazy loading stays on unless the attribute is exactly "false", so a missing
				// attribute or "False" keeps it on.
				c.LazyLoad = Attr(e, "lazyLoad") != "false";
				XmlNodeList rand = e.SelectNodes("RandOccur");
				if (rand.Count > 0)
				{
					c.RandOccurSFXConfigs = new RandOccurSFXConfiguration[rand.Count];
					for (int i = 0; i < rand.Count; i++)
					{
						XmlElement r = (XmlElement)rand[i];
						c.RandOccurSFXConfigs[i] = new RandOccurSFXConfiguration(Attr(r, "subDirectory"), (int)Float(r, "freqInSeconds"), (int)Float(r, "freqInOccurences"), Float(r, "randomFreqOffsetFactor"));
					}
				}
				XmlElement g = e.SelectSingleNode("Graduated") as XmlElement;
				if (g != null)
				{
					// criteria is a comma-separated float list, so "0.5,1,2" gives {0.5, 1, 2}; a
					// missing list gives an empty array.
					c.GraduatedSFXConfig = new GraduatedSoundEffectConfig(Enum(g, "parameterKey", SFXParameterKey.NOT_SET), Array.ConvertAll(List(g, "criteria") ?? new string[0], ParseFloat), Enum(g, "direction", GraduationDirection.ASCENDING));
				}
				XmlElement k = e.SelectSingleNode("Continuous") as XmlElement;
				if (k != null)
				{
					// If the Continuous element has no playMode, it takes the SFX element's play
					// mode read above.
					c.IContinuousCfg = new IContinuousConfig(Enum(k, "activationKey", SFXParameterKey.NOT_SET), (int)Float(k, "activationCriteria"), Enum(k, "deactivationKey", SFXParameterKey.NOT_SET), (int)Float(k, "deactivationCriteria"), Enum(k, "playMode", c.SFXPlayMode));
				}
				bag[key] = c;
			}
		}
		return bag;
	}
	
	static string Attr(XmlElement e, string name)
	{
		return e.HasAttribute(name) ? e.GetAttribute(name) : null;
	}
	
	static string[] List(XmlElement e, string name)
	{
		string s = Attr(e, name);
		return s != null ? s.Split(',') : null;
	}
	
	static float ParseFloat(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
	
	static float Float(XmlElement e, string name, float def = 0f)
	{
		string s = Attr(e, name);
		return s != null ? ParseFloat(s) : def;
	}
	
	static T Enum<T>(XmlElement e, string name, T def)
	{
		string s = Attr(e, name);
		// Enum names are matched case-sensitively, and an unknown name throws.
		return s != null ? (T)System.Enum.Parse(typeof(T), s) : def;
	}
}
