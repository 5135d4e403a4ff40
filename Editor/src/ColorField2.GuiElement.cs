/*
 * Draws a labeled color picker through GuiBridge and keeps its value in ColorValue. On the first
 * draw after IsActive is set, it takes the caller's color. After that, it writes back through the
 * ref argument and sets IsChanged only when the picker returns a different color.
 */
using UnityEngine;

/// <summary>
/// A color field control with a label.
/// </summary>
internal class ColorField2 : GuiElement
{

	public Color ColorValue;
	public GUIContent label;

	public ColorField2(string inLabel)
	{
	    if(inLabel != null)
	    {
            label = new GUIContent(inLabel + ":");
	    }
        ShowLabel = true;
	}
	public ColorField2(GUIContent inLabel)
	{
	    label = inLabel;
        if (label != null)
        {
            label.text = label.text + ":";
        }
        ShowLabel = true;
	}
	
	public bool DrawColor(ref Color currentValue)
	{
	    BeginDraw();
        if (IsActive)
        {
            ColorValue = currentValue;
            IsActive = false;
        }
        // A parent with ShowLabel off stops the picker from being drawn, so no change is reported.
        if (parent != null && !parent.ShowLabel)
        {
            return false;
        }
        Color previousValue = ColorValue;
        ColorValue = GuiBridge.DragFieldControls.ShowColorField(label, ColorValue);
        if (previousValue != ColorValue)
        {
            IsChanged = true;
            currentValue = ColorValue;
            return true;
        }
        return false;
	}

	public override void Clear()
	{
		ColorValue = new Color(0f, 0f, 0f, 0f);
		IsChanged = true;
	}
}
