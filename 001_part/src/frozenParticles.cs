/*
 * Pauses the attached particle system on start, freezing it in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class frozenParticles : MonoBehaviour {
	public virtual void Start() {
		GetComponent<ParticleSystem>().Pause();
	}
	public virtual void Update() {
	}
}
