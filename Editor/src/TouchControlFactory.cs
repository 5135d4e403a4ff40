/*
 * Builds GameObjects for touch input controls in the editor, each with a name made unique among
 * the parent's children and Rewired touch components. The on-screen controls also get a
 * RectTransform, images whose sprites are loaded from project assets by GUID, and stretched child
 * objects. Every method keeps the same order: build the object and its children, attach it to the
 * parent if one is given, register the creation with Undo when select is true, then return the
 * root.
 */
using UnityEngine;
using UnityEditor;
using
    System;
using UnityEngine.Events;
using Rewired.ComponentControls;
using Rewired.ComponentControls.Effects;
using Rewired.Editor.EditorUtils;
using UnityEngine.EventSystems;
using UnityEngine.UI;

internal static class TouchControlFactory {

    #region Components

    /// <summary>
    /// Creates an object that holds only a TiltControl, with no RectTransform or image; the unique
    /// name is computed against the parent's children before the object is parented.
    /// </summary>
    public static GameObject CreateTiltControl(Transform parent = null, bool select = true) {
        GameObject go = new GameObject(GameObjectUtility.GetUniqueNameForSibling(parent, "Tilt Control"));
        go.transform.SetParent(parent, false);

        go.AddComponent<TiltControl>();

        if(parent != null) {
            go.transform.SetParent(parent, false);
        }
        // When select is false the object is still created and returned, but Undo does not track
        // it.
        if(select) {
            Undo.RegisterCreatedObjectUndo(go, "Create " + go.name);
        }

        return go;
    }

    /// <summary>
    /// Builds a 200x200 translucent black panel and adds TouchRegion only after the object has been
    /// parented.
    /// </summary>
    public static GameObject CreateTouchRegion(Transform parent = null, bool select = true) {
        GameObject go = new GameObject(GameObjectUtility.GetUniqueNameForSibling(parent, "Touch Region"));
        RectTransform rt = go.AddComponent<RectTransform>();
        rt.sizeDelta = new Vector2(200f, 200f);
        Image image = go.AddComponent<Image>();
        image.sprite = Rewired.Editor.EditorUtils.AssetTools.LoadAssetFromGUID<Sprite>("acd8278e920cf5e46bbef8a57bd04ae5");
        // Sliced draws the sprite as a nine-slice, so the rect can be resized without stretching
        // the sprite's borders.
        image.type = Image.Type.Sliced;
        image.color = new Color(0f, 0f, 0f, 0.25f);
        // Sets the image's non-public raycast-target field through reflection so the image
        // receives pointer hits; the bool result is ignored, so if the field is not found the
        // image keeps its default.
        FieldValueSetter.SetFieldValue("m_RaycastTarget", image.GetType(), image, true);

        // Passing false keeps the local position, rotation and scale instead of the world ones, so
        // the object keeps its local layout under the new parent.
        if(parent != null) {
            go.transform.SetParent(parent, false);
        }

        go.AddComponent<TouchRegion>();

        if(select) {
            Undo.RegisterCreatedObjectUndo(go, "Create " + go.name);
        }

        return go;
    }

    /// <summary>
    /// Same construction as CreateTouchRegion, with a TouchPad component in place of TouchRegion.
    /// </summary>
    public static GameObject CreateTouchPad(Transform parent = null, bool select = true) {
        GameObject go = new GameObject(GameObjectUtility.GetUniqueNameForSibling(parent, "Touch Pad"));
        RectTransform rt = go.AddComponent<RectTransform>();
        rt.sizeDelta = new Vector2(200f, 200f);
        Image image = go.AddComponent<Image>();
        image.sprite = Rewired.Editor.EditorUtils.AssetTools.LoadAssetFromGUID<Sprite>("acd8278e920cf5e46bbef8a57bd04ae5");
        image.type = Image.Type.Sliced;
        image.color = new Color(0f, 0f, 0f, 0.25f);
        FieldValueSetter.SetFieldValue("m_RaycastTarget", image.GetType(), image, true);

        if(parent != null) {
            go.transform.SetParent(parent, false);
        }

        go.AddComponent<TouchPad>();

        if(select) {
            Undo.RegisterCreatedObjectUndo(go, "Create " + go.name);
        }

        return go;
    }

