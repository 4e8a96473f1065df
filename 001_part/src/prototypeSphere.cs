/*
 * Scatters count constellations of stars around the origin when the component starts. Start turns
 * a temporary pivot by random angles and puts each constellation 20 to 30 units along the pivot's
 * forward axis. GenerateConstellation then picks random points in a cube of side size around that
 * spot, joins them into a closed Vectrosity line, and asks the heroStars component on
 * heroStarsObject to spawn a star at every point.
 */
using System;
[Serializable]
public class prototypeSphere : UnityEngine.MonoBehaviour
{
    public UnityEngine.Texture prototypeLineTex;
    public UnityEngine.Color colour;
    public float thickness;
    public float size;
    public UnityEngine.Color[] starColours;
    public float distance;
    public int count;
    public UnityEngine.GameObject heroStarsObject;
    public float minSize;
    public float maxSize;
    public int nonAlignedStarDensity;
    public prototypeSphere()
    {
    }
    public virtual void Start()
    {
        UnityEngine.GameObject pivot = new UnityEngine.GameObject();
        for (int i = 0; i < count; i++)
        {
            // The pivot is at the origin here, so forward times the random range gives a point 20
            // to 30 units out along its current heading.
            pivot.transform.position = pivot.transform.forward * UnityEngine.Random.Range(20f, 30f);
            GenerateConstellation(pivot.transform.position);
            pivot.transform.position = new UnityEngine.Vector3(0, 0, 0);
            // The rotation adds up across iterations, so each heading is the previous one turned
            // by up to distance degrees on each axis.
            pivot.transform.Rotate(new UnityEngine.Vector3(UnityEngine.Random.Range(-distance, distance), UnityEngine.Random.Range(-distance, distance), UnityEngine.Random.Range(-distance, distance)));
        }

        UnityEngine.Object.Destroy(pivot);
    }
    public virtual UnityEngine.Vector3 RandomPoint() => new UnityEngine.Vector3(UnityEngine.Random.Range(-size / 2, size / 2), UnityEngine.Random.Range(-size / 2, size / 2), UnityEngine.Random.Range(-size / 2, size / 2));
    public virtual UnityEngine.Vector3 GenerateConstellation(UnityEngine.Vector3 offset)
    {
        UnityEngine.Vector3 startPoint = this.RandomPoint() + offset;
        System.Collections.Generic.List<UnityEngine.Vector3> points = new System.Collections.Generic.List<UnityEngine.Vector3>(new UnityEngine.Vector3[] { startPoint });
        Vectrosity.VectorLine line = new Vectrosity.VectorLine("prototypeSphere", points, prototypeLineTex, thickness, Vectrosity.LineType.Continuous);
        line.color = colour;
        // The integer Random.Range excludes its upper bound, so this gives 3 to 9 extra points and
        // 5 to 11 line points once the start is added twice.
        int extraPointCount = UnityEngine.Random.Range(3, 10);
        for (int i = 0; i < extraPointCount; i++)
        {
            UnityEngine.Vector3 point = this.RandomPoint() + offset;
            line.points3.Add(point);
            int colourIndex = UnityEngine.Random.Range(0, starColours.Length);
            ((heroStars)(this.heroStarsObject.GetComponent(typeof(heroStars)))).SpawnStar(point, UnityEngine.Vector3.zero, UnityEngine.Random.Range(minSize, maxSize), 10000000, starColours[colourIndex]);
        }

        // Adding startPoint again closes the outline back onto its first point.
        line.points3.Add(startPoint);
        int startColourIndex = UnityEngine.Random.Range(0, starColours.Length);
        ((heroStars)(this.heroStarsObject.GetComponent(typeof(heroStars)))).SpawnStar(startPoint, UnityEngine.Vector3.zero, UnityEngine.Random.Range(minSize, maxSize), 10000000, starColours[startColourIndex]);
        line.Draw3DAuto();
        // The result is always zero, and Start ignores it.
        return UnityEngine.Vector3.zero;
    }
    public virtual void Main()
    {
    }
}
