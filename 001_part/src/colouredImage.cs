/*
 * Stores a colour number for the inspector. It has no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class colouredImage : MonoBehaviour
{
	public int colour;

	public void Start()
	{

	}

	public void Update()
	{
		
	}
}
