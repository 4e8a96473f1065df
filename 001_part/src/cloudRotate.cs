/*
 * Spins this object about its own up axis at one degree per second.
 */
using UnityEngine;

[System.Serializable]
public class cloudRotate : MonoBehaviour
{
	public void Start()
	{

	}

	public void Update()
	{
		this.transform.Rotate(Vector3.up * Time.deltaTime);
	}
}
