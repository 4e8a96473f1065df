using UnityEngine;

[System.Serializable]
public class splashLogo : MonoBehaviour {

    public GameObject logoImage;
    public float scaleSpeed;

    private RectTransform logoRect;

    // Use this for initialization
    public virtual void Start() {
        logoRect = (RectTransform)logoImage.GetComponent(typeof(RectTransform));
    }

    // Update is called once per frame
    public virtual void Update() {
        if (logoImage.activeSelf) {
            // Grows width and height equally each frame while the logo is active, e.g. a speed of
            // 100 adds 100 units per second.
            logoRect.sizeDelta += scaleSpeed * Time.deltaTime * new Vector2(1, 1);
        }
    }
}