    /// <summary>
    /// Builds a 150x150 root holding the TouchJoystick, a Base image that fills the root and a
    /// 60x60 Stick image.
    /// </summary>
    public static GameObject CreateTouchJoystick(Transform parent = null, bool select = true) {
        GameObject go = new GameObject(GameObjectUtility.GetUniqueNameForSibling(parent, "Touch Joystick"));
        RectTransform rt = go.AddComponent<RectTransform>();
        rt.sizeDelta = new Vector2(150f, 150f);

        var tj = go.AddComponent<TouchJoystick>();

        var baseGo = new GameObject(GameObjectUtility.GetUniqueNameForSibling(go.transform, "Base"));
        var baseRt = baseGo.AddComponent<RectTransform>();
        var baseImg = baseGo.AddComponent<Image>();
        baseImg.sprite = Rewired.Editor.EditorUtils.AssetTools.LoadAssetFromGUID<Sprite>("b8d1d095a37b3f944bc7f2898821a393");
        baseImg.type = Image.Type.Simple;
        baseImg.color = new Color(1f, 1f, 1f, 0.19607843f);
        FieldValueSetter.SetFieldValue("m_RaycastTarget", baseImg.GetType(), baseImg, true);
        var baseAnim = baseGo.AddComponent<TouchInteractableTransitioner>();
        {
            // The base transitioner drives the base image and takes its fade timing from the
            // joystick's transition events.
            baseAnim.syncFadeDurationWithTransitionEvent = true;
            baseAnim.targetGraphic = baseImg;
        }
        Rewired.Editor.EditorUtils.UnityTools.SetParentAndAlign(baseGo, go);
        // Anchors from 0 to 1 with a zero sizeDelta make Base exactly fill the root, 150x150.
        baseRt.anchorMin = Vector2.zero;
        baseRt.anchorMax = new Vector2(1f, 1f);
        baseRt.sizeDelta = Vector2.zero;

        var stickGo = new GameObject(GameObjectUtility.GetUniqueNameForSibling(go.transform, "Stick"));
        var stickRt = stickGo.AddComponent<RectTransform>();
        stickRt.sizeDelta = new Vector2(60f, 60f);
        var stickImg = stickGo.AddComponent<Image>();
        stickImg.sprite = Rewired.Editor.EditorUtils.AssetTools.LoadAssetFromGUID<Sprite>("55395ad1816d94641a7482fe0fbf71ab");
        stickImg.type = Image.Type.Simple;
        FieldValueSetter.SetFieldValue("m_RaycastTarget", stickImg.GetType(), stickImg, true);
        // Stick keeps the default centre anchors, so it stays a 60x60 square in the middle of the
        // root.
        Rewired.Editor.EditorUtils.UnityTools.SetParentAndAlign(stickGo, go);

        tj.transitionType = TouchInteractable.TransitionTypeFlags.ColorTint;
        // Reads the joystick's current tint set, replaces only its normal colour, and writes the
        // set back.
        var newBaseColors = tj.transitionColorTint;
        newBaseColors.normalColor = new Color(1f, 1f, 1f, 0.39215687f);
        tj.transitionColorTint = newBaseColors;

        // The colour tint is applied to the stick image rather than the base.
        tj.targetGraphic = stickGo.GetComponent<Image>();
        tj.stickTransform = stickGo.transform as RectTransform;

        if(parent != null) {
            go.transform.SetParent(parent, false);
        }
        if(select) {
            Undo.RegisterCreatedObjectUndo(go, "Create " + go.name);
        }

        return go;
    }

