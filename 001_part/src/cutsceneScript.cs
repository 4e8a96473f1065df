/*
 * Runs one timed cutscene segment on behalf of a cutsceneHandler. Start plays any flagged
 * voice-over, then begins at once when interactionsAvailable is empty, or stays paused until
 * BeginCutscene is called. While unpaused, Update fires the optional hand animation once after
 * handAnimationCue seconds. After duration seconds it stops every cutsceneAudio on this object,
 * hands over to the handler to start nextCutscene or end, and destroys itself. Capsule segments
 * also drive the capsule skybox: a state switch in Start when the segment waits, and land or
 * takeoff colours and animations in BeginCutscene.
 */
using UnityEngine;

[System.Serializable]
public class cutsceneScript : MonoBehaviour {
    public GameObject cutsceneHandlerObject;
    public int environmentType = 0; //0 == default, 1 == capsule, 2 == external

    public int capsuleSkyBoxChange = 0; // 0 = none, 1 = out to space, 2 = back to land

    /// <summary>
    /// Seconds counted from startTime, which BeginCutscene sets.
    /// </summary>
    public float duration = 4;
    private float startTime;
    public int[] interactionsAvailable;
    public int interactionsUsed = 0;
    /// <summary>
    /// Null makes this the last segment, so the handler's EndCutscene is called instead of
    /// StartNextCutscene.
    /// </summary>
    public GameObject nextCutscene;

    public bool paused = true;

    public string handAnimation = "";
    public float handAnimationCue = 0;
    private bool handAnimPlayed = false;
    public GameObject externalObject;

    public string titleID;
    public string[] interactionDescriptionIDs;

    public voHandler voHandlerScript;

    public bool landingVO = false;
    public bool takeoffVO = false;
    public bool leakVO = false;
    public bool asteroidsVO = false;

    public string musicString;

    public void Start () {
        // Start reads voHandlerScript from the handler, so cutsceneHandlerObject must be assigned
        // before this object starts; BeginCutscene also uses it for the landing line.
        voHandlerScript = (cutsceneHandlerObject.GetComponent(typeof(cutsceneHandler)) as cutsceneHandler).voHandlerScript;
        if(takeoffVO) {
            voHandlerScript.PlayTakeOffVO();
        }

        if(leakVO) {
            voHandlerScript.PlayAirLeakVO();
        }

        if(asteroidsVO) {
            voHandlerScript.PlayAsteroidVO();
        }


        paused = true;
        if (interactionsAvailable.Length == 0) {
            BeginCutscene();
            //get external object, move it
            if(externalObject != null) {
                // With no interactions the external object slides 3 units down in local space over
                // 2 seconds, for example from local y 5 to 2.
                iTween.MoveTo(externalObject, iTween.Hash("position", externalObject.transform.localPosition - new Vector3(0, 3, 0), "islocal", true, "time", 2, "delay", 0));
            }


        } else if(environmentType == 1) {
            // This skybox switch runs only for capsule segments that have interactions and so wait
            // paused.
            if(capsuleSkyBoxChange == 1) {
                (((((cutsceneHandlerObject.GetComponent(typeof(cutsceneHandler)) as cutsceneHandler).puppeteerObject.GetComponent(typeof(puppeteer)) as puppeteer).surfaceGeneratorObject.GetComponent(typeof(surfaceGenerator)) as surfaceGenerator).capsuleSkyboxObject.GetComponent(typeof(capsuleSkybox)) as capsuleSkybox)).InSpace();
            } else if(capsuleSkyBoxChange == 2) {
                (((((cutsceneHandlerObject.GetComponent(typeof(cutsceneHandler)) as cutsceneHandler).puppeteerObject.GetComponent(typeof(puppeteer)) as puppeteer).surfaceGeneratorObject.GetComponent(typeof(surfaceGenerator)) as surfaceGenerator).capsuleSkyboxObject.GetComponent(typeof(capsuleSkybox)) as capsuleSkybox)).OnLand();
            }
        }
    }

