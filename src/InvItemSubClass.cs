/// <summary>
/// An enum with a single value, NONE, which is also its default.
/// </summary>
public enum InvItemSubClass
{
	NONE,
}
