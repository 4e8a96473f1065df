/*
 * Switches a surface scene between cutscene and play modes. In cutscene mode it deactivates every
 * object in invisibleInCutscene and kills the plant. Otherwise it reactivates them and starts the
 * lander's idle.
 */
using UnityEngine;

public class surfaceScript : MonoBehaviour {
    public GameObject[] invisibleInCutscene;
    public GameObject[] plantrEffects;
    public GameObject plantObject;
    public idleLander landerScript;
    public GameObject skyboxObject;

    // Use this for initialization
    public virtual void Start() {

    }
	
    // Update is called once per frame
    public virtual void Update() {

    }

	public virtual void SetupSurface (bool isCutscene)
	{
		if(isCutscene)
		{
			for (int i = 0; i < invisibleInCutscene.Length; i++)
			{
				var partObject = invisibleInCutscene[i];

				partObject.SetActive(false);

			}
			var plantScript = plantObject.GetComponent<plantScript>();
			plantScript.KillPlant(false,false);
		}else
		{
			// Both branches walk the same array, so the set hidden during cutscenes is exactly the
			// set shown otherwise.
			for (int i = 0; i < invisibleInCutscene.Length; i++)
			{
				var partObject = invisibleInCutscene[i];

				partObject.SetActive(true);

			}
			landerScript.newIdle();
		}
	}
}
