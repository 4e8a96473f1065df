/*
 * Slides the object upward by one local unit per second, using Time.deltaTime so that the speed
 * does not depend on frame rate.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class moveUp : MonoBehaviour
{
	public Vector3 startPosition;
	
	public virtual void Start()
	{
		startPosition = transform.localPosition;
	}
	public virtual void Update()
	{
		Vector3  position = transform.localPosition;
		position.y += Time.deltaTime;
		transform.localPosition = position;
	}
}
