using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dialog line that plays only when every restriction passes against its recorded history of
/// occurrences.
/// </summary>
public class DialogSoundEffect : SoundEffect
{
	#region inner classes and enums
	public class DialogRestriction
	{
		/// <summary>
		/// Sorted by time limit, so Values come out in ascending order of level.
		/// </summary>
		public class ElapsedTimeRestrictions : SortedDictionary<float, ElapsedTimeRestriction>{}
		public struct ElapsedTimeRestriction
		{ 
			private int _elapsedTimeLevel;
			private int _reoccurPercent;
			public ElapsedTimeRestriction(int timeLimitInSeconds, int reoccurPercent)
			{
				_elapsedTimeLevel = timeLimitInSeconds;
				_reoccurPercent = reoccurPercent;
			}
			
			public int ElapsedTimeLevel
			{
				get {
					return _elapsedTimeLevel;
				}
			}
			
			public int ReoccurPercent
			{
				get {
					return _reoccurPercent;
				}
			}
		}
		
		private int _appliesToOccurenceNumber;
		private	int _restrictionLengthInSeconds;
		private	ElapsedTimeRestrictions _etRestrictions = new ElapsedTimeRestrictions();
		
		public DialogRestriction(int appliesToOccurenceNumber,
		                         int restrictionLengthInSeconds,
		                         ElapsedTimeRestrictions etRestrictions)
		{
			_appliesToOccurenceNumber = appliesToOccurenceNumber;
			_restrictionLengthInSeconds = restrictionLengthInSeconds;
			_etRestrictions = etRestrictions;
		}
		
		public void AddElapsedTimeRestriction(int timeLimitInSeconds, int reoccurPercent)
		{
			ElapsedTimeRestriction etr = new ElapsedTimeRestriction(timeLimitInSeconds, reoccurPercent);
			// Add throws on a time limit that is already present.
			_etRestrictions.Add((float)timeLimitInSeconds, etr);
		}
		
		/// <summary>
		/// The stack is this effect's own history, passed by reference. Clearing it here affects
		/// every later restriction check.
		/// </summary>
		public bool PassedRestrictions(ref Occurrences occurrences)
		{
			bool passed = true;
			
			//Everything passes if occurements is empty:
			if (occurrences.Count > 0)
			{
				Occurrence mostRecent = occurrences.Peek();
				// Whole seconds, rounded down: 4.9 s counts as 4.
				int elapsedTimeSinceMostRecent = (int)Math.Floor((DateTime.Now - mostRecent.TimeOfOccurence).TotalSeconds);
				
				//any items in occurrences after a restriction length has expired can be cleared - nothing there matters anymore:
				if (elapsedTimeSinceMostRecent >= this._restrictionLengthInSeconds)
				{
					// After this, any later restriction in the list sees an empty history and
					// passes.
					occurrences.Clear();
				}
				else
				{
					//loop through the occurrences. For each, there is an occurence number. 
					//if the 'time' lapsed between occurence and 'now' is greater than the _restrictionLength
					//then we do not need that time (because it expired) - so break
					//if still in range, then record whether its a SAID or an occurence. record the number of occurences
					bool saidInRestrictedRange = false;
					int timesOccursInRestrictionPeriod = 0;
					// A Stack enumerates newest first.
					foreach(Occurrence occurrence in occurrences)
					{
						TimeSpan ts = DateTime.Now - occurrence.TimeOfOccurence;
						int elapsedTimeSinceOccurence = (int)Math.Floor(ts.TotalSeconds);
						//the history here is still relevant with the restrictions:
						if (elapsedTimeSinceOccurence <= this._restrictionLengthInSeconds)
						{
							if (occurrence.OccurType == OccurrenceType.SAID)
							{
								// Any SAID inside the window fails outright, whatever the counts.
								saidInRestrictedRange = true;
								break;
							}
							else
							{
								timesOccursInRestrictionPeriod++;
							}
						}
					}
					
					//need to check if we determined in loop that SAYing is allowed (ignoring any other restrictions):
					if (timesOccursInRestrictionPeriod > _appliesToOccurenceNumber || saidInRestrictedRange == true)
					{//Did not pass restrictions:
						passed = false;
					}
					else if (occurrences.Count > 0 && elapsedTimeSinceMostRecent < this._restrictionLengthInSeconds)
					{
						//need to check if it passed any restrictions on the elapsedTimeSinceLastOccurence:
						//have to iterate throught the list of restrictions until we see which one is closest, since we
						//could conceivably have a list that isn't in order:
						foreach(ElapsedTimeRestriction et in this._etRestrictions.Values)
						{
							// Ascending order means the smallest level not below the elapsed time
							// applies. With levels 10 and 30 and 12 s elapsed, level 30 is used.
							// Past every level, no roll is made and the check passes.
							if (et.ElapsedTimeLevel >= elapsedTimeSinceMostRecent)
							{
								// Rolls 1..100. ReoccurPercent 25 passes about one time in four;
								// 100 always passes and 0 never does.
								int chanceRoll = UnityEngine.Random.Range(1, 101);
								//ignore the passed result if it is true. otherwise, pass the result of the chance roll:
								if (chanceRoll > et.ReoccurPercent)
								{//Did not pass restrictions:
									passed = false;
								}
								break;
							}
						}
					}
				}
			}
			return passed;
		}
	}
	
