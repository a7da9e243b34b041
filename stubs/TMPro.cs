// Stand-in for TextMesh Pro: a UI text whose rich-text tags (<color>, <size>, <sprite=N>) are kept as written.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
    }
}
