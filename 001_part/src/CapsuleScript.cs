using UnityEngine;

/// <summary>
/// Holds a skybox reference; no behaviour yet.
/// </summary>
public class capsuleScript : MonoBehaviour {
	public GameObject skyboxObject;
	
	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
}
