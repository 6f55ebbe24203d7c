// the stand-in's text component and the namespaces that the script names
namespace Unity.IO.LowLevel.Unsafe { }
namespace UnityEngine.UI {
    public class Text : Component {
        public string text;
        public Color color;
    }
}
