/*
 * Plays voice lines in rotation and shows a localized subtitle for each. Five categories each keep
 * a saved index. Awake seeds any missing index with a random start. Each Play method plays the
 * line at that index, shows the term prefix_index, advances the index with wraparound, and saves
 * it. A line starts only when no "vo" audio is playing. FixedUpdate hides the subtitle once voice
 * audio stops, and Update then fades the text and quotes out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using UnityEngine.UI;

public class voHandler : MonoBehaviour
{

    public string[] takeOffStrings;
    public string[] landStrings;
    public string[] asteroidStrings;
    public string[] airLeakStrings;
    public string[] completeStrings;
    public AudioController audioControllerScript;
    public GameObject subtitleText;
    public UnityEngine.UI.Image quoteLeft;
    public UnityEngine.UI.Image quoteRight;
    private bool isShowingSubtitle;
    /// <summary>
    /// While true, Update lowers the text and quote alpha each frame until the text reaches zero.
    /// </summary>
    public bool fadeSubtitle;
    private UnityEngine.UI.Text subtitleTextText;
    private I2.Loc.Localize subtitleTextLocalize;


    // Use this for initialization
    public virtual void Awake()
    {
        // Hiding first starts a fade, so any subtitle text present at load fades out, while the
        // quotes switch off at once.
        HideSubtitle();

        // Integer Random.Range(0, n) gives 0 to n-1, so each seeded start index is valid for its
        // array.
        if (ES2.Exists("nextTakeOffString"))
        {
        }
        else
            ES2.Save(Random.Range(0, takeOffStrings.Length), "nextTakeOffString");

        if (ES2.Exists("nextLandString"))
        {
        }
        else
            ES2.Save(Random.Range(0, landStrings.Length), "nextLandString");

        if (ES2.Exists("nextAsteroidString"))
        {
        }
        else
            ES2.Save(Random.Range(0, asteroidStrings.Length), "nextAsteroidString");

        if (ES2.Exists("nextAirLeakString"))
        {
        }
        else
            ES2.Save(Random.Range(0, airLeakStrings.Length), "nextAirLeakString");
        if (ES2.Exists("nextCompleteString"))
        {
        }
        else
            ES2.Save(Random.Range(0, completeStrings.Length), "nextCompleteString");
		subtitleTextText = subtitleText.GetComponent<UnityEngine.UI.Text>();
		subtitleTextLocalize = subtitleText.GetComponent<I2.Loc.Localize>();
    }

    public virtual void FixedUpdate()
    {
        if (isShowingSubtitle && isCoastClear())
            HideSubtitle();
    }

    // Update is called once per frame
    public virtual void Update()
    {
        //fade out subtitle
        if (fadeSubtitle)
        {
            // Alpha drops by deltaTime/3 per frame, so a fully opaque subtitle fades out in about
            // three seconds.
            subtitleTextText.color = new Color(subtitleTextText.color.r, subtitleTextText.color.g, subtitleTextText.color.b, subtitleTextText.color.a - (Time.deltaTime / 3.0f));
            quoteLeft.color = new Color(quoteLeft.color.r, quoteLeft.color.g, quoteLeft.color.b, quoteLeft.color.a - (Time.deltaTime / 3.0f));
            quoteRight.color = new Color(quoteRight.color.r, quoteRight.color.g, quoteRight.color.b, quoteRight.color.a - (Time.deltaTime / 3.0f));

            // Only the text's alpha ends the fade; the quotes are set to zero along with it, and
            // the text is then disabled.
            if (subtitleTextText.color.a <= 0)
            {
                fadeSubtitle = false;
                subtitleTextText.color = new Color(subtitleTextText.color.r, subtitleTextText.color.g, subtitleTextText.color.b, 0);
                quoteLeft.color = new Color(quoteLeft.color.r, quoteLeft.color.g, quoteLeft.color.b, 0);
                quoteRight.color = new Color(quoteRight.color.r, quoteRight.color.g, quoteRight.color.b, 0);
                subtitleTextText.enabled = false;
            }

        }
    }

	public virtual bool isCoastClear(){
		// Returns false if any playing audio object is in the "vo" category; an empty list counts
		// as clear.
		var list = AudioController.GetPlayingAudioObjects(false);
		bool coastClear = true;
		for (int i = 0; i < list.Count; i++)
		{
			if(list[i].category.Name == "vo")
				coastClear = false;
		}
		return coastClear;

	}

    public virtual void ShowSubtitle(string tag)
    {
        isShowingSubtitle = true;
        quoteLeft.enabled = true;
        quoteRight.enabled = true;
        quoteLeft.color = new Color(quoteLeft.color.r, quoteLeft.color.g, quoteLeft.color.b, 1);
        quoteRight.color = new Color(quoteRight.color.r, quoteRight.color.g, quoteRight.color.b, 1);
        subtitleTextText.enabled = true;
        subtitleTextText.color = new Color(subtitleTextText.color.r, subtitleTextText.color.g, subtitleTextText.color.b, 1);
        // The tag is passed as both arguments of SetTerm; for example, "land_2" is the third
        // landing line.
        subtitleText.GetComponent<I2.Loc.Localize>().SetTerm(tag, tag);
		// Clearing fadeSubtitle stops any fade in progress, so the restored full alpha holds.
		fadeSubtitle = false;
    }

    public virtual void HideSubtitle()
    {
        isShowingSubtitle = false;
        quoteLeft.enabled = false;
        quoteRight.enabled = false;
        // Hiding turns the quote images off at once but only starts the text fade, which Update
        // completes.
        fadeSubtitle = true;
    }

    public virtual void PlayTakeOffVO()
    {
		if(isCoastClear())
		{
        //get next part of string and save
        var takeOffInt = ES2.Load<int>("nextTakeOffString");
        AudioController.Play(takeOffStrings[takeOffInt], new Vector3(0, 2, 0), transform);
        ShowSubtitle("takeoff_" + takeOffInt);
        takeOffInt++;
        if (takeOffInt >= takeOffStrings.Length)
            takeOffInt = 0;
        ES2.Save(takeOffInt, "nextTakeOffString");
        }
    }

    public virtual void PlayLandVO()
    {
	if(isCoastClear()) {
        //get next part of string and save
        var landInt = ES2.Load<int>("nextLandString");
        AudioController.Play(landStrings[landInt], new Vector3(0, 2, 0), transform);
        ShowSubtitle("land_" + landInt);
        landInt++;
        if (landInt >= landStrings.Length)
            landInt = 0;
        ES2.Save(landInt, "nextLandString");
    }
    }

    public virtual void PlayAsteroidVO()
    {
	if(isCoastClear()) {
        //get next part of string and save
        var asteroidInt = ES2.Load<int>("nextAsteroidString");
        AudioController.Play(asteroidStrings[asteroidInt], new Vector3(0, 2, 0), transform);
        ShowSubtitle("asteroids_" + asteroidInt);
        asteroidInt++;
        if (asteroidInt >= asteroidStrings.Length)
            asteroidInt = 0;
        ES2.Save(asteroidInt, "nextAsteroidString");
    }
    }

    public virtual void PlayAirLeakVO()
    {
	if(isCoastClear()) {
        //get next part of string and save
        var airLeakInt = ES2.Load<int>("nextAirLeakString");
        AudioController.Play(airLeakStrings[airLeakInt], new Vector3(0, 2, 0), transform);
        ShowSubtitle("leak_" + airLeakInt);
        airLeakInt++;
        if (airLeakInt >= airLeakStrings.Length)
            airLeakInt = 0;
        ES2.Save(airLeakInt, "nextAirLeakString");
    }
    }


    /// <summary>
    /// This is a coroutine and must be started with StartCoroutine; it waits one second before
    /// checking for playing voice audio.
    /// </summary>
    public virtual IEnumerator PlayCompleteVO()
    {
        yield return new WaitForSeconds(1f);
	if(isCoastClear()) {

        //get next part of string and save
        var completeInt = ES2.Load<int>("nextCompleteString");
        AudioController.Play(completeStrings[completeInt], new Vector3(0, 2, 0), transform);
        ShowSubtitle("complete_" + completeInt);
        completeInt++;
        if (completeInt >= completeStrings.Length)
            completeInt = 0;
        ES2.Save(completeInt, "nextCompleteString");

    }
    }

    /// <summary>
    /// Plays the named line immediately without the voice check, uses the same string as the
    /// subtitle term, and leaves the rotation indices untouched.
    /// </summary>
    public virtual void PlaySpecificVO(string line)
    {
        AudioController.Play(line, new Vector3(0, 2, 0), transform);
        ShowSubtitle(line);
    }
}
