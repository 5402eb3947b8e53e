/*
 * Holds the parsed item mall rows as Data objects in _dataList, in file order, as
 * ResourceLoader.loadItemmall adds them.
 */
using System.Collections.Generic;

/// <summary>
/// The item mall's entries, as read from Itemmall.txt.
/// </summary>
public class GameItemmallData : GameConnectionData
{
	/// <summary>
	/// The fields follow the file's columns 0 to 14. A zero _eggPoolGroupId means the entry draws
	/// no egg.
	/// </summary>
	public class Data
	{
		public string _id;
		public string _type;
		public string _name;
		public string _productIdentifier;
		public int _costGoldcoin;
		public int _promoteCostGoldcoin;
		public float _costPay;
		public int _addGoldcoin;
		public int _addCash;
		public int _addBattleEnergy;
		public int _addVersusEnergy;
		public int _addInvSize;
		public int _enableDoubleGain;
		public int _eggPoolGroupId;
		public int _boxGroupId;
	}

	public List<Data> _dataList = new List<Data>();
}
