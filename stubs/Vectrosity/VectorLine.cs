// Stand-in for Vectrosity's VectorLine (a line renderer, not available here): keeps points, colour and material; drawing does nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous }

    public enum Joins { None, Weld }

    public class VectorLine
    {
        public List<Vector3> points3;
        public Color color = Color.white;
        public Material material;

        // The camera 3D lines are drawn through (set by SetCamera3D).
        public static GameObject camera3D;

        public VectorLine(string name, List<Vector3> points, Texture texture, float width, LineType lineType, Joins joins = Joins.None)
        {
            points3 = points ?? new List<Vector3>();
        }

        public void AddNormals() { }

        public void Draw3D() { }

        public void Draw3DAuto() { }

        public static void SetCamera3D(GameObject cameraObject) { camera3D = cameraObject; }

        public static void Destroy(ref VectorLine line)
        {
            line = null;
        }
    }
}
