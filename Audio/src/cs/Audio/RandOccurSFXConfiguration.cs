/// <summary>
/// Holds the settings for one random occurrence: the subdirectory its clips come from, a frequency
/// in seconds, a frequency in occurrences and an offset factor. The constructor stores the
/// arguments without any checks.
/// </summary>
public class RandOccurSFXConfiguration
{
	public string SubDirectory;
	public int FreqInSeconds;
	public int FreqInOccurences;
	public float RandomFreqOffsetFactor; //usage: FreqInSeconds +/- FreqInSeconds * RandomFreqOffsetFactor;
	
	public RandOccurSFXConfiguration(string subDirectory,
	                                 int freqInSeconds,
	                                 int freqInOccurences,
	                                 float randomFrequencyOffsetFactor
	                                 )
	{
		this.SubDirectory = subDirectory;
		this.FreqInSeconds = freqInSeconds;
		this.FreqInOccurences = freqInOccurences;
		this.RandomFreqOffsetFactor = randomFrequencyOffsetFactor;
	}
}
