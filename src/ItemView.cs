/*
 * Draws one item as a framed box, inset 3 pixels on each side, with the image in a square as wide
 * as the inner area and the text centred beneath it, during Unity's GUI pass.
 */
using UnityEngine;

[System.Serializable]
public class ItemView
{
    public string text;
    public Texture image;

	public ItemView ()
    {

	}

    public void OnGUI(Rect rect)
    {
        GUI.Box(rect, string.Empty);

        Rect viewRect = new Rect(rect.x + 3f, rect.y + 3f, rect.width - 6f, rect.height - 6f);

        GUILayout.BeginArea(viewRect);

        GUILayout.Box(image, GUILayout.Width(viewRect.width), GUILayout.Height(viewRect.width));
        GUIStyle style = new GUIStyle(GUI.skin.label);
        style.alignment = TextAnchor.MiddleCenter;
        GUILayout.Label(text, style);

        GUILayout.EndArea();
    }
}
