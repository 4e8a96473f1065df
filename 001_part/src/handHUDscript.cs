using UnityEngine;

[System.Serializable]
public class handHUDscript : MonoBehaviour {

	/// <summary>
	/// The RectTransform that handHandleScript re-anchors to the outer side of the primary hand.
	/// </summary>
	public GameObject scoreContainer;

	// Use this for initialization
	public virtual void Start () {
	
	}

	public virtual void Show() {
		((CanvasGroup)GetComponent (typeof(CanvasGroup))).alpha = 1;
	}

	public virtual void Hide() {
		((CanvasGroup)GetComponent (typeof(CanvasGroup))).alpha = 0;
	}

	// Update is called once per frame
	public virtual void Update () {
	
	}

	public virtual void Main () {
	}
}
