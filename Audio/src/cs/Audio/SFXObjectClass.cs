/// <summary>
/// Names the kinds of sound-effect object a configuration can select.
/// </summary>
public enum SFXObjectClass
{
	SoundEffect,
	ContinuousSoundEffect,
	ContinuousRandomOccurencesSoundEffect,
	AlternatingSoundEffect,
	GraduatedSoundEffect,
	ContinuousGraduatedSoundEffect,
	DialogSoundEffect,
	Customized,
	Alteration
}
