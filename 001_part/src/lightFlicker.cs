/*
 * Keeps the light dark until Time.time passes startTime, which defaults to 1.1 seconds. After that
 * its intensity follows Perlin noise sampled at five times game time, which gives values of
 * roughly 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class lightFlicker : MonoBehaviour
{
	Light  lightObject;
	public float startTime;
	
	public lightFlicker()
	{
		startTime = 1.1f;
	}
	public virtual void Start()
	{
		lightObject = gameObject.GetComponent<Light>();
		lightObject.intensity = 0.0f;
	}
	public virtual void Update()
	{
		if(Time.time > startTime)
			lightObject.intensity = Mathf.PerlinNoise(Time.time * 5, 0);
	}
}
