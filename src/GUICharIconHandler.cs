using UnityEngine;

// Draws a card as labels: the name on the front, the level (or an item's quantity) on the back.
public class GUICharIconHandler : GUIStateHandler {

	public void drawItemCard(Rect rect, InvItemData itemData, bool front)
	{
		drawCard(rect, front, GameConfig.TextResGroupEnum.Item, itemData.itemInfo.itemNameId, "x" + itemData.qty);
	}

	public void drawCharCard(Rect rect, CharAttrib charAttrib, bool front, bool x)
	{
		drawCard(rect, front, GameConfig.TextResGroupEnum.Char, charAttrib.charInfo.charUniqueNameId, "Lv" + charAttrib.level);
	}

	public void drawSupporterCharCard(Rect rect, SupporterAttrib supporterAttrib, bool front)
	{
		drawCard(rect, front, GameConfig.TextResGroupEnum.Char, supporterAttrib.supporterInfo.charUniqueNameId, "Lv" + supporterAttrib.level);
	}

	private void drawCard(Rect rect, bool front, GameConfig.TextResGroupEnum nameGroup, int nameId, string backText)
	{
		GUI.Label(rect, front ? TextResLang.get(nameGroup, nameId) : backText);
	}
}
