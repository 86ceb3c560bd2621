// Stand-in for UnityEngine.UI.Graphic (Unity UI): colour, material and whether it catches the pointer; nothing is drawn.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        private static Material sharedDefaultMaterial;

        [SerializeField] private Color colorValue = Color.white;
        [SerializeField] private Material materialValue;
        [SerializeField] private bool raycastTargetValue = true;

        public Color color
        {
            get { return colorValue; }
            set { colorValue = value; }
        }

        public bool raycastTarget
        {
            get { return raycastTargetValue; }
            set { raycastTargetValue = value; }
        }

        public virtual Material defaultMaterial
        {
            get
            {
                if (sharedDefaultMaterial == null)
                {
                    sharedDefaultMaterial = new Material { name = "Default UI Material" };
                }
                return sharedDefaultMaterial;
            }
        }

        public virtual Material material
        {
            get { return materialValue != null ? materialValue : defaultMaterial; }
            set { materialValue = value; }
        }

        public RectTransform rectTransform => (RectTransform)transform;
    }
}
