using UnityEngine;
using System;

[Serializable]
public class date : MonoBehaviour {

	// Use this for initialization
	public void Start () {

	}

	public void Update () {

	}

	/// <summary>
	/// Empty; calling it has no effect.
	/// </summary>
	public void UpdateDate () {

	}
}
