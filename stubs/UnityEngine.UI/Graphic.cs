// Stand-in for UnityEngine.UI.Graphic (Unity UI): colour and material only; nothing is drawn.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        private static Material sharedDefaultMaterial;

        [SerializeField] private Color colorValue = Color.white;
        [SerializeField] private Material materialValue;

        public Color color
        {
            get { return colorValue; }
            set { colorValue = value; }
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
