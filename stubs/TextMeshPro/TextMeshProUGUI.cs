// Stand-in for TextMesh Pro's UI text component (TMPro.TextMeshProUGUI): keeps the text set on it.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : MaskableGraphic
    {
        public string text { get; set; }
    }
}
