// A plain stand-in for TextMeshPro, not that library: a text component that keeps its text.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
