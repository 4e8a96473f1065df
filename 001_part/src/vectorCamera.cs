using UnityEngine;
using Steamworks;

public class vectorCamera : MonoBehaviour {
	// Use this for initialization
	public virtual void Start () {
		// Lets Vectrosity draw its 3D lines through the camera this component is attached to.
		Vectrosity.VectorLine.SetCamera3D(gameObject);
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
}
