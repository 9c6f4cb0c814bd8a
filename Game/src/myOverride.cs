/// <summary>
/// Five named override states, marked serializable for Unity to store.
/// </summary>
[System.Serializable]
public enum myOverride {
	none,
	hitstun,
	dead,
	cutscene,
	victory
}
