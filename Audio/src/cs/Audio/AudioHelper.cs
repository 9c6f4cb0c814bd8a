/*
 * Filters audio log messages by level and routes them to Unity's log. NO_LOG and anything below
 * Threshold are dropped. ERROR goes to the error log, WARN and ALERT to warnings, and all other
 * levels to the plain log.
 */
using UnityEngine;

public static class AudioHelper
{
	public enum AUDIO_LOG_LEVEL
	{
		NO_LOG,
		VERBOSE,
		LOOP,
		SFX_ACTIVATE_PLAY,
		SFX_CREATE,
		DEBUG,
		INFO,
		WARN,
		ERROR,
		ALERT
	}

	// messages below this level are not printed; NO_LOG never is
	public static AUDIO_LOG_LEVEL Threshold = AUDIO_LOG_LEVEL.INFO;

	public static void logMsg(string msg, AUDIO_LOG_LEVEL level)
	{
		if (level == AUDIO_LOG_LEVEL.NO_LOG || level < Threshold)
		{
			return;
		}
		if (level == AUDIO_LOG_LEVEL.ERROR)
		{
			Debug.LogError(msg);
		}
		else if (level == AUDIO_LOG_LEVEL.WARN || level == AUDIO_LOG_LEVEL.ALERT)
		{
			Debug.LogWarning(msg);
		}
		else
		{
			Debug.Log(msg);
		}
	}
}
