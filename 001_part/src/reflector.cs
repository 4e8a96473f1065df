/*
 * Fades out a UI image and pushes it away once it is knocked. AnimateKnocked sets the flag and
 * resets the image to white at 0.6 alpha. From then on, each LateUpdate lowers the alpha, slides
 * the image against directionOfBounce, moves it along negative local z, and destroys the object
 * when the alpha reaches zero.
 */
using System;
[Serializable]
public class reflector : UnityEngine.MonoBehaviour
{
    public UnityEngine.Vector2 point0;
    public UnityEngine.Vector2 point1;
    private bool knocked;
    private UnityEngine.UI.Image imageObject;
    public UnityEngine.Vector3 directionOfBounce;
    public float bounceSpeed;
    private UnityEngine.RectTransform rectTransform;
    public reflector()
    {
        // bounceSpeed defaults to 1 and scales both the slide and the z motion.
        bounceSpeed = 1;
    }
    public virtual void Start()
    {
        imageObject = (UnityEngine.UI.Image)this.GetComponent(typeof(UnityEngine.UI.Image));
        rectTransform = (UnityEngine.RectTransform)this.GetComponent(typeof(UnityEngine.RectTransform));
    }
    public virtual void LateUpdate()
    {
        if (knocked)
        {
            // The alpha falls by one unit per second, so a knock that starts at 0.6 alpha ends
            // after about 0.6 seconds.
            float alpha = imageObject.color.a - UnityEngine.Time.deltaTime * 1;
            imageObject.color = new UnityEngine.Color(imageObject.color.r, imageObject.color.g, imageObject.color.b, alpha);
            // The cast to Vector2 drops z, so only x and y of directionOfBounce move the anchored
            // position.
            rectTransform.anchoredPosition += (UnityEngine.Vector2)(-directionOfBounce * UnityEngine.Time.deltaTime * 0.5f * bounceSpeed);
            float z = rectTransform.localPosition.z + UnityEngine.Time.deltaTime * -500 * bounceSpeed;
            rectTransform.localPosition = new UnityEngine.Vector3(rectTransform.localPosition.x, rectTransform.localPosition.y, z);
            if (!(imageObject.color.a > 0))
            {
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }
    }
    /// <summary>
    /// Knocking before Start has run leaves imageObject unset, so only knocked is set then.
    /// </summary>
    public virtual void AnimateKnocked()
    {
        knocked = true;
        if (this.imageObject)
        {
            imageObject.color = UnityEngine.Color.white;
            imageObject.color = new UnityEngine.Color(imageObject.color.r, imageObject.color.g, imageObject.color.b, 0.6f);
        }
    }
    public virtual void Main()
    {
    }
}
