/// <summary>
/// An interface with no members, usable as a shared type for parameters.
/// </summary>
public interface ISoundEffectParameter
{
}
