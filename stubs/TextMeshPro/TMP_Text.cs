// Stand-in for TextMeshPro (TMPro): text components as plain state.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public partial class TMP_FontAsset : ScriptableObject { }

    public partial class TMP_Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public TMP_FontAsset font { get; set; }
        public float fontSize { get; set; } = 36f;
        public float alpha { get => color.a; set => color = new Color(color.r, color.g, color.b, value); }

        public void SetText(string sourceText, bool syncTextInputBox = true) => text = sourceText;
    }

    public partial class TextMeshProUGUI : TMP_Text { }

    public partial class TextMeshPro : TMP_Text { }
}
