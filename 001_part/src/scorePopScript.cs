/*
 * Shows the text passed to Initiate and destroys its own object once the Text alpha is exactly
 * zero. Nothing here changes that alpha.
 */
using System;
[Serializable]
public class scorePopScript : UnityEngine.MonoBehaviour
{
    public scorePopScript()
    {
    }
    public virtual void Start()
    {
    }
    public virtual void Update()
    {
        if (((UnityEngine.UI.Text)(this.GetComponent(typeof(UnityEngine.UI.Text)))).color.a == 0)
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }
    public virtual void Initiate(string readOut) => ((UnityEngine.UI.Text)(this.GetComponent(typeof(UnityEngine.UI.Text)))).text = readOut;
    public virtual void Main()
    {
    }
}
