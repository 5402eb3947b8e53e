/// <summary>
/// Base of the replies the game connection hands back.
/// </summary>
public class GameConnectionData
{
}
