/// <summary>
/// Holds the settings for a graduated sound effect: the parameter key, the array of graduation
/// criteria and the direction. They are stored exactly as given, with no checks, so a null or empty
/// criteria array passes through unchanged.
/// </summary>
public class GraduatedSoundEffectConfig
{
	public GraduationDirection GraduationDirection;
	public float[] GraduationCriteria;
	public SFXParameterKey GraduatedParameterKey;
	public GraduatedSoundEffectConfig(SFXParameterKey graduatedParameterKey,
	                                  float[] graduationCriteria,
	                                  GraduationDirection graduationDirection)
	{
		this.GraduatedParameterKey = graduatedParameterKey;
		this.GraduationCriteria = graduationCriteria;
		this.GraduationDirection = graduationDirection;
	}
}
