/*
 * Runs the planet picker. initatePlanetSelect spawns eight generated planets in a ring. Update
 * turns the cursor pivot's yaw into a slot index, and ChangePlanet swings the info canvas to that
 * planet and fills in its name, travel time and cell display. Warp saves the chosen planet through
 * SavePlanet, destroys the candidates and starts a timed warp; Update advances the warp's progress
 * bar until EndWarp stops the loop audio and hands off to the cutscene and panel components. The
 * planets array and currentPlanet are shared by all these steps, so SavePlanet must run while the
 * array is still filled.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class planetSelect : MonoBehaviour
{
	public GameObject puppeteerObject;
	public GameObject surfaceGeneratorObject;
	public float scaleMiltiplier;
	public float maxPlanetSize;
	public float minPlanetSize;
	public float maxMoonSize;
	public float minMoonSize;
	public float minMoonCount;
	public float maxMoonCount;
	public float maxMoonOrbit;
	public float minMoonSpeed;
	public float maxMoonSpeed;
	public float maxRingSize;
	public string[] vowelSounds;
	public string[] consonantSounds;
	public int minSylables;
	public int maxSylables;
	public GameObject moonPrefab;
	public GameObject ringPrefab;
	public GameObject snowPrefab;
	public GameObject windPrefab;
	public GameObject shootingStarsPrefab;
	public int ringOdds;
	public int ringRolls;
	public int minTime;
	public int maxTime;
	public GameObject cursorPivotObject;
	/// <summary>
	/// Holds the eight candidate planet GameObjects made by initatePlanetSelect, indexed by the
	/// same slot numbers Update computes; Warp and backClick empty it.
	/// </summary>
	public UnityScript.Lang.Array planets;
	public GameObject planetPrefab;
	public GameObject planetName;
	public GameObject planetTime;
	/// <summary>
	/// Index into planets of the planet on display; Update compares it with the cursor's slot so
	/// ChangePlanet runs only when the slot changes.
	/// </summary>
	public int currentPlanet;
	public GameObject canvasObject;
	public bool planetSelectionOngoing;
	/// <summary>
	/// Canvas local position captured in Awake and restored before each rotation, so turns do not
	/// stack.
	/// </summary>
	private Vector3 canvasStartPosition = new Vector3(0, 0, 0);
	public Sprite[] cellIcons;
	public string[] cellNameStrings;
	public string[] cellPlusStrings;
	/// <summary>
	/// Localized names in the same order as cellNameStrings, read at index cell - 1 in
	/// ChangePlanet.
	/// </summary>
	public UnityScript.Lang.Array cellNameLocalizedStrings;
	public UnityEngine.UI.Image cellIconSlot;
	public GameObject cellTextSlot;
	public GameObject cellMultiplierSlot;
	public GameObject cellContainer;
	public GameObject[] hideWhenWarping;
	public GameObject[] showWhenWarping;
	public bool warping;
	/// <summary>
	/// Seconds on the Time.time clock; warpStart and warpDuration together give the fill fraction
	/// in Update.
	/// </summary>
	public float warpStart;
	public float warpDuration;
	public UnityEngine.UI.Image warpFill;
	public AudioController audioControllerScript;

	public virtual void Awake()
	{
		planets = new UnityScript.Lang.Array();
		canvasStartPosition = canvasObject.transform.localPosition;
	}
	public virtual void Start()
	{
	}
	public virtual void Update()
	{
		if (!warping)
		{
			if (planetSelectionOngoing)
			{
				// Each slot spans 36 degrees, offset by 27. Yaw 0 gives 27/36 + 1 = 1.75,
				// truncated to 1; yaw 90 gives 4; yaw 300 gives 10. Since eulerAngles.y lies in
				// [0, 360), the raw value ranges from 1 to 11.
				int slot = (int)((cursorPivotObject.transform.eulerAngles.y + 27) / 36 + 1);
				// Folds raw values above 7 into the eight planet indices 0 to 7: 8 becomes 7, 9
				// and 10 become 0, and 11 becomes 1.
				if (slot == 8)
				{
					slot = 7;
				}
				if (slot == 9)
				{
					slot = 0;
				}
				if (slot == 10)
				{
					slot = 0;
				}
				if (slot == 11)
				{
					slot = 1;
				}
				if (currentPlanet != slot)
				{
					ChangePlanet(slot);
				}
			}
			return;
		}
		// The fill runs from 0 to 1 over warpDuration; for example, 1.5 s into a 3 s warp gives
		// 0.5.
		warpFill.fillAmount = (Time.time - warpStart) / warpDuration;
		// Ends only once the time is strictly past warpStart + warpDuration; warping is cleared
		// first, so EndWarp runs once per warp.
		if (!(Time.time <= warpDuration + warpStart))
		{
			warping = false;
			EndWarp();
		}
	}
	public virtual void EndWarp()
	{
		AudioController.Play("ShipInterior_WarpDrive_End_L", new Vector3(-2, 2, 0), audioControllerScript.gameObject.transform);
		AudioController.Play("ShipInterior_WarpDrive_End_R", new Vector3(2, 2, 0), audioControllerScript.gameObject.transform);
		AudioController.Stop("ShipInterior_WarpDrive_Loop_F");
		AudioController.Stop("ShipInterior_WarpDrive_Loop_B");
		AudioController.Stop("ShipInterior_WarpDrive_Loop_L");
		AudioController.Stop("ShipInterior_WarpDrive_Loop_R");
		AudioController.Stop("ShipInterior_WarpDrive_Loop_Btm");
		// Resets the canvas before the panel and cutscene components react. The cutscene is set up
		// first, so the cutscene panel reads this landing's flags, not the previous cutscene's.
		endPlanetSelect();
		((triggerCutscene)gameObject.GetComponent(typeof(triggerCutscene))).Press();
		((movePanel)gameObject.GetComponent(typeof(movePanel))).Press();
	}
	public virtual void Warp()
	{
		AudioController.Play("ShipInterior_WarpDrive_Start_L", new Vector3(-2, 2, 0), audioControllerScript.gameObject.transform);
		AudioController.Play("ShipInterior_WarpDrive_Start_R", new Vector3(2, 2, 0), audioControllerScript.gameObject.transform);
		AudioController.Play("ShipInterior_WarpDrive_Loop_F", new Vector3(0, 2, 2), audioControllerScript.gameObject.transform);
		AudioController.Play("ShipInterior_WarpDrive_Loop_B", new Vector3(0, 2, -2), audioControllerScript.gameObject.transform);
		AudioController.Play("ShipInterior_WarpDrive_Loop_L", new Vector3(-2, 2, 0), audioControllerScript.gameObject.transform);
		AudioController.Play("ShipInterior_WarpDrive_Loop_R", new Vector3(2, 2, 0), audioControllerScript.gameObject.transform);
		AudioController.Play("ShipInterior_WarpDrive_Loop_Btm", new Vector3(0, 0, 0), audioControllerScript.gameObject.transform);
		warping = true;
		for (int i = 0; i < showWhenWarping.Length; i++)
		{
			showWhenWarping[i].SetActive(true);
		}
		for (int j = 0; j < hideWhenWarping.Length; j++)
		{
			hideWhenWarping[j].SetActive(false);
		}
		// Must come before the destroy loop, because SavePlanet reads planets[currentPlanet].
		SavePlanet();
		for (int k = 0; k < planets.length; k++)
		{
			object planetEntry = planets[k];
			// Entries in the UnityScript Array are untyped, so each one is coerced to Object
			// before it is destroyed.
			if (!(planetEntry is Object))
			{
				planetEntry = Boo.Lang.Runtime.RuntimeServices.Coerce(planetEntry, typeof(Object));
			}
			Object.Destroy((Object)planetEntry);
		}
		planets = new UnityScript.Lang.Array();
		warping = true;
		warpStart = Time.time;
		warpFill.fillAmount = 0;
		((capsuleSkybox)((capsuleScript)((surfaceGenerator)surfaceGeneratorObject.GetComponent(typeof(surfaceGenerator))).capsuleObject.GetComponent(typeof(capsuleScript))).skyboxObject.GetComponent(typeof(capsuleSkybox))).GoWarp();
	}
	/// <summary>
	/// Discards the candidates and stops selection, without saving and without resetting the
	/// canvas.
	/// </summary>
	public virtual void backClick()
	{
		for (int i = 0; i < planets.length; i++)
		{
			object planetEntry = planets[i];
			if (!(planetEntry is Object))
			{
				planetEntry = Boo.Lang.Runtime.RuntimeServices.Coerce(planetEntry, typeof(Object));
			}
			Object.Destroy((Object)planetEntry);
		}
		planets = new UnityScript.Lang.Array();
		planetSelectionOngoing = false;
	}
	public virtual void initatePlanetSelect()
	{
		// Localizes each cell name by setting the term on the on-screen cell text's Localize
		// component and reading the Text back, so that component serves as the translator.
		cellNameLocalizedStrings = new UnityScript.Lang.Array();
		int i;
		for (i = 0; i < cellNameStrings.Length; i++)
		{
			cellTextSlot.GetComponent<I2.Loc.Localize>().SetTerm(cellNameStrings[i], cellNameStrings[i]);
			cellNameLocalizedStrings.Push(((UnityEngine.UI.Text)cellTextSlot.GetComponent(typeof(UnityEngine.UI.Text))).text);
		}
		warping = false;
		int j;
		for (j = 0; j < showWhenWarping.Length; j++)
		{
			showWhenWarping[j].SetActive(false);
		}
		for (int k = 0; k < hideWhenWarping.Length; k++)
		{
			hideWhenWarping[k].SetActive(true);
		}
		planetSelectionOngoing = true;
		currentPlanet = 0;
		planets = new UnityScript.Lang.Array();
		// Temporary pivot at the world origin. Each planet starts at (0, 2.1, 1), swings around
		// the pivot, then is unparented so the pivot can be destroyed at the end.
		GameObject pivot = new GameObject();
		for (int l = 0; l < 8; l++)
		{
			GameObject newPlanet = (GameObject)Instantiate(planetPrefab, new Vector3(0, 2.1f, 1), Quaternion.identity);
			((planetScript)newPlanet.GetComponent(typeof(planetScript))).planetPanelObject = this.gameObject;
			newPlanet.transform.parent = pivot.transform;
			// The planet is parented after the earlier turns, so only this turn moves it: planet l
			// sits at 36*(l-1) degrees, the slot ChangePlanet faces.
			pivot.transform.Rotate(new Vector3(0, 36 * (l - 1), 0));
			newPlanet.transform.parent = null;
			((planetScript)newPlanet.GetComponent(typeof(planetScript))).GeneratePlanet();
			// Shrinks each generated planet to a fifth of its size for the picker.
			newPlanet.transform.localScale = newPlanet.transform.localScale * 0.2f;
			planets.Push(newPlanet);
		}
		// Shows slot 0 first, matching the reset of currentPlanet above.
		ChangePlanet(0);
		Object.Destroy((Object)pivot);
	}
	public virtual void endPlanetSelect()
	{
		planetSelectionOngoing = false;
		canvasObject.transform.localPosition = canvasStartPosition;
		canvasObject.transform.rotation = Quaternion.identity;
	}
	public virtual void ChangePlanet(int planetNumber)
	{
		// Resets the canvas pose first, so RotateAround starts from the saved pose: planet 0 turns
		// it by -36 degrees and planet 3 by 72.
		canvasObject.transform.rotation = Quaternion.identity;
		canvasObject.transform.localPosition = canvasStartPosition;
		canvasObject.transform.RotateAround(Vector3.zero, Vector3.up, (planetNumber - 1) * 36);
		currentPlanet = planetNumber;
		object planetEntry = planets[currentPlanet];
		if (!(planetEntry is GameObject))
		{
			planetEntry = Boo.Lang.Runtime.RuntimeServices.Coerce(planetEntry, typeof(GameObject));
		}
		GameObject planet = (GameObject)planetEntry;
		planetScript planetScript = (planetScript)planet.GetComponent(typeof(planetScript));
		// A cell value of 0 hides the cell display. Any other value k reads index k - 1 of
		// cellIcons, cellNameLocalizedStrings and cellPlusStrings, so k must not exceed their
		// lengths.
		if (planetScript.cell == 0)
		{
			cellContainer.SetActive(false);
		}
		else
		{
			cellContainer.SetActive(true);
			cellIconSlot.sprite = cellIcons[planetScript.cell - 1];
			UnityEngine.UI.Text cellText = (UnityEngine.UI.Text)cellTextSlot.GetComponent(typeof(UnityEngine.UI.Text));
			object cellName = cellNameLocalizedStrings[planetScript.cell - 1];
			if (!(cellName is string))
			{
				cellName = Boo.Lang.Runtime.RuntimeServices.Coerce(cellName, typeof(string));
			}
			cellText.text = (string)cellName;
			((UnityEngine.UI.Text)cellMultiplierSlot.GetComponent(typeof(UnityEngine.UI.Text))).text = cellPlusStrings[planetScript.cell - 1];
		}
		((UnityEngine.UI.Text)planetName.GetComponent(typeof(UnityEngine.UI.Text))).text = planetScript.nameOfPlanet;
		((UnityEngine.UI.Text)planetTime.GetComponent(typeof(UnityEngine.UI.Text))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition(planetScript.travelTime, string.Empty);
	}
	public virtual void SavePlanet()
	{
		object planetEntry = planets[currentPlanet];
		if (!(planetEntry is GameObject))
		{
			planetEntry = Boo.Lang.Runtime.RuntimeServices.Coerce(planetEntry, typeof(GameObject));
		}
		GameObject planet = (GameObject)planetEntry;
		planetScript planetScript = (planetScript)planet.GetComponent(typeof(planetScript));
		// Every save key is suffixed with the active save slot number; for example, "playerYear"
		// with slot 2 becomes "playerYear2".
		int currentSaveData = ((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).currentSaveData;
		ES2.Save<int>(0, Boo.Lang.Runtime.RuntimeServices.op_Addition("playerScoreInLevel", currentSaveData));
		ES2.Save<int>(planetScript.cell, Boo.Lang.Runtime.RuntimeServices.op_Addition("currentTrigger", currentSaveData));
		// Adds the chosen planet's travel time to the stored year; for example, year 40 plus
		// travel time 12 stores 52.
		ES2.Save<int>(ES2.Load<int>(Boo.Lang.Runtime.RuntimeServices.op_Addition("playerYear", currentSaveData)) + planetScript.travelTime, Boo.Lang.Runtime.RuntimeServices.op_Addition("playerYear", currentSaveData));
		// Read before loadSaveData is called below; the level is part of the planet data file
		// name.
		int level = ES2.Load<int>(Boo.Lang.Runtime.RuntimeServices.op_Addition("playerLevel", currentSaveData));
		// Needs at least one moon; that moon's first child supplies the saved moon size.
		object moonEntry = planetScript.moons[0];
		if (!(moonEntry is GameObject))
		{
			moonEntry = Boo.Lang.Runtime.RuntimeServices.Coerce(moonEntry, typeof(GameObject));
		}
		GameObject moon = (GameObject)moonEntry;
		GameObject moonStructure = moon.transform.GetChild(0).gameObject;
		((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).loadSaveData();
		// The file name is slot, then "planetData", then level; slot 2 at level 5 gives
		// "2planetData5".
		ES2Writer writer = ES2Writer.Create(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(currentSaveData, "planetData"), level));
		writer.Write(planetScript.nameOfPlanet, "planetName");
		writer.Write(planetScript.travelTime, "travelTime");
		writer.Write(planetScript.transform.localScale.x, "planetSize");
		writer.Write(planetScript.weather, "planetWeather");
		// With no rings, a ring size of 0 is stored; ringColor is written either way, so that key
		// always exists.
		if (planetScript.rings.length > 0)
		{
			object ringEntry = planetScript.rings[0];
			if (!(ringEntry is GameObject))
			{
				ringEntry = Boo.Lang.Runtime.RuntimeServices.Coerce(ringEntry, typeof(GameObject));
			}
			GameObject ring = (GameObject)ringEntry;
			writer.Write(ring.transform.localScale.x, "ringSize");
			writer.Write(planetScript.ringColor, "ringColor");
		}
		else
		{
			writer.Write(0f, "ringSize");
			writer.Write(planetScript.ringColor, "ringColor");
		}
		writer.Write(moonStructure.transform.localScale.x, "moonSize");
		writer.Write(planetScript.rings.length, "ringCount");
		writer.Write(planetScript.moons.length, "moonCount");
		writer.Write(planetScript.planetColor, "planetColor");
		writer.Write(planetScript.moonColor, "moonColor");
		// Integer Random.Range excludes its upper bound, so rockType and rockSize fall in 0 to 3
		// and ringType in 0 to 2.
		writer.Write(Random.Range(0, 4), "rockType");
		writer.Write(Random.Range(0, 3), "ringType");
		writer.Write(Random.Range(0, 4), "rockSize");
		// Save commits the queued writes, and Dispose then releases the writer.
		writer.Save();
		writer.Dispose();
	}
	public virtual void Main()
	{
	}
}
