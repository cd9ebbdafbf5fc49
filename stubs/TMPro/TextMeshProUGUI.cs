// Small replacement of TextMesh Pro's UI text component, written from its callers: it holds the
// text, its colour and its font size; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
        public Color color = Color.white;
        public float fontSize = 36;
    }
}
