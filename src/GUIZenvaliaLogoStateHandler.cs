/*
 * Draws the logo screen's progress bar when GUIMain hands it the "logo" group's "progress"
 * component, using the step and total last set.
 */
using UnityEngine;

// The logo screen; its "progress" component is a bar of step/of while the loading flag is on.
public class GUIZenvaliaLogoStateHandler : GUIStateHandler {

	private bool _loadingProgressFlag;
	private int _step;
	private int _of;

	public override string getName()
	{
		return "ZenvaliaLogo";
	}

	public void setLoadingProgressFlag(bool flag)
	{
		_loadingProgressFlag = flag;
	}

	public void setLoadingProgress(int step, int of)
	{
		_step = step;
		_of = of;
	}

	public override bool onDummyDrawComponent(GUIMain.GUIComponentGroup componentGroup, int listItemIndex, GUIMain.GUIComponent component)
	{
		if(componentGroup._groupName != "logo" || component._name != "progress")
		{
			return false;
		}

		if(_loadingProgressFlag)
		{
			Rect rect = component._rect;
			// The width scales by step over total; for example, a width of 200 at step 3 of 4
			// gives 600 / 4 = 150.
			GUI.DrawTexture(new Rect(rect.x, rect.y, rect.width * _step / _of, rect.height), component._texture2DList[0]);
			GUI.Label(rect, _step + "/" + _of);
		}
		// Claiming the component even while the flag is off keeps GUIMain from drawing its
		// texture.
		return true;
	}
}
