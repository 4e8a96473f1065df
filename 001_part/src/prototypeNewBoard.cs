/*
 * A Unity component whose constructor, Start, Update and Main all have empty bodies.
 */
using System;
[Serializable]
public class prototypeNewBoard : UnityEngine.MonoBehaviour
{
    public prototypeNewBoard()
    {
    }
    public virtual void Start()
    {
    }
    public virtual void Update()
    {
    }
    public virtual void Main()
    {
    }
}
