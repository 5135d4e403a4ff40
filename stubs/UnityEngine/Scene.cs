// Stand-in for the Unity engine API: scene pieces around the UI: layers, cameras, sprites, text anchors and rect-transform math.
namespace UnityEngine {

    /// <summary>Layers by name: Unity's built-in layers (the stand-in has no project-defined layers).</summary>
    public struct LayerMask {
        private static readonly string[] builtInLayers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        /// <summary>The index of the named layer, or -1 when no layer has that name.</summary>
        public static int NameToLayer(string layerName) {
            if(layerName == null) return -1;
            for(int i = 0; i < builtInLayers.Length; i++) if(builtInLayers[i] == layerName) return i;
            return -1;
        }
    }

    /// <summary>A camera; its pixel size is that of the view it renders (set by whoever owns the view).</summary>
    public sealed class Camera : Behaviour {
        internal int pixelWidthValue;
        internal int pixelHeightValue;

        public int pixelWidth { get { return pixelWidthValue; } }

        public int pixelHeight { get { return pixelHeightValue; } }
    }

    public sealed class Sprite : Object {}

    public enum TextAnchor {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public static class RectTransformUtility {

        /// <summary>The screen point in the rect's local space (relative to its pivot). The stand-in has no world
        /// space, rotation or scale: the topmost RectTransform of the hierarchy lies on the screen with its lower left
        /// corner at (0, 0), and every rect below it is placed from its stored anchors, anchored position, size and
        /// pivot. The camera is not used (an overlay canvas). False when rect is null.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
            localPoint = Vector2.zero;
            if(rect == null) return false;
            Vector2 min, size;
            ScreenRect(rect, out min, out size);
            localPoint = new Vector2(screenPoint.x - (min.x + size.x * rect.pivot.x), screenPoint.y - (min.y + size.y * rect.pivot.y));
            return true;
        }

        /// <summary>The rect's lower left corner on the screen and its size.</summary>
        private static void ScreenRect(RectTransform rect, out Vector2 min, out Vector2 size) {
            var parentGo = rect.gameObject.parent;
            var parent = ReferenceEquals(parentGo, null) ? null : parentGo.transform as RectTransform;
            if(parent == null) {
                size = rect.sizeDelta;
                min = Vector2.zero;
                return;
            }
            Vector2 parentMin, parentSize;
            ScreenRect(parent, out parentMin, out parentSize);
            var anchorMin = new Vector2(parentMin.x + parentSize.x * rect.anchorMin.x, parentMin.y + parentSize.y * rect.anchorMin.y);
            var anchorMax = new Vector2(parentMin.x + parentSize.x * rect.anchorMax.x, parentMin.y + parentSize.y * rect.anchorMax.y);
            size = anchorMax - anchorMin + rect.sizeDelta;
            // The anchored position places the pivot relative to the anchors' reference point (between them, by the pivot).
            var pivotPos = new Vector2(
                anchorMin.x + (anchorMax.x - anchorMin.x) * rect.pivot.x + rect.anchoredPosition.x,
                anchorMin.y + (anchorMax.y - anchorMin.y) * rect.pivot.y + rect.anchoredPosition.y);
            min = new Vector2(pivotPos.x - size.x * rect.pivot.x, pivotPos.y - size.y * rect.pivot.y);
        }
    }
}
