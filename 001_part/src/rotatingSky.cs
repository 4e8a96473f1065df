/*
 * Spins the object about its own Y axis at rotationSpeed degrees per second, scaled by frame time.
 */
using System;
[Serializable]
public class rotatingSky : UnityEngine.MonoBehaviour
{
    public float rotationSpeed;
    public rotatingSky()
    {
    }
    public virtual void Start()
    {
    }
    public virtual void Update() => this.transform.Rotate(0, rotationSpeed * UnityEngine.Time.deltaTime, 0);
    public virtual void Main()
    {
    }
}
