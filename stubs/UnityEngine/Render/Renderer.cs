// Stand-in for UnityEngine's Renderer, MeshRenderer, SkinnedMeshRenderer and MeshFilter (engine not available here): materials and meshes as plain state, world bounds from the mesh and transform.

namespace UnityEngine
{
    public class MeshFilter : Component
    {
        Mesh _mesh;

        public Mesh sharedMesh { get { return _mesh; } set { _mesh = value; } }

        // Like Unity, the first get hands this filter its own copy of a shared mesh.
        public Mesh mesh
        {
            get
            {
                if (_mesh != null && _mesh.instanceOwner != this)
                {
                    _mesh = _mesh.Copy(_mesh.name + " Instance");
                    _mesh.instanceOwner = this;
                }
                return _mesh;
            }
            set { _mesh = value; }
        }
    }

    public class Renderer : Component
    {
        // Never changed in place (only replaced), so an Instantiate copy sharing it is safe.
        Material[] _materials = new Material[0];

        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set
            {
                var m = (Material[])_materials.Clone();
                if (m.Length == 0) m = new Material[1];
                m[0] = value;
                _materials = m;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])_materials.Clone(); }
            set { _materials = (Material[])(value ?? new Material[0]).Clone(); }
        }

        // Like Unity, materials not yet owned by this renderer are replaced by copies named "... (Instance)".
        public Material[] materials
        {
            get
            {
                var m = (Material[])_materials.Clone();
                for (int i = 0; i < m.Length; i++)
                {
                    if (m[i] == null || m[i].instanceOwner == this) continue;
                    m[i] = new Material(m[i]) { name = m[i].name + " (Instance)", instanceOwner = this };
                }
                _materials = m;
                return (Material[])m.Clone();
            }
            set { sharedMaterials = value; }
        }

        protected virtual Mesh BoundsMesh()
        {
            var f = GetComponent<MeshFilter>();
            return f != null ? f.sharedMesh : null;
        }

        // The mesh's local box carried through the transform: the world box around its eight corners.
        public Bounds bounds
        {
            get
            {
                Mesh m = BoundsMesh();
                if (m == null) return new Bounds(transform.position, Vector3.zero);
                Vector3 min = m.bounds.min, max = m.bounds.max;
                Bounds b = new Bounds(transform.TransformPoint(min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z)));
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        protected override Mesh BoundsMesh() { return sharedMesh; }
    }
}
