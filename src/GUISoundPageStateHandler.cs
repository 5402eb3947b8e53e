/*
 * Runs the sound choice page. On entry it turns off both sound effects and background music. Its
 * two buttons either turn both on or leave both off, store that choice in PlayerPrefs, and hand
 * control to the start page handler through GUIStartPageEventHandler. Its dummy-draw hook paints
 * the page's one text label.
 */
using UnityEngine;

public class GUISoundPageStateHandler : GUIStateHandler {

	private GUIMain.GUIComponentGroup _soundPageGroup;
	private GUIMain.GUIComponent _cmLogo;

	public override string getName()
	{
		return "SoundPage";
	}

	public override void init()
	{
		_soundPageGroup = GUIMain.Instance.getGUIComponentGroup("soundPage");
		
		_cmLogo = GUIMain.Instance.getGUIComponent(_soundPageGroup, "cmLogo");

		// Visibility is only switched on here, for that one server; for any other server the logo
		// keeps whatever visibility it already had.
		if(GameConfig.GameServerID == GameConfig.ServerID.SERVER_CM)
		{
			_cmLogo._visible = true;
		}
	}
	
	public override void enterState(EnterStateParam param)
	{
		// Both flags stay off until one of the two buttons picks a value.
		GameConfig.EnableSoundEffect = false;
		GameConfig.EnableBackgroundMusic = false; 
	}
	
	public override bool onButtonPressed(GUIMain.GUIComponentGroup componentGroup, int listItemIndex, GUIMain.GUIComponent component)
	{
		string groupName = componentGroup._groupName;
		string name = component._name;
		if(groupName == "soundPage")
		{
			if(name == "btnOpen")
			{
				GameConfig.EnableBackgroundMusic = true;
				GameConfig.EnableSoundEffect = true;
				
				PlayerPrefs.SetInt("BGMusic", GameConfig.EnableBackgroundMusic ? 1 : 0);
				PlayerPrefs.SetInt("SoundEffect", GameConfig.EnableSoundEffect ? 1 : 0);
				PlayerPrefs.Save();

				// The start page handler is reused if one is already on this object, or added and
				// initialised otherwise. Only this branch calls playMusic; the close branch does
				// not.
				GUIStateHandler startPageHandler = attachComponentTo<GUIStartPageStateHandler>(gameObject);
				GUIStartPageEventHandler.Instance.playMusic( true );
				GUIStartPageEventHandler.Instance.updateState(startPageHandler);
				return true;
			}
			else if (name == "btnClose")
			{
				GameConfig.EnableBackgroundMusic = false;
				GameConfig.EnableSoundEffect = false;
				
				PlayerPrefs.SetInt("BGMusic", GameConfig.EnableBackgroundMusic ? 1 : 0);
				PlayerPrefs.SetInt("SoundEffect", GameConfig.EnableSoundEffect ? 1 : 0);
				PlayerPrefs.Save();
                
				GUIStateHandler startPageHandler = attachComponentTo<GUIStartPageStateHandler>(gameObject);
				GUIStartPageEventHandler.Instance.updateState(startPageHandler);
				return true;
			}
		}
		
		return false;
	}


	public override bool onDummyDrawComponent(GUIMain.GUIComponentGroup componentGroup, int listItemIndex, GUIMain.GUIComponent component)
	{
		string groupName = componentGroup._groupName;
		string name = component._name;
		Rect rect = component._rect;
		if(groupName == "soundPage")
		{
			if(name == "textOpenSound")
			{
				Color oldColor = GUIMain._middleCenterLabel.normal.textColor;
				
				GUIMain._middleCenterLabel.normal.textColor = Color.white;
				GUI.Label(rect, TextResLang.get(GameConfig.TextResGroupEnum.Extra, 69), GUIMain._middleCenterLabel);
				
				// _middleCenterLabel is a static style shared through GUIMain, so its colour is
				// put back after drawing white text.
				GUIMain._middleCenterLabel.normal.textColor = oldColor;
			}
			// Returning true for every component in this group claims its dummy ones; GUIMain asks
			// only about those and draws the others itself.
			return true;
		}
		
		return false;
	}
}
