/// <summary>
/// Bit flags, so values combine with |; NONE means no flag is set.
/// </summary>
[System.Flags]
public enum PopupType
{
	NONE = 0,
	MANUAL_CANCEL = 1,
	TOP_TEXT = 2,
	UP_AND_DOWN = 4,
}
