// Stand-in for the game engine: the camera, and plain data components and assets where the engine would only
// render or play sound. Nothing is drawn or heard; the values are kept so that the scripts and tests can read them.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class AudioClip : Object { }

    /// <summary>Orthographic: sees orthographicSize units up and down from its position, and the screen's aspect sideways.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The first enabled and active camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.cameras)
                    if (c.isActiveAndEnabled && c.go.tag == "MainCamera") return c;
                return null;
            }
        }

        public float aspect => (float)Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
        }

        internal bool Sees(Vector3 p)
        {
            Vector3 c = transform.position;
            return Mathf.Abs(p.x - c.x) <= orthographicSize * aspect && Mathf.Abs(p.y - c.y) <= orthographicSize;
        }
    }

    public class Renderer : Behaviour
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;

        /// <summary>True while the object is active and its position lies inside the main camera's view.</summary>
        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                return isActiveAndEnabled && cam != null && cam.Sees(transform.position);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class ParticleSystem : Component { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;

        /// <summary>The last clip played through Play or PlayOneShot.</summary>
        public AudioClip lastPlayed { get; private set; }

        public void Play() { lastPlayed = clip; }
        public void PlayOneShot(AudioClip oneShot) { lastPlayed = oneShot; }
    }
}
