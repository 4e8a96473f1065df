using UnityEngine;
using Steamworks;

public class targetSplash : MonoBehaviour {
	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}

	/// <summary>
	/// Destroys the whole GameObject, not just this component.
	/// </summary>
	public virtual void DestroySelf()
	{
		Destroy(this.gameObject);
	}
}
