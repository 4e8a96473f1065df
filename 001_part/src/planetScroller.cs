/*
 * Moves the planet camera sideways with a ScrollRect drag and settles it on slots two units apart.
 * While dragging, the camera follows the drag from its starting point; on release the slot index
 * goes to planetSelect.ChangePlanet, and Update eases the camera onto that slot.
 */
using UnityEngine;
using UnityEngine.UI;

//This script just controls the camera in a manner that feels more tactical than it actually is

[System.Serializable]
public class planetScroller : MonoBehaviour {
	public GameObject planetCameraObject;

	public float moveScale = 10;

	private bool beingDragged;
	private float dragOffset = 1000;
	private ScrollRect ScrollScript;

	public GameObject planetSelectObject;

	public void Start () {
		ScrollScript = (ScrollRect)GetComponent(typeof(ScrollRect));
	}

	public void Update () {
		if (!beingDragged) {
			// Eases 10% of the way per frame toward the nearest multiple of 2; for example, x 3.4
			// targets 4 and moves to 3.46. Dividing by 18 maps x 0..18 onto the scroll bar's 0..1.
			float round = Mathf.Round(planetCameraObject.transform.position.x/2) * 2;
			float endValue = Mathf.Lerp (planetCameraObject.transform.position.x, round, .1f);
			Vector3 newPosition = planetCameraObject.transform.position;
			newPosition.x = endValue;
			planetCameraObject.transform.position = newPosition;
			ScrollScript.horizontalNormalizedPosition = planetCameraObject.transform.position.x/18;
		}
	}

	//used for ui scrolling
	public void ScrollPlanets(Vector2 amount) {
		if (beingDragged) {
			// 1000 means no drag anchor has been set yet, so the first call only records the
			// offset and the camera does not jump.
			if (dragOffset == 1000) {
				dragOffset = planetCameraObject.transform.position.x - (amount.x * moveScale);
			} else {
				float newXPosition = (amount.x*moveScale) + dragOffset;
				Vector3 newPosition = planetCameraObject.transform.position;
				newPosition.x = newXPosition;
				planetCameraObject.transform.position = newPosition;
			}
		}
	}

	public void BeginDrag() {
		beingDragged = true;
	}
	public void EndDrag() {
		beingDragged = false;
		// Resetting the sentinel makes the next drag re-anchor. The planet index is round(x/2), so
		// x 7.2 gives 4.
		dragOffset = 1000;

		((planetSelect)planetSelectObject.GetComponent(typeof(planetSelect))).ChangePlanet((int)Mathf.Round(planetCameraObject.transform.position.x/2) );

	}
}
