// Stand-in for UnityEngine.Camera (Unity engine): orthographic screen/world maths; nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private bool orthographicValue = true;
        [SerializeField] private float orthographicSizeValue = 5f;
        [SerializeField] private Rect rectValue = new Rect(0f, 0f, 1f, 1f);
        [SerializeField] private Color backgroundColorValue = Color.black;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                Camera camera = go != null ? go.GetComponent<Camera>() : null;
                return camera != null && camera.isActiveAndEnabled ? camera : null;
            }
        }

        public bool orthographic
        {
            get { return orthographicValue; }
            set { orthographicValue = value; }
        }

        public float orthographicSize
        {
            get { return orthographicSizeValue; }
            set { orthographicSizeValue = value; }
        }

        public Rect rect
        {
            get { return rectValue; }
            set { rectValue = value; }
        }

        public Color backgroundColor
        {
            get { return backgroundColorValue; }
            set { backgroundColorValue = value; }
        }

        public int pixelWidth => (int)(rectValue.width * Screen.width);
        public int pixelHeight => (int)(rectValue.height * Screen.height);
        public float aspect => pixelHeight == 0 ? 1f : pixelWidth / (float)pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            float halfHeight = orthographicSizeValue;
            float halfWidth = halfHeight * aspect;
            float nx = (position.x - rectValue.x * Screen.width) / pixelWidth * 2f - 1f;
            float ny = (position.y - rectValue.y * Screen.height) / pixelHeight * 2f - 1f;
            return new Vector3(centre.x + nx * halfWidth, centre.y + ny * halfHeight, centre.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            float halfHeight = orthographicSizeValue;
            float halfWidth = halfHeight * aspect;
            float nx = (position.x - centre.x) / halfWidth;
            float ny = (position.y - centre.y) / halfHeight;
            return new Vector3(
                rectValue.x * Screen.width + (nx + 1f) * 0.5f * pixelWidth,
                rectValue.y * Screen.height + (ny + 1f) * 0.5f * pixelHeight,
                position.z - centre.z);
        }
    }
}
