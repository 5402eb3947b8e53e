/// <summary>
/// Answers the buttons of the popups it created; true means the press was handled.
/// </summary>
public interface PopupHandler
{
	bool onPopupButtonPressed(string popupId, PopupButtonType popupButton);
}
