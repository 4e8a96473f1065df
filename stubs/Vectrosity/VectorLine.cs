// Stand-in for Vectrosity's VectorLine (a line renderer, not available here): keeps points, colour, width and material; drawing only counts.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous }

    public enum Joins { None, Weld }

    public class VectorLine
    {
        public string name;
        public List<Vector3> points3;
        public Texture texture;
        public float lineWidth;
        public LineType lineType;
        public Joins joins;
        public Color color = Color.white;
        public Material material;
        public bool hasNormals;
        public bool isAutoDrawing;
        public bool destroyed;
        // How many times Draw3D ran (Draw3DAuto counts once and sets isAutoDrawing).
        public int drawCount;

        // The camera 3D lines are drawn through (set by SetCamera3D).
        public static GameObject camera3D;

        public VectorLine(string name, List<Vector3> points, Texture texture, float width, LineType lineType, Joins joins = Joins.None)
        {
            this.name = name;
            points3 = points ?? new List<Vector3>();
            this.texture = texture;
            lineWidth = width;
            this.lineType = lineType;
            this.joins = joins;
        }

        public void AddNormals() { hasNormals = true; }

        public void Draw3D() { drawCount++; }

        public void Draw3DAuto() { isAutoDrawing = true; drawCount++; }

        public static void SetCamera3D(GameObject cameraObject) { camera3D = cameraObject; }

        public static void Destroy(ref VectorLine line)
        {
            if (line != null) { line.destroyed = true; line.isAutoDrawing = false; }
            line = null;
        }
    }
}
