// Stand-in for UnityEngine.UI's drawn components: Graphic, MaskableGraphic, Image, Text (no rendering;
// a Text shows in the dump).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp(value, 0f, 1f); }
        }

        /// <summary>Sprites have no pixel size here, so the size stays as it is.</summary>
        public void SetNativeSize() { }
    }

    public class Text : MaskableGraphic, Standin.IDumpable
    {
        public virtual string text { get; set; } = string.Empty;

        /// <summary>The text in double quotes, line breaks shown as \n so it stays one dump line.</summary>
        public string DumpInfo { get { return "\"" + (text ?? string.Empty).Replace("\n", "\\n") + "\""; } }
    }
}
