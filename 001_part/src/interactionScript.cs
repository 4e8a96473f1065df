/*
 * Passes a press on to the cutscene handler's InteractionPress with this object's interactionID.
 * The coroutine runs on this component, so it stops if this object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class interactionScript : MonoBehaviour
{
	public int interactionID;
	public GameObject cutsceneHandlerObject;
	
	public virtual void Start()
	{
	}
	public virtual void Update()
	{
	}
	public virtual void Press()
	{
		StartCoroutine(((cutsceneHandler)cutsceneHandlerObject.GetComponent(typeof(cutsceneHandler))).InteractionPress(interactionID));
	}
}
