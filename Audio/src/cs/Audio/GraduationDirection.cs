/// <summary>
/// The order of a graduated effect's criteria; the config loader defaults to ASCENDING.
/// </summary>
public enum GraduationDirection
{
	DESCENDING,
	ASCENDING
}
