/*
 * Colours the mesh vertices by height once at start, from black at y 0 to white at y 0.01 when
 * amount is 1, with Lerp clamping values outside that range.
 */
using UnityEngine;

[System.Serializable]
public class flowerScript : MonoBehaviour {

public float amount =1;
public void Start () {
	//distance up and down
	Mesh mesh = GetComponent<MeshFilter>().mesh;

	Vector3[] verteces = mesh.vertices;

	Color[] colors = new Color[verteces.Length];
	for(int i = 0; i < verteces.Length; i++) {
		colors[i] = Color.Lerp(Color.black, Color.white, verteces[i].y*100*amount);
	}

	mesh.colors = colors;
}

public void Update () {

}
}