	public class DialogRestrictions : List<DialogRestriction>{}
	public enum OccurrenceType : short
	{
		HEARD,
		SAID
	}

	/// <summary>
	/// Newest occurrence on top; Peek relies on pushes happening in time order.
	/// </summary>
	public class Occurrences : Stack<Occurrence>{}
	public struct Occurrence{
		
		private DateTime _timeOfOccurence;
		private OccurrenceType _occurenceType;
		private float _distanceFromOccurence;
		private string _audioFileName;
		public Occurrence(DateTime timeOfOccurence, OccurrenceType occurenceType, float distance, string audioFileName)
		{
			_timeOfOccurence = timeOfOccurence;
			_occurenceType = occurenceType;
			_distanceFromOccurence = distance;
			_audioFileName = audioFileName;
		}
		
		public DateTime TimeOfOccurence
		{
			get {
				return _timeOfOccurence;
			}
		}
		
		public OccurrenceType OccurType{
			get {
				return _occurenceType;
			}
		}
		
		public float DistancefromOccurence
		{
			get {
				return _distanceFromOccurence;
			}
		}
		
		public string AudioFileName
		{
			get {
				return _audioFileName;
			}
		}
	}
	#endregion
	
	#region fields
	Occurrences _occurrences = new Occurrences();
	DialogRestrictions _restrictions = new DialogRestrictions();
	#endregion
	
	public DialogSoundEffect(SFXKey sfxKey, string audioClipPath, string audioClipSubDir)
		:base(sfxKey,
		      audioClipPath,
		      audioClipSubDir)
	{
	}
	
	public DialogSoundEffect(SFXKey sfxKey, string audioClipPath, string audioClipSubDir, DialogRestrictions restrictions)
		:base(sfxKey,
		      audioClipPath,
		      audioClipSubDir)
	{
		_restrictions = restrictions;
	}
	
	/// <summary>
	/// Refreshes before checking. A failed restriction returns null without asking the base for a
	/// clip.
	/// </summary>
	public override UnityEngine.AudioClip GetAudioClip(AudioProvider audioProvider)
	{
		if (NeedsRefresh)
		{
			RefreshAudioClips(audioProvider);
		}
		AudioClip ac = null;
		if (PassesRestrictions() == true)
		{
			ac = base.GetAudioClip(audioProvider);
		}
		return ac;
	}
	
	/// <summary>
	/// Times are compared with DateTime.Now, so pass local times in the order they happen.
	/// </summary>
	public void AddOccurence(DateTime timeOfOccurrence, OccurrenceType occurrenceType, float distance, string fileName)
	{
		Occurrence o = new Occurrence(timeOfOccurrence, occurrenceType, distance, fileName);
		_occurrences.Push(o);
	}
	
	public void AddRestriction(int appliesToOccurrenceNumber, int restrictionLengthInSeconds, DialogRestriction.ElapsedTimeRestrictions etRestrictions)
	{
		DialogRestriction dr = new DialogRestriction(appliesToOccurrenceNumber, restrictionLengthInSeconds, etRestrictions);
		_restrictions.Add(dr);
	}
	
	/// <summary>
	/// An empty list passes. Stops at the first failure, so later restrictions neither roll nor
	/// clear the history.
	/// </summary>
	private bool PassesRestrictions()
	{
		bool passed = true;
		
		//Going to run the check on each rule:
		foreach(DialogRestriction cr in _restrictions)
		{
			//Once we've found one restriction that kicks us out, then theres no point in continuing
			//through the rest of the restrictions:
			if (cr.PassedRestrictions(ref this._occurrences) == false)
			{
				passed = false;
				break;
			}
		}
		return passed;
	}
	
	protected override void SetNumbReqdAudioSources()
	{
		this.NumbReqdAudioSources = 1;
	}
}
