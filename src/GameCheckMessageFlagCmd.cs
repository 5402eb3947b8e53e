/// <summary>
/// Asks the game server whether messages wait for the player.
/// </summary>
public class GameCheckMessageFlagCmd
{
}
