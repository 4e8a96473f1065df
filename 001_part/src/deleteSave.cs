/*
 * Clears one save slot through the puppeteer, toggles the delete-mode button with Press, and then
 * refreshes the matching player button's text and contents so the cleared slot shows.
 */
using UnityEngine;

[System.Serializable]
public class deleteSave : MonoBehaviour {
 public int playerSaveNumber;
 public GameObject puppeteerObject;
 public GameObject deleteButton;
 public GameObject correspondingPlayerButton;

 public void Start () {
 
 }
 
 public void Update () {
 
 }
  
 public void DeleteSave () {
   (puppeteerObject.GetComponent(typeof(puppeteer)) as puppeteer).ResetSave(playerSaveNumber);
   (deleteButton.GetComponent(typeof(deleteAccountButton)) as deleteAccountButton).Press();
   (correspondingPlayerButton.GetComponent(typeof(selectPlayerButton)) as selectPlayerButton).UpdateText();
   (correspondingPlayerButton.GetComponent(typeof(buttonScript)) as buttonScript).UpdateContents();
 }
}
