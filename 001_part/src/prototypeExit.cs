/*
 * A Unity component whose Exit method closes the running application through Application.Quit; its
 * other methods have empty bodies.
 */
using System;
[Serializable]
public class prototypeExit : UnityEngine.MonoBehaviour
{
    public prototypeExit()
    {
    }
    public virtual void Start()
    {
    }
    public virtual void Update()
    {
    }
    public virtual void Exit() => UnityEngine.Application.Quit();
    public virtual void Main()
    {
    }
}
