/// <summary>
/// One popup waiting in GUIPopupStateHandler: its text, its two buttons and who answers them.
/// </summary>
public class PopupInfo
{
	public PopupHandler _handler;
	public string _popupId;
	public string _text;
	public PopupType _popupType;
	public PopupButtonType _button1;
	public PopupButtonType _button2;
	public float _time;

	public static PopupInfo Create(PopupHandler handler, string popupId, string text, PopupType popupType,
		PopupButtonType button1 = PopupButtonType.OK, PopupButtonType button2 = PopupButtonType.NONE, float time = 0f)
	{
		PopupInfo popupInfo = new PopupInfo();
		popupInfo._handler = handler;
		popupInfo._popupId = popupId;
		popupInfo._text = text;
		popupInfo._popupType = popupType;
		popupInfo._button1 = button1;
		popupInfo._button2 = button2;
		popupInfo._time = time;
		return popupInfo;
	}
}
