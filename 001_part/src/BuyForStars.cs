using UnityEngine;

public class buyForStars : MonoBehaviour {
	public GameObject textObject;
	public GameObject mod;
	public GameObject puppeteerObject;
	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
	
	/// <summary>
	/// Does nothing yet; the serialized references are unused here.
	/// </summary>
	public void Press () {
		
	}
}
