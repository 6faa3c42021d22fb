// Stand-in for UnityEngine's Renderer, SpriteRenderer, MeshRenderer, MeshFilter, LineRenderer, SpriteMask,
// TextMesh and Light (the Unity engine is not available here): state only, nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }
    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }
    public enum SpriteTileMode { Continuous = 0, Adaptive = 1 }
    public enum LineAlignment { View = 0, TransformZ = 1 }
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

    public class Renderer : Component
    {
        Material[] _materials = new Material[0];
        bool instanced;   // slot 0 holds this renderer's own copy, made on the first `material` read
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Visibility here is only enabled plus active in the hierarchy; Unity's isVisible reports
        /// whether some camera actually renders the renderer, so an enabled renderer far off screen
        /// still counts as visible in this stub.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public int rendererPriority { get; set; }
        public bool receiveShadows { get; set; } = true;

        internal override void ResetState() { instanced = false; }

        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set { if (_materials.Length == 0) _materials = new Material[1]; else _materials = (Material[])_materials.Clone(); _materials[0] = value; instanced = false; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])_materials.Clone(); }
            set { _materials = value == null ? new Material[0] : (Material[])value.Clone(); instanced = false; }
        }
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    Material src = sharedMaterial;
                    Material copy = src != null ? new Material(src) : new Material((Shader)null);
                    copy.name = (src != null ? src.name : "Default-Material") + " (Instance)";
                    if (_materials.Length == 0) _materials = new Material[1]; else _materials = (Material[])_materials.Clone();
                    _materials[0] = copy; instanced = true;
                }
                return _materials[0];
            }
            set { sharedMaterial = value; instanced = true; }
        }
        public Material[] materials
        {
            // Only slot 0 is copied before the array is returned; Unity's materials getter gives
            // every slot its own instance, so the slots after 0 here are still the shared
            // materials.
            get { if (_materials.Length > 0) { Material m = material; } return (Material[])_materials.Clone(); }
            set { _materials = value == null ? new Material[0] : (Material[])value.Clone(); instanced = true; }
        }

        // World box: the transform's position, sized by its scale (a unit box) unless the renderer knows its size.
        public virtual Bounds bounds
        {
            get
            {
                if (transform == null) return new Bounds();
                Vector3 size = LocalSize(), s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
            }
        }
        /// <summary>
        /// Without an override, as for MeshRenderer, the size is a unit box, and rotation is never
        /// applied; Unity's MeshRenderer bounds come from the mesh in the MeshFilter.
        /// </summary>
        internal virtual Vector3 LocalSize() { return Vector3.one; }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Reading mesh returns the shared mesh itself, making an empty one only when none is set;
        /// Unity hands back this filter's own copy, so edits here reach every filter that shares
        /// the mesh.
        /// </summary>
        public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        Vector2? _size;
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public SpriteTileMode tileMode { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
        public Vector2 size
        {
            get { if (_size.HasValue) return _size.Value; Vector3 s = sprite != null ? sprite.bounds.size : Vector3.zero; return new Vector2(s.x, s.y); }
            set { _size = value; }
        }
        internal override Vector3 LocalSize()
        {
            if (sprite == null) return Vector3.zero;
            Vector2 s = drawMode != SpriteDrawMode.Simple ? size : (Vector2)sprite.bounds.size;
            return new Vector3(s.x, s.y, 0f);
        }
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }
        public float alphaCutoff { get; set; } = 0.2f;
        public bool isCustomRangeActive { get; set; }
        public int frontSortingOrder { get; set; }
        public int backSortingOrder { get; set; }
        public int frontSortingLayerID { get; set; }
        public int backSortingLayerID { get; set; }
        internal override Vector3 LocalSize() { return sprite != null ? new Vector3(sprite.bounds.size.x, sprite.bounds.size.y, 0f) : Vector3.zero; }
    }

    public class LineRenderer : Renderer
    {
        List<Vector3> points = new List<Vector3>();
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public int numCornerVertices { get; set; }
        public int numCapVertices { get; set; }
        public LineAlignment alignment { get; set; }
        public LineTextureMode textureMode { get; set; }

        internal override void ResetState() { base.ResetState(); points = new List<Vector3>(points); }

        public int positionCount
        {
            get { return points.Count; }
            set
            {
                int n = Mathf.Max(0, value);
                if (n < points.Count) points.RemoveRange(n, points.Count - n);
                while (points.Count < n) points.Add(Vector3.zero);
            }
        }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= points.Count) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            points[index] = position;
        }
        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= points.Count) { Debug.LogError("LineRenderer.GetPosition index out of bounds!"); return Vector3.zero; }
            return points[index];
        }
        public void SetPositions(Vector3[] positions) { for (int i = 0; i < positions.Length && i < points.Count; i++) points[i] = positions[i]; }
        public int GetPositions(Vector3[] positions)
        {
            int n = Mathf.Min(positions.Length, points.Count);
            for (int i = 0; i < n; i++) positions[i] = points[i];
            return n;
        }
        public override Bounds bounds
        {
            get
            {
                if (points.Count == 0 || transform == null) return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero);
                IEnumerable<Vector3> world = useWorldSpace ? points : points.Select(p => transform.TransformPoint(p));
                var b = new Bounds(world.First(), Vector3.zero);
                foreach (Vector3 p in world) b.Encapsulate(p);
                return b;
            }
        }
    }
    public enum LineTextureMode { Stretch = 0, Tile = 1, DistributePerSegment = 2, RepeatPerSegment = 3 }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public float tabSize { get; set; } = 4f;
        public float offsetZ { get; set; }
        public bool richText { get; set; } = true;
        public TextAlignment alignment { get; set; }
    }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public float bounceIntensity { get; set; } = 1f;
        public LightShadows shadows { get; set; }
        public float shadowStrength { get; set; } = 1f;
        public int cullingMask { get; set; } = -1;
    }
}
