// Stand-in for TextMesh Pro, which cannot run here: a text and its colour, nothing drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
