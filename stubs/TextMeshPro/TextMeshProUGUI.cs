// Stand-in for TextMeshPro's UI text (TMPro.TextMeshProUGUI): its text shows in the dump.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = string.Empty;
    }

    public class TextMeshProUGUI : TMP_Text, Standin.IDumpable
    {
        public string DumpInfo { get { return "\"" + (text ?? string.Empty).Replace("\n", "\\n") + "\""; } }
    }
}
