// Stand-in for TextMesh Pro's 3D text component.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { Center }

    public class TextMeshPro : Behaviour
    {
        public string text;
        public float fontSize;
        public Color32 color;
        public TextAlignmentOptions alignment;
    }
}
