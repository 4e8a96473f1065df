/*
 * Drives a skybox material through three modes picked by state: 0 scrolls the star texture
 * sideways, 1 swaps in a stretched warp texture that scrolls vertically, and 2 holds a raised sky
 * tint. Start applies the mode for the serialized state. Landing and take-off tween the _skyTint
 * shader value between 0 and 1.3 through LandingStep. Update scrolls the texture only while the
 * current tint equals its target.
 */
using UnityEngine;
using System.Linq;
using System.IO;

[System.Serializable]
public class capsuleSkybox : MonoBehaviour
{
	public Material skyMaterial;
	/// <summary>
	/// Mode read by Start and Update. AtWarp and OnLand never set it, so their callers must set it
	/// themselves.
	/// </summary>
	public int state = 0;
	public Vector2 starFieldOffset;
	public GameObject puppeteerObject;

	/// <summary>
	/// Update compares these two, so every mode method sets both to the same value so that
	/// scrolling can resume.
	/// </summary>
	private float targetSkyTint;
	private float currentSkyTint;
	private float transitionDuration;
	private float transitionStart;

	public Texture starTexture;
	public Texture warpTexture;

	public void Start()
	{

		skyMaterial.SetTexture("_MainTex",starTexture);
		starFieldOffset = new Vector2(0,0);
		skyMaterial.SetTextureOffset("_MainTex",starFieldOffset);
		if(state == 0)
		{
			UpdateSurfaceColours();InSpace();
		}
		else if(state == 1)
		{
			AtWarp();
		}
		else if(state == 2)
		{
			// Land mode keeps the star texture that Start assigned, because OnLand sets no
			// texture.
			UpdateSurfaceColours();
			OnLand();
		}

	}


	public void GoWarp()
	{
		state = 1;
		AtWarp();
	}


	public void AtWarp()
	{
		skyMaterial.SetFloat("_skyTint",0);
		skyMaterial.SetTexture("_MainTex",warpTexture);
		// With a vertical scale of 0.02, one fiftieth of the texture spans the sky. Update's
		// offset gain of 1 per second therefore passes fifty such spans each second.
		skyMaterial.SetTextureScale("_MainTex", new Vector2(1,0.02f));
		targetSkyTint = 0;
		currentSkyTint = 0;
	}

	public void InSpace()
	{
		skyMaterial.SetFloat("_skyTint",0);
		skyMaterial.SetTexture("_MainTex",starTexture);
		starFieldOffset = new Vector2(0,0);
		state = 0;
		skyMaterial.SetTextureScale("_MainTex",new Vector2(1,1));
		targetSkyTint = 0;
		currentSkyTint = 0;
	}
	public void OnLand()
	{
		skyMaterial.SetFloat("_skyTint",1.3f);
		skyMaterial.SetTextureScale("_MainTex",new Vector2(1,1));
		targetSkyTint = 1.3f;
		currentSkyTint = 1.3f;
	}


	public void Update()
	{
		if(currentSkyTint == targetSkyTint)
		{
			if(state == 0)
			{
				// At 0.05 per second, the offset grows by one full texture width every 20 seconds.
				starFieldOffset.x +=Time.deltaTime * 0.05f;
				skyMaterial.SetTextureOffset("_MainTex",starFieldOffset);
			}
			else if(state == 1)
			{
				
				starFieldOffset.y +=Time.deltaTime * 1;
				skyMaterial.SetTextureOffset("_MainTex",starFieldOffset);
			}
			else if(state == 2)
			{

			}
		}
		else if(currentSkyTint < targetSkyTint)
		{
			

		}
	}
	public void UpdateSurfaceColours()
	{
		int profile = ((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).currentSaveData;
		int lvl = ES2.Load<int>("playerLevel"+profile);
		// A new profile is saved with a score of -1, so it keeps the material's current colours.
		if(ES2.Load<int>("playerScoreInLevel"+profile) != -1)
		{
		Color ringColor = new Color();
		Color planetColor = new Color();
			// Keys put the profile first and the level last, e.g. profile 2 at level 5 gives
			// "2planetData5". Without that entry, separate R, G and B floats are read, with alpha
			// fixed at 1.
			if(ES2.Exists(profile+"planetData"+lvl))
			{
				ES2Reader reader = ES2Reader.Create(profile+"planetData"+lvl);
				ringColor = reader.Read<Color>("ringColor");
				planetColor = reader.Read<Color>("planetColor");
				reader.Dispose();
			}
			else
			{
				ringColor = new Color(ES2.Load<float>(profile+"ringR"+lvl), ES2.Load<float>(profile+"ringG"+lvl), ES2.Load<float>(profile+"ringB"+lvl), 1);
				planetColor = new Color(ES2.Load<float>(profile+"planetR"+lvl), ES2.Load<float>(profile+"planetG"+lvl), ES2.Load<float>(profile+"planetB"+lvl), 1);

			}

			skyMaterial.SetColor("_Color", planetColor);
			skyMaterial.SetColor("_sColor",ringColor);
		}

	}
	public void TriggerLandAnimation(float duration)
	{
		targetSkyTint = 1.3f;
		currentSkyTint = 0;
		transitionStart = Time.time;
		transitionDuration = duration;
		// iTween passes each eased value from 0 to 1.3 to LandingStep over the duration. Update's
		// scrolling pauses while the two tints differ.
		iTween.ValueTo(this.gameObject,iTween.Hash("to",targetSkyTint,"from",currentSkyTint,"time",transitionDuration,"delay",0,"easetype","easeOutBounce","onupdate","LandingStep"));
		
	}

	public void LandingStep(float newValue)
	{
		currentSkyTint = newValue;
		skyMaterial.SetFloat("_skyTint",currentSkyTint);
	}


	public void TriggerTakeOffAnimation(float duration)
	{

		targetSkyTint = 0;
		currentSkyTint = 1.3f;
		transitionStart = Time.time;
		transitionDuration = duration;
			// The same tween runs in reverse, from 1.3 to 0. easeInBack first moves beyond 1.3
			// before falling.
			iTween.ValueTo(this.gameObject,iTween.Hash("to",targetSkyTint,"from",currentSkyTint,"time",transitionDuration,"delay",0,"easetype","easeInBack","onupdate","LandingStep"));
	}

	public void TriggerWarpAnimation()
	{
		state = 1;
		AtWarp();
	}

	public void LeaveWarpAnimation()
	{
		state = 0;
		InSpace();
	}


}
