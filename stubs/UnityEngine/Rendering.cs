// Stand-in for Unity's rendering components: cameras, renderers, materials and meshes hold state only; nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Mesh : Object { }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        public float aspect => Screen.width / (float)Screen.height;
        [field: SerializeField] public float orthographicSize { get; set; } = 5;

        /// <summary>
        /// Always projects orthographically, so rays run parallel to forward, while Unity uses the
        /// camera's own projection, which is perspective unless set to orthographic.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            var t = transform;
            float x = (pos.x / Screen.width * 2 - 1) * orthographicSize * aspect, y = (pos.y / Screen.height * 2 - 1) * orthographicSize;
            return new Ray(t.position + t.right * x + t.up * y, t.forward);
        }
    }

    public class Renderer : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [SerializeField] Material m_Material;
        public Material material => m_Material ??= new Material();
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        [field: SerializeField] public Mesh sharedMesh { get; set; }
    }

    public class ReflectionProbe : Behaviour
    {
        static int renders;

        public int RenderProbe()
        {
            Debug.Log("RenderProbe " + gameObject.name);
            return ++renders;
        }
    }

    public class TextMesh : Component
    {
        [field: SerializeField] public string text { get; set; }
    }
}
