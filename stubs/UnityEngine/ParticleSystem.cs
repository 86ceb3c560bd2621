// Stand-in for UnityEngine.ParticleSystem (Unity engine): holds its start colour; nothing is emitted.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private Color startColorValue = Color.white;

        public Color startColor
        {
            get { return startColorValue; }
            set { startColorValue = value; }
        }
    }
}