    /// <summary>
    /// Builds a 75x75 root with TouchButton and three children added in the order Fill, Outline,
    /// Text; later siblings draw over earlier ones, so the text is on top.
    /// </summary>
    public static GameObject CreateTouchButton(Transform parent = null, bool select = true) {
        GameObject go = new GameObject(GameObjectUtility.GetUniqueNameForSibling(parent, "Touch Button"));
        RectTransform rt = go.AddComponent<RectTransform>();
        rt.sizeDelta = new Vector2(75f, 75f);

        var tb = go.AddComponent<TouchButton>();
        tb.transitionType = TouchInteractable.TransitionTypeFlags.ColorTint;
        // Tint alpha rises from normal to highlighted to pressed, and the disabled colour is a
        // translucent grey.
        var newOutlineColors = tb.transitionColorTint;
        newOutlineColors.normalColor = new Color(1f, 1f, 1f, 0.23529412f);
        newOutlineColors.highlightedColor = new Color(1f, 1f, 1f, 0.5647059f);
        newOutlineColors.pressedColor = new Color(1f, 1f, 1f, 0.8901961f);
        newOutlineColors.disabledColor = new Color(0.78039217f, 0.78039217f, 0.78039217f, 0.3137255f);
        tb.transitionColorTint = newOutlineColors;

        GameObject fillGO = new GameObject(GameObjectUtility.GetUniqueNameForSibling(go.transform, "Fill"));
        RectTransform fillRT = fillGO.AddComponent<RectTransform>();
        Image fillImg = fillGO.AddComponent<Image>();
        fillImg.sprite = Rewired.Editor.EditorUtils.AssetTools.LoadAssetFromGUID<Sprite>("b1af90ce03a007349aa9428d646a0939");
        fillImg.type = Image.Type.Simple;
        fillImg.color = new Color(1f, 1f, 1f, 0.7176471f);
        FieldValueSetter.SetFieldValue("m_RaycastTarget", fillImg.GetType(), fillImg, true);
        var fillAnim = fillGO.AddComponent<TouchInteractableTransitioner>();
        {
            fillAnim.transitionType = TouchInteractable.TransitionTypeFlags.ColorTint;
            fillAnim.syncColorTintWithTransitionEvent = true;
            fillAnim.targetGraphic = fillImg;
            // This copies the button's tint set, so it must run after that set has been written
            // back above; the fill then tints in step with the outline.
            fillAnim.transitionColorTint = tb.transitionColorTint;
        }
        Rewired.Editor.EditorUtils.UnityTools.SetParentAndAlign(fillGO, go);
        fillRT.anchorMin = Vector2.zero;
        fillRT.anchorMax = new Vector2(1f, 1f);
        fillRT.sizeDelta = Vector2.zero;

        var outlineGO = new GameObject(GameObjectUtility.GetUniqueNameForSibling(go.transform, "Outline"));
        var outlineRT = outlineGO.AddComponent<RectTransform>();
        // This 60x60 size is replaced below, where the 0 to 1 anchors and zero sizeDelta make the
        // outline fill the 75x75 root.
        outlineRT.sizeDelta = new Vector2(60f, 60f);
        var outlineImg = outlineGO.AddComponent<Image>();
        outlineImg.sprite = Rewired.Editor.EditorUtils.AssetTools.LoadAssetFromGUID<Sprite>("b8d1d095a37b3f944bc7f2898821a393");
        outlineImg.type = Image.Type.Simple;
        outlineImg.color = new Color(1f, 1f, 1f, 0.7764706f);
        FieldValueSetter.SetFieldValue("m_RaycastTarget", outlineImg.GetType(), outlineImg, true);
        Rewired.Editor.EditorUtils.UnityTools.SetParentAndAlign(outlineGO, go);
        outlineRT.anchorMin = Vector2.zero;
        outlineRT.anchorMax = new Vector2(1f, 1f);
        outlineRT.sizeDelta = Vector2.zero;

        GameObject textGO = new GameObject(GameObjectUtility.GetUniqueNameForSibling(go.transform, "Text"));
        RectTransform textRT = textGO.AddComponent<RectTransform>();
        Text text = textGO.AddComponent<Text>();
        text.color = Color.white;
        text.fontSize = 16;
        text.alignment = TextAnchor.MiddleCenter;
        text.text = "Text";
        // The text gets a transitioner that follows the button's fade timing, but no
        // raycast-target change.
        var textAnim = textGO.AddComponent<TouchInteractableTransitioner>();
        {
            textAnim.syncFadeDurationWithTransitionEvent = true;
            textAnim.targetGraphic = text;
        }
        Rewired.Editor.EditorUtils.UnityTools.SetParentAndAlign(textGO, go);
        textRT.anchorMin = Vector2.zero;
        textRT.anchorMax = new Vector2(1f, 1f);
        textRT.sizeDelta = Vector2.zero;

        // The button tints the outline image directly, while the fill follows through its own
        // transitioner.
        tb.targetGraphic = outlineGO.GetComponent<Image>();

        // Parenting happens after all children are attached, so the whole hierarchy moves under
        // the parent together.
        if(parent != null) {
            go.transform.SetParent(parent, false);
        }
        if(select) {
            Undo.RegisterCreatedObjectUndo(go, "Create " + go.name);
        }

        return go;
    }

    #endregion Components

}
