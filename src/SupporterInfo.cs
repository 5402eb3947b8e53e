/// <summary>
/// Pairs a supporter id with the name text id that grantedName reads.
/// </summary>
public class SupporterInfo
{
	public int supporterId;
	public int charUniqueNameId;
}
