using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityScript.Lang;
/// <summary>
/// Pressing S saves a PNG screenshot named after Time.time, scaled by superSize; the canvas is
/// hidden from the shot until S is released.
/// </summary>
[Serializable]
public class screengrab : MonoBehaviour
{
	public int superSize;

	public GameObject canvasObject;

	public screengrab()
	{
		this.superSize = 1;
	}

	public virtual void Start()
	{
	}

	public virtual void LateUpdate()
	{
		if (Input.GetKeyDown("s"))
		{
			this.canvasObject.GetComponent<Canvas>().enabled = false;
			Application.CaptureScreenshot(global::Boo.Lang.Runtime.RuntimeServices.op_Addition(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("Screenshot", Time.time), ".png"), this.superSize);
		}
		if (Input.GetKeyUp("s"))
		{
			this.canvasObject.GetComponent<Canvas>().enabled = true;
		}
	}

	public virtual void Main()
	{
	}
}
