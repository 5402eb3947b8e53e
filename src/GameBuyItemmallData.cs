/// <summary>
/// The reply to a purchase: the entry bought and what it created ("0" for none).
/// </summary>
public class GameBuyItemmallData : GameConnectionData
{
	public class Data
	{
		public string _id;
		public string _newItemUID = "0";
		public string _newCharUID = "0";
		public string _newSupporterUID = "0";
		public int _newQty = 1;
	}

	public Data _data = new Data();
}
