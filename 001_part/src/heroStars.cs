using UnityEngine;

[System.Serializable]
public class heroStars : MonoBehaviour {

	ParticleSystem part;
	
	// Use this for initialization
	public virtual void Start () {
		part = GetComponent<ParticleSystem>();
	}

	/// <summary>
	/// Emits a single particle with the given values; Start must have run first.
	/// </summary>
	public virtual void SpawnStar(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color) {
		part.Emit (position, velocity, size, lifetime, color); 
	}

	// Update is called once per frame
	public virtual void Update () {
	
	}

	public virtual void Main () {
	}
}
