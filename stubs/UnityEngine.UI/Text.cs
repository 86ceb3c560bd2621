// Stand-in for UnityEngine.UI.Text (Unity UI).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField] private string textValue = string.Empty;

        public virtual string text
        {
            get { return textValue; }
            set { textValue = value; }
        }
    }
}
