public class GUIBuZhengStateHandler : GUIStateHandler {

	public override string getName()
	{
		return "BuZheng";
	}

	// Shows the character equip buttons for a character card, the supporter ones for a supporter.
	public void updateEquipButtonIcon(ItemCharSupporterInfo info)
	{
		setEquipButtonsVisible("buZhengRadEquip", info._isChar);
		setEquipButtonsVisible("buZhengRadEquipSupporter", info._isSupporter);
	}

	private void setEquipButtonsVisible(string groupName, bool visible)
	{
		foreach(GUIMain.GUIComponent component in GUIMain.Instance.getGUIComponentGroup(groupName)._componentList)
		{
			component._visible = visible;
		}
	}
}
