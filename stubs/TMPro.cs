// Stand-in for the TextMeshPro package: the one text component the scripts use, as a value holder.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
        public Color faceColor = Color.white;
    }
}