    public void Update () {
        if(!paused) {
            // A cue of 0 plays the animation on the first unpaused frame; handAnimPlayed keeps it
            // to a single play.
            if(Time.time >= startTime+handAnimationCue) {
                if(handAnimation != "") {
                    if(!handAnimPlayed) {
                        (cutsceneHandlerObject.GetComponent(typeof(cutsceneHandler)) as cutsceneHandler).playHandAnimation(handAnimation);
                        handAnimPlayed = true;
                    }
                }
            }
            // If BeginCutscene ran at time 10 with the default duration of 4, the segment ends on
            // the first frame where Time.time is at least 14.
            if(Time.time >= startTime+duration) {
            	Component[] audios=GetComponents(typeof(cutsceneAudio));
					foreach(cutsceneAudio cs in audios) {
						cs.KillSound();
					}
                // Both branches destroy this object after the hand-off, so Update never runs the
                // end step twice.
                if(nextCutscene == null) {
                    (cutsceneHandlerObject.GetComponent(typeof(cutsceneHandler)) as cutsceneHandler).EndCutscene();
                    Destroy(gameObject);
                } else {
                    (cutsceneHandlerObject.GetComponent(typeof(cutsceneHandler)) as cutsceneHandler).StartNextCutscene(nextCutscene);
                    Destroy(gameObject);
                }
            }
        }
    }


    public void BeginCutscene () {
        if(landingVO) {
            voHandlerScript.PlayLandVO();
        }

        Component[] audios=GetComponents(typeof(cutsceneAudio));
            foreach(cutsceneAudio cs in audios) {
                // Only audio components marked waitsForInteraction are started here.
                if(cs.waitsForInteraction) {
                    cs.PlaySound();
                }
            }

        paused = false;
        // Both timers in Update count from this moment, not from when the object was created.
        startTime = Time.time;
        if(environmentType == 1) {
            if(capsuleSkyBoxChange == 1) {
                (((((cutsceneHandlerObject.GetComponent(typeof(cutsceneHandler)) as cutsceneHandler).puppeteerObject.GetComponent(typeof(puppeteer)) as puppeteer).surfaceGeneratorObject.GetComponent(typeof(surfaceGenerator)) as surfaceGenerator).capsuleSkyboxObject.GetComponent(typeof(capsuleSkybox)) as capsuleSkybox)).UpdateSurfaceColours();
                (((((cutsceneHandlerObject.GetComponent(typeof(cutsceneHandler)) as cutsceneHandler).puppeteerObject.GetComponent(typeof(puppeteer)) as puppeteer).surfaceGeneratorObject.GetComponent(typeof(surfaceGenerator)) as surfaceGenerator).capsuleSkyboxObject.GetComponent(typeof(capsuleSkybox)) as capsuleSkybox)).TriggerLandAnimation(5);
            }

            if(capsuleSkyBoxChange == 2) {
                (((((cutsceneHandlerObject.GetComponent(typeof(cutsceneHandler)) as cutsceneHandler).puppeteerObject.GetComponent(typeof(puppeteer)) as puppeteer).surfaceGeneratorObject.GetComponent(typeof(surfaceGenerator)) as surfaceGenerator).capsuleSkyboxObject.GetComponent(typeof(capsuleSkybox)) as capsuleSkybox)).UpdateSurfaceColours();
                (((((cutsceneHandlerObject.GetComponent(typeof(cutsceneHandler)) as cutsceneHandler).puppeteerObject.GetComponent(typeof(puppeteer)) as puppeteer).surfaceGeneratorObject.GetComponent(typeof(surfaceGenerator)) as surfaceGenerator).capsuleSkyboxObject.GetComponent(typeof(capsuleSkybox)) as capsuleSkybox)).TriggerTakeOffAnimation(5);
            }
        }
    }
}
