/// <summary>
/// A state handler whose only override reports the state name "AddAlly".
/// </summary>
public class GUIAddAllyStateHandler : GUIStateHandler {

	public override string getName()
	{
		return "AddAlly";
	}
}
