/// <summary>
/// One screen or popup of the layout: its groups, drawn in order.
/// </summary>
public class GUIComponentGroupData
{
	public string _name;
	public GUIMain.GUIComponentGroup[] _componentGroupdList;
}
