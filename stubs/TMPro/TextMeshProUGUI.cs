// Stand-in for TextMesh Pro (TMPro): a UI text component that holds its text; nothing is drawn.
using UnityEngine.UI;

namespace TMPro {
    public abstract class TMP_Text : MaskableGraphic {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
