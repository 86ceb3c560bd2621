// Stand-in for TMPro.TextMeshProUGUI (TextMesh Pro).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        [SerializeField] private string textValue = string.Empty;

        public string text
        {
            get { return textValue; }
            set { textValue = value; }
        }

        public void SetText(string sourceText)
        {
            textValue = sourceText;
        }
    }
}
