/*
 * Bakes vertex colours into this object's mesh once, in Start, shading each vertex from black to
 * white by its position.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class leafScript : MonoBehaviour
{
	public float amount;
	
	public leafScript()
	{
		amount = 1.0f;
	}
	public virtual void Start()
	{
	  var mesh = GetComponent<MeshFilter>().mesh;
	  var vertices = mesh.vertices;
	  var colors = new Color[vertices.Length];
	  for (var i = 0; i < vertices.Length; i++)
	  {
		// Color.Lerp clamps t to the range 0 to 1. With amount 1, a vertex at z = -0.0005 and y =
		// 0 gets t = 0.5, which is mid grey.
		colors[i] = Color.Lerp(Color.black, Color.white, ((vertices[i].z * -1000) + (vertices[i].y * 50)) * amount);  
	  }
	 
	  mesh.colors = colors;
	 }
	public virtual void Update()
	{
	}
}
