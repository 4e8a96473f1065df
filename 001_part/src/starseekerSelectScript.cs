using UnityEngine;

[System.Serializable]
public class starseekerSelectScript : MonoBehaviour {

    public selectPlayerButton playerOneSlot;
    public selectPlayerButton playerTwoSlot;
    public selectPlayerButton playerThreeSlot;

    // Use this for initialization
    public virtual void Start() {
    }

    // Update is called once per frame
    public virtual void Update() {
    }

    /// <summary>
    /// Refreshes all three save slots so names, colours, ranks and stars match the saved data after
    /// any change.
    /// </summary>
    public virtual void updateContents() {
        playerOneSlot.UpdateText();
        playerTwoSlot.UpdateText();
        playerThreeSlot.UpdateText();
    }

}
