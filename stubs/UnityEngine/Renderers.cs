// Stand-in for the Unity engine's renderers, colliders and particle systems: state only.
namespace UnityEngine
{
    public class Renderer : Behaviour
    {
        [SerializeField] private Material _material;
        public Material material { get { return _material; } set { _material = value; } }
        /// <summary>
        /// Unlike Unity's bounds, which enclose the rendered mesh, this is a box centred on the
        /// transform with its lossy scale as size.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class MeshFilter : Component { }

    public class Collider : Behaviour
    {
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public sealed class SphereCollider : Collider { }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }
}
