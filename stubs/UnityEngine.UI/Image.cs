// Stand-in for UnityEngine.UI.Image (Unity UI).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        [SerializeField] private Sprite spriteValue;

        public Sprite sprite
        {
            get { return spriteValue; }
            set { spriteValue = value; }
        }
    }
}
