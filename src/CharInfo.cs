/// <summary>
/// Pairs a char id with the name text id that TextResLang lookups use.
/// </summary>
public class CharInfo
{
	public int charId;
	public int charUniqueNameId;
}
