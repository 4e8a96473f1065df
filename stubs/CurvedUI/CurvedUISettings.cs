// Stand-in for CurvedUI's CurvedUISettings (library not available here): keeps the controller ray and maps a ray onto the canvas plane.
using UnityEngine;

namespace CurvedUI
{
    public class CurvedUISettings : MonoBehaviour
    {
        Ray customControllerRay;

        // The pointer ray the game hands over each frame.
        public Ray CustomControllerRay
        {
            get { return customControllerRay; }
            set { customControllerRay = value; }
        }

        // Where the ray meets the canvas plane (through this transform, facing its forward), in this transform's
        // local x/y; false, leaving the point as it was, when the ray is parallel to the plane or points away.
        public bool RaycastToCanvasSpace(Ray ray, ref Vector2 o_positionOnCanvas)
        {
            Vector3 normal = transform.forward;
            float denom = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(denom) < 1e-6f) return false;
            float dist = Vector3.Dot(transform.position - ray.origin, normal) / denom;
            if (dist < 0f) return false;
            Vector3 local = transform.InverseTransformPoint(ray.origin + ray.direction * dist);
            o_positionOnCanvas = new Vector2(local.x, local.y);
            return true;
        }
    }
}
