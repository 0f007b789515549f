// Stand-in for the Unity engine: the asset types (Sprite, AudioClip, TextAsset). There is no art:
// a sprite or clip is a blank object with a name.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal Sprite(string name)
        {
            m_name = name;
        }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip(string name)
        {
            m_name = name;
        }
    }

    public class TextAsset : Object
    {
        private readonly string m_text;

        internal TextAsset(string name, string text)
        {
            m_name = name;
            m_text = text;
        }

        public string text
        {
            get { return m_text; }
        }
    }
}
