public interface ISoundEffectParameter
{
}
