/// <summary>
/// Asks to buy one item mall entry, at the promote price when _promotePrice is 1.
/// </summary>
public class GameBuyItemmallCmd
{
	public string _itemmallId;
	public int _promotePrice;
}
