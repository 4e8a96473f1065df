// Stand-in for UnityEngine's Mesh (engine not available here): vertex, triangle and colour arrays with bounds computed from the vertices.

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        int[] _triangles = new int[0];
        Color[] _colors = new Color[0];
        // The MeshFilter whose mesh getter made this copy (see MeshFilter.mesh).
        internal MeshFilter instanceOwner;

        public Bounds bounds;
        public bool isReadable { get; set; } = true;

        public Mesh() { name = ""; }

        internal Mesh Copy(string newName)
        {
            return new Mesh { name = newName, _vertices = _vertices, _triangles = _triangles, _colors = _colors, bounds = bounds, isReadable = isReadable };
        }

        // Arrays go in and out as copies, as Unity's do; setting the vertices recomputes the bounds.
        public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); RecalculateBounds(); } }
        public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = (int[])(value ?? new int[0]).Clone(); } }
        public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = (Color[])(value ?? new Color[0]).Clone(); } }
        public int vertexCount { get { return _vertices.Length; } }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            var b = new Bounds(_vertices[0], Vector3.zero);
            for (int i = 1; i < _vertices.Length; i++) b.Encapsulate(_vertices[i]);
            bounds = b;
        }
    }
}
