/// <summary>
/// The kinds of things that score; achievements count hits by kind.
/// </summary>
public enum ScoringObjectType
{
	Ring,
	Boat,
	Whale,
	People
}
