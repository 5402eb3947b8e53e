/*
 * An empty MonoBehaviour that GUIFontInfo references as a font.
 */
using UnityEngine;

public class GuiTextureFont : MonoBehaviour {
}
