using UnityEngine;
using UnityEditor;

internal class TexturePainter : EditorControl
{
    public Texture2D Texture;
    public Rect DrawArea;

    public TexturePainter()
    {
        // A new painter starts with IsChanged set, so IsElementActive reports it active until that
        // is cleared.
        IsChanged = true;
    }

    /// <summary>
    /// Assigns the texture and its draw area and draws it, unless the parent is inactive or the texture is null.
    /// </summary>
    /// <param name="inImage"></param>
    /// <param name="inDrawArea"></param>
    public void Assign(Texture2D inImage, Rect inDrawArea)
    {
        // Refresh state resets even when the method returns early below.
        ResetRefreshState();

        // A parent counts as active only while its IsChanged is set; with no parent, drawing goes
        // ahead.
        if (parent != null && !IsElementActive(parent))
        {
            return;
        }
        // A null texture leaves the previous Texture and DrawArea in place and draws nothing.
        if (AreSame(inImage, null))
        {
            return;
        }

        DrawArea = inDrawArea;
        Texture = inImage;

        AdjustSizes();
    }


    /// <summary>
    /// Adjusts the size of the draw area to ensure the image is not too big.
    /// </summary>
    void AdjustSizes()
    {
        // The area is clamped to the texture's pixel size so the image is never scaled up; a
        // 300x200 area with a 128x64 texture becomes 128x64.
        if (DrawArea.width > Texture.width)
        {
            DrawArea.width = Texture.width;
        }
        if (DrawArea.height > Texture.height)
        {
            DrawArea.height = Texture.height;
        }

        GUI.DrawTexture(DrawArea, Texture, ScaleMode.ScaleToFit);
    }

    public override void Clear()
    {
        Texture = null;
        SetElementActive(this, true);
    }

    internal static bool IsElementActive(EditorControl control)
    {
        return control.IsChanged;
    }

    internal static bool AreSame(UnityEngine.Object first, UnityEngine.Object second)
    {
        return first == second;
    }

    internal static void SetElementActive(EditorControl control, bool value)
    {
        // Active state here means NeedsRefresh, while IsElementActive reads IsChanged.
        control.NeedsRefresh = value;
    }

}
