/*
 * Plays one of four idle animation states, "idle0" to "idle3", chosen at random in Start, because
 * the integer Random.Range excludes its upper bound.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class idleLander : MonoBehaviour
{
	public virtual void Start()
	{
		newIdle();
	}
	public virtual void Update()
	{
	}
	public virtual void newIdle()
	{
		((Animator)GetComponent(typeof(Animator))).Play("idle" + Random.Range(0, 4));
	}
}
