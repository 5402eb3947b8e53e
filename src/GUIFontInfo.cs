/// <summary>
/// A serializable pair of a font name and its GuiTextureFont component.
/// </summary>
[System.Serializable]
public class GUIFontInfo {
	public string _fontName;
	public GuiTextureFont _font;
}
