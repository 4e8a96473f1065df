/*
 * Holds a reference to a tick GameObject; its methods are empty.
 */
using UnityEngine;

[System.Serializable]
public class plantListEntry : MonoBehaviour
{
	public GameObject tickObject;

	public virtual void Start()
	{
	}
	public virtual void Update()
	{
	}
	public virtual void Main()
	{
	}
}
