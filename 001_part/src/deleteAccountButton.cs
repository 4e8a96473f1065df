/*
 * Toggles the save-slot list between normal and delete mode on each Press. Entering delete mode
 * recolours this button, moves each delete button to x 250, and shifts each save button to x -51.2
 * while narrowing it from 442 to 362. Leaving it restores the normal colour, moves the delete
 * buttons to x 10000 and puts the save buttons back at x 0 with width 442. Only x positions and
 * widths change; y values and heights are kept.
 */
using UnityEngine;

[System.Serializable]
public class deleteAccountButton : MonoBehaviour {
public GameObject[] deleteButtons;
public GameObject[] saveButtons;

/// <summary>
/// The current mode decides which branch the next Press takes.
/// </summary>
public bool deleteMode = false;

public Color normalColour;
public Color deleteColour;
 
public void Start () {
 
}
 
 public void Update () {
 
 }
 
 public void Press () {

    if(deleteMode) {
      deleteMode = false;
      (GetComponent(typeof(buttonScript)) as buttonScript).colour = normalColour;
      (GetComponent(typeof(buttonScript)) as buttonScript).UpdateContents();

      for (int i = 0; i < deleteButtons.Length; i++) {
        RectTransform deleteButtonRect = deleteButtons[i].GetComponent(typeof(RectTransform)) as RectTransform;
        deleteButtonRect.anchoredPosition = new Vector2(10000,deleteButtonRect.anchoredPosition.y );
      }

      for (int j = 0; j < saveButtons.Length; j++) {
        RectTransform saveButtonRect = saveButtons[j].GetComponent(typeof(RectTransform)) as RectTransform;
        saveButtonRect.anchoredPosition = new Vector2(0, saveButtonRect.anchoredPosition.y);
        saveButtonRect.sizeDelta = new Vector2(442, saveButtonRect.sizeDelta.y);
      }
    } else {
      deleteMode = true;
      (GetComponent(typeof(buttonScript)) as buttonScript).colour = deleteColour;
      (GetComponent(typeof(buttonScript)) as buttonScript).UpdateContents();

      for (int k = 0; k < deleteButtons.Length; k++) {
          RectTransform deleteButtonRect = deleteButtons[k].GetComponent(typeof(RectTransform)) as RectTransform;
          deleteButtonRect.anchoredPosition = new Vector2(250,deleteButtonRect.anchoredPosition.y );
      }

      for (int l = 0; l < saveButtons.Length; l++) {
        RectTransform saveButtonRect = saveButtons[l].GetComponent(typeof(RectTransform)) as RectTransform;
        saveButtonRect.anchoredPosition = new Vector2(-51.2f, saveButtonRect.anchoredPosition.y);
        saveButtonRect.sizeDelta = new Vector2(362, saveButtonRect.sizeDelta.y);
      }
    }
 }
}
