/// <summary>
/// Button kinds for popups; NONE is the default zero value.
/// </summary>
public enum PopupButtonType
{
	NONE,
	OK,
	CANCEL,
	BE_VIP,
	BE_NORMAL_MAN,
}
