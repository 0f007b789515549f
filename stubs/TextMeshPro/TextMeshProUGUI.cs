// Stand-in for TextMeshPro's UI text (TMPro.TextMeshProUGUI): its text shows in the dump.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : MaskableGraphic, Standin.IDumpable
    {
        public string text { get; set; } = string.Empty;

        public string DumpInfo { get { return "\"" + (text ?? string.Empty).Replace("\n", "\\n") + "\""; } }
    }
}
