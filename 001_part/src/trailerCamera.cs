/*
 * Moves the camera forward along its own facing at 0.2 units per second, and activates animObject
 * six seconds after Start through a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Steamworks;

public class trailerCamera : MonoBehaviour {
	public GameObject animObject;
	// Use this for initialization
	public virtual void Start () {
		StartCoroutine(delayedAnim());
	}
	
	// Update is called once per frame
	public virtual void Update () {
		transform.localPosition = transform.localPosition + transform.forward*Time.deltaTime*0.2f;
	}

	public virtual IEnumerator delayedAnim()
	{
		yield return new WaitForSeconds(6f);

		animObject.SetActive(true);
	}
}
