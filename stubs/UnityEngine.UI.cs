// the stand-in's text component, part of the plain stand-in for the unity engine
namespace UnityEngine.UI {
    public class Text : Component {
        public string text;
        public Color color;
    }
}
