using UnityEngine;

[System.Serializable]
public class asteroidSpin : MonoBehaviour {
	public GameObject[] asteroids;
	private Vector3[] rotations;
	public Material asteroidMaterial;
	public Color rimColour;

	// Use this for initialization
	public void Start () {
		rotations = new Vector3[asteroids.Length];
		for(int i=0;i<asteroids.Length;i++){
			// Each asteroid gets its own fixed per-axis spin rate, from 0 to 359 degrees per
			// second.
			rotations[i] = new Vector3(Random.Range(0,360),Random.Range(0,360),Random.Range(0,360));
		}
	
		// Set the asteroids to a random color and rim using materials.
		GameObject surfacegen = GameObject.Find("surfaceGenerator");
		Color[] pal = surfacegen.GetComponent<surfaceGenerator>().colourPalette;
		Color surfaceColor = pal[Random.Range(0,pal.Length)];
		// This sets the shared material, so every asteroid using it gets the same colour.
		asteroidMaterial.SetColor("_Color",surfaceColor);
		asteroidMaterial.SetColor("_RimColor",rimColour);
	}
	
	// Update is called once per frame
	public void Update () {
		transform.Rotate (new Vector3 (0f, Time.deltaTime * -30, 0f));
		for(int i=0;i<asteroids.Length;i++){
			// Halved, so each asteroid turns at half its stored rate.
			asteroids[i].transform.Rotate(rotations[i] * Time.deltaTime/2);
		}
	}
}
