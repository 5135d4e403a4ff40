#if UNITY_EDITOR

using UnityEditor;

namespace Rewired.Editor {

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    [CanEditMultipleObjects]
    [CustomEditor(typeof(Rewired.ComponentControls.Effects.TouchJoystickRadialIndicator))]    
    public sealed class TouchJoystickRadialIndicatorEditor : UnityEditor.Editor {

        private SerializedProperty _scale;
        private SerializedProperty _preserveSpriteAspectRatio;
        private SerializedProperty _scaleRatio;
        private SerializedProperty _aspectRatioX;
        private SerializedProperty _aspectRatioY;
        private SerializedProperty _offset;

        [CustomObfuscation(rename=false)]
        private void OnEnable() {
            _scale = serializedObject.FindProperty("_scale");
            _preserveSpriteAspectRatio = serializedObject.FindProperty("_preserveSpriteAspectRatio");
            _scaleRatio = serializedObject.FindProperty("_scaleRatio");
            _aspectRatioX = serializedObject.FindProperty("_aspectRatioX");
            _aspectRatioY = serializedObject.FindProperty("_aspectRatioY");
            _offset = serializedObject.FindProperty("_offset");
        }
        
        public override void OnInspectorGUI() {
            EditorGUILayout.Space();
            serializedObject.Update();

            EditorGUILayout.PropertyField(_scale);
            if(_scale.boolValue) {
                EditorGUILayout.PropertyField(_scaleRatio);
                EditorGUILayout.PropertyField(_preserveSpriteAspectRatio);
                if(!_preserveSpriteAspectRatio.boolValue) {
                    EditorGUILayout.PropertyField(_aspectRatioX);
                    EditorGUILayout.PropertyField(_aspectRatioY);
                }
            }

            EditorGUILayout.PropertyField(_offset);
            EditorGUILayout.Space();

            serializedObject.ApplyModifiedProperties();
        }
    }
}

#endif
