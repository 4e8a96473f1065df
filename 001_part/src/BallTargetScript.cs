using UnityEngine;

public class ballTargetScript : MonoBehaviour {
	/// <summary>
	/// Held as object so any value type can be assigned.
	/// </summary>
	public object targetInt;

	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
}
