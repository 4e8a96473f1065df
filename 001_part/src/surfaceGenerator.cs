/*
 * Builds and tears down three scenes: a museum, a ship capsule and a randomised planet surface. It
 * tracks which one is live in currentEnvironment (0, 1, 2). GenerateMuseum and GenerateCapsule
 * return early if their scene is already current. Otherwise they start positional ambience, call
 * the Destroy methods for the other scenes, then instantiate their prefabs and recolour shared
 * materials and render settings. GenerateSurface spawns props and moons straight ahead and spins
 * this object's transform between spawns to scatter them, keeping them in arrays that
 * DestroySurface and DestroyCapsule later empty. ShuffleSurface re-scatters the existing props
 * without rebuilding them.
 */
using UnityEngine;
using UnityScript.Lang;
using System;
using System.Collections.Generic;
using Array = UnityScript.Lang.Array;
[System.Serializable]
public class surfaceGenerator : MonoBehaviour
{
 public Color[] colourPalette;
 public Color primaryColour;
 public Color secondaryColour;
 /// <summary>
 /// Scene code: 0 museum, 1 capsule, 2 surface, as set by the Generate methods. Starting at 100
 /// matches none of them, so the first GenerateMuseum call from Start passes its guard.
 /// </summary>
 public int currentEnvironment = 100;
 public GameObject puppeteerObject;
 public GameObject[] landscapePropPrefabsLine;
 public GameObject[] landscapePropPrefabsSplotch;
 public GameObject[] landscapePropPrefabsMix;
 public GameObject[] snowRockPrefabs;
 /// <summary>
 /// Indexed by the rockSize given to GenerateSurface; each entry's x and y are the min and max of a
 /// random scale factor, applied before the distance falloff.
 /// </summary>
 public Vector2[] landscapePropScaleRanges;
 public float landscapeNearDist = 5f;
 public float cutsceneNearDist = 40f;
 public float landscapeFarDist = 25f;
 /// <summary>
 /// Far props, small close props and moons are kept in these arrays so the Destroy methods and
 /// ShuffleSurface can reach them. After their objects are destroyed they are replaced with new
 /// empty arrays, because Destroy leaves the entries in place.
 /// </summary>
 public Array landscapeProps;
 public Array landscapeSnowProps;
 public Array landscapePropsSmall;
 public int landscapePropsMin = 10;
 public int landscapePropsMax = 20;
 /// <summary>
 /// Each entry is a min/max pair; GenerateSurface picks one entry at random, then a float count
 /// inside it.
 /// </summary>
 public Vector2[] landscapePropCountRanges;
 public int landscapePropCountIndex;
 public AnimationCurve landscapePropScaleFalloff;
 public int closeLandscapePropsMin = 5;
 public int closeLandscapePropsMax = 10;
 public GameObject[] closeLandscapePropPrefabs;
 public float closeLandscapeNearDist;
 public float closeLandscapeFarDist = 5f;
 public GameObject[] smallSnowMoundPrefabs;
 public float maxMoonSize;
 public float minMoonSize;
 public float minMoonCount;
 public float maxMoonCount;
 public GameObject[] moonPrefabs;
 private Array moons;
 public float moonDistance;
 public GameObject cameraObject;
 public GameObject[] additionalCameraObjects;
 public GameObject floor;
 public GameObject floorPrefab;
 public GameObject handHandlerPrefab;
 public GameObject handHandler;
 public Material[] rockMaterials;
 public Material floorMaterial;
 public Material[] moonMaterials;
 public Material skyboxMaterial;
 public Material[] snowRockMaterials;
 public Color atmosphericColor;
 public GameObject museumPrefab;
 private GameObject museumObject;
 public GameObject capsulePrefab;
 public GameObject capsuleObject;
 public GameObject[] capsuleSeasonalPrefab;
 public GameObject capsuleSeasonalObject;
 public bool displaySeasonalObject;
 /// <summary>
 /// Per month (index 0 is January, from DateTime.Month - 1), the first and last day, inclusive, on
 /// which the seasonal capsule prefab appears.
 /// </summary>
 public int[,] seasonalDateRanges;
 public Color capsuleAmbience;
 public Color capsuleRim;
 public GameObject capsuleSkyboxObject;
 public Material[] characterMaterials;
 public Material stemMaterial;
 public GameObject testOrient;
 public Color museumAmbient;
 public GameObject cursorObject;
 public GameObject plantObject;
 /// <summary>
 /// rockSize from the last GenerateSurface call, reused by ShuffleSurface so re-scattered rocks
 /// keep the same scale range.
 /// </summary>
 private int lastRockSize;
 public PlanetWeather[] weatherSeed;
 public GameObject[] cloudPrefabs;
 public GameObject[] ringPrefabs;
 public GameObject shootingStarsPrefab;
 public GameObject snowPrefab;
 public GameObject windPrefab;
 private GameObject skyElement;
 private GameObject weatherObject;
 public Material SnowMoundMaterial;
 private PlanetWeather currentWeather;
 public GameObject[] HorizonLowPrefabs;
 public GameObject[] HorizonHighPrefabs;
 public GameObject HorizonLowObject;
 public GameObject HorizonHighObject;
 public AudioController audioControllerScript;
 public musicHandlerV2 musicHandlerScript;
 /// <summary>
 /// ring + 1 on a non-Earth surface, used to build the ambience clip names; DestroySurface stops
 /// those clips only when this is above zero.
 /// </summary>
 private int whichPlanetAmbience;
/// <summary>
/// Fisher–Yates shuffle in place. Walking down from the end, each slot swaps with a random slot at
/// or before it; the int Range max is exclusive, hence i + 1. Arrays of length 0 or 1 are left as
/// they are.
/// </summary>
public static void  RandomizeBuiltinArray ( object[] arr )
{
for (int i = arr.Length - 1; i > 0; i--)
{
int swapIndex = UnityEngine.Random.Range(0, i + 1);
object temp = arr[i];
arr[i] = arr[swapIndex];
arr[swapIndex] = temp;
}
}
 public virtual void  Awake ()
{
landscapeProps = new Array();
landscapePropsSmall = new Array();
moons = new Array();
// A pair of -1 disables a month, since a day can be at least -1 but never at most -1. So only
// month index 1 (days 11 to 17) and month index 11 (days 1 to 30) can show the seasonal object.
seasonalDateRanges = new int[12, 2];
seasonalDateRanges[0, 0] = -1;
seasonalDateRanges[0, 1] = -1;
seasonalDateRanges[1, 0] = 11;
seasonalDateRanges[1, 1] = 17;
seasonalDateRanges[2, 0] = -1;
seasonalDateRanges[2, 1] = -1;
seasonalDateRanges[3, 0] = -1;
seasonalDateRanges[3, 1] = -1;
seasonalDateRanges[4, 0] = -1;
seasonalDateRanges[4, 1] = -1;
seasonalDateRanges[5, 0] = -1;
seasonalDateRanges[5, 1] = -1;
seasonalDateRanges[6, 0] = -1;
seasonalDateRanges[6, 1] = -1;
seasonalDateRanges[7, 0] = -1;
seasonalDateRanges[7, 1] = -1;
seasonalDateRanges[8, 0] = -1;
seasonalDateRanges[8, 1] = -1;
seasonalDateRanges[9, 0] = -1;
seasonalDateRanges[9, 1] = -1;
seasonalDateRanges[10, 0] = -1;
seasonalDateRanges[10, 1] = -1;
seasonalDateRanges[11, 0] = 1;
seasonalDateRanges[11, 1] = 30;
}
public virtual void  Start ()
{
// currentEnvironment starts at 100, so the museum is built on load.
GenerateMuseum();
}
public virtual void  Update ()
{
}
public virtual void  DestroySurface ()
{
// Only a non-Earth surface set whichPlanetAmbience, so the four directional planet clips are
// stopped only then.
if (whichPlanetAmbience > 0)
{
AudioController.Stop("Planet_Amb_Base_0" + whichPlanetAmbience + "_B");
AudioController.Stop("Planet_Amb_Base_0" + whichPlanetAmbience + "_F");
AudioController.Stop("Planet_Amb_Base_0" + whichPlanetAmbience + "_L");
AudioController.Stop("Planet_Amb_Base_0" + whichPlanetAmbience + "_R");
}
AudioController.Stop("Planet_LongWind");
AudioController.Stop("Planet_ShortWind1");
AudioController.Stop("Planet_ShortWind2");
AudioController.Stop("Gameplay_PlantGrow");
AudioController.Stop("Gameplay_GUI_Timer_Refill");
AudioController.Stop("Intro_CricketAmb_B");
AudioController.Stop("Intro_CricketAmb_L");
AudioController.Stop("Intro_CricketAmb_F");
AudioController.Stop("Intro_CricketAmb_R");
AudioController.Stop("Intro_Takeoff");
// Puts the hose away before the floor goes; the hand object itself stays.
if (handHandler != null)
((handHandleScript) handHandler.GetComponent(typeof(handHandleScript))).HolsterHose();
Destroy(floor);
if (skyElement)
Destroy(skyElement);
// Null slots are skipped. The arrays are rebuilt below, so a second call finds nothing to destroy.
for (int i = 0; i < landscapeProps.length; ++i)
{
if (landscapeProps[i] == null)
{
continue;
}
GameObject landProp = ((GameObject) landscapeProps[i]);
Destroy(landProp);
}

for (int i = 0; i < landscapePropsSmall.length; ++i)
{
if (landscapePropsSmall[i] == null)
{
continue;
}
GameObject landProp = ((GameObject) landscapePropsSmall[i]);
Destroy(landProp);
}

for (int i = 0; i < moons.length; ++i)
{
GameObject moon = ((GameObject) moons[i]);
Destroy(moon);
}
if (weatherObject != null)
{
Destroy(weatherObject);
weatherObject = null;
}
// Fresh arrays stop GenerateSurface and ShuffleSurface from reaching destroyed objects.
landscapeProps = new Array();
landscapePropsSmall = new Array();
moons = new Array();
Destroy(HorizonHighObject);
Destroy(HorizonLowObject);
HorizonHighObject = null;
HorizonLowObject = null;
}
public virtual void  DestroyCapsule ()
{
AudioController.Stop("ShipInterior_Amb_Base_L");
AudioController.Stop("ShipInterior_Amb_Base_R");
AudioController.Stop("ShipInterior_Amb_Base_B");
AudioController.Stop("ShipInterior_Amb_Base_F");
AudioController.Stop("ShipInterior_Engine_Hum");
AudioController.Stop("ShipInterior_Telemetry");
Destroy(capsuleObject);
Destroy(capsuleSeasonalObject);
// Capsule teardown also destroys and clears both prop arrays, so GenerateMuseum and
// GenerateSurface, which call this, leave no props behind.
for (int i = 0; i < landscapeProps.length; ++i)
{
GameObject landProp = ((GameObject) landscapeProps[i]);
Destroy(landProp);
}

for (int i = 0; i < landscapePropsSmall.length; ++i)
{
GameObject landProp = ((GameObject) landscapePropsSmall[i]);
Destroy(landProp);
}

landscapeProps = new Array();
landscapePropsSmall = new Array();
}
public virtual void  DestroyMuseum ()
{
AudioController.Stop("Museum_Amb_Base_L");
AudioController.Stop("Museum_Amb_Base_R");
AudioController.Stop("Museum_Amb_Base_B");
AudioController.Stop("Museum_Amb_Base_F");
AudioController.Stop("Museum_Birds");
AudioController.Stop("Museum_Lights");
AudioController.Stop("Museum_Conversation");
AudioController.Stop("Museum_Footsteps");
Destroy(museumObject);
musicHandlerScript.StopMusic("opening");
}
public virtual void  shufflePalette ()
{
// Re-rolls until the index lies outside 14 to 19, so the primary colour never comes from those
// palette slots.
int primaryColourIndex = 0;
do
primaryColourIndex = UnityEngine.Random.Range(0, colourPalette.Length);while (!(primaryColourIndex <= 13 || primaryColourIndex >= 20));
int secondaryColourIndex = 0;
// Half the time the secondary is roughly opposite on the palette: half the length back, nudged by
// -1, 0 or +1, and wrapped. With 24 colours and primary 5: 5 - 12 + 1 = -6, wrapped to 18.
if (UnityEngine.Random.Range(0, 2) == 0)
{
secondaryColourIndex = primaryColourIndex - colourPalette.Length / 2;
secondaryColourIndex += UnityEngine.Random.Range(-1, 2);
if (secondaryColourIndex < 0)
secondaryColourIndex += colourPalette.Length;
}
else
{
// Otherwise it is a neighbour 2 or 3 steps to either side, wrapped at both ends; e.g. primary 22,
// +3 gives 25, minus 24 gives 1.
int steps = UnityEngine.Random.Range(2, 4);
if (UnityEngine.Random.Range(0, 2) == 0)
steps *= -1;
secondaryColourIndex = primaryColourIndex + steps;
if (secondaryColourIndex < 0)
secondaryColourIndex += colourPalette.Length;
if (secondaryColourIndex >= colourPalette.Length)
secondaryColourIndex -= colourPalette.Length;
}
primaryColour = colourPalette[primaryColourIndex];
secondaryColour = colourPalette[secondaryColourIndex];
}
public virtual void  GenerateMuseum ()
{
// The hand is destroyed even when the museum is already current, before the guard.
Destroy(handHandler);
if (currentEnvironment == 0)
return;
AudioController.Play("Museum_Amb_Base_L", new Vector3(5f, 2f, 0f), audioControllerScript.gameObject.transform);
AudioController.Play("Museum_Amb_Base_R", new Vector3(-5f, 2f, 0f), audioControllerScript.gameObject.transform);
AudioController.Play("Museum_Amb_Base_B", new Vector3(0f, 2f, -5f), audioControllerScript.gameObject.transform);
AudioController.Play("Museum_Amb_Base_F", new Vector3(0f, 2f, 5f), audioControllerScript.gameObject.transform);
AudioController.Play("Museum_Birds", new Vector3(0f, 8f, 0f), audioControllerScript.gameObject.transform);
AudioController.Play("Museum_Lights", new Vector3(3f, 4f, 0f), audioControllerScript.gameObject.transform);
AudioController.Play("Museum_Lights", new Vector3(-3f, 4f, 0f), audioControllerScript.gameObject.transform);
currentEnvironment = 0;
DestroySurface();
DestroyCapsule();
// Fog and ambient light are global render settings, so each scene sets its own.
RenderSettings.fog = true;
RenderSettings.fogColor = Color.grey;
RenderSettings.ambientLight = museumAmbient;
museumObject = Instantiate(museumPrefab, Vector3.zero, Quaternion.identity);
// characterMaterials are shared assets that every scene recolours: here a white body with the
// museum ambient on the rim.
for (int i = 0;characterMaterials.Length > i; ++i)
{
characterMaterials[i].SetColor("_Color", Color.white);
characterMaterials[i].SetColor("_RimColor", museumAmbient);
}
}
public virtual void  InstantiateHandHandler ()
{
// Spawns the hand 1.8 units up and cross-links it with the puppeteer, which stores it as
// handHandler, and with the camera, cursor and orientation objects.
handHandler = Instantiate(handHandlerPrefab, new Vector3(0f, 1.8f, 0f), Quaternion.identity);
((handHandleScript) handHandler.GetComponent(typeof(handHandleScript))).testOrient = testOrient;
((handHandleScript) handHandler.GetComponent(typeof(handHandleScript))).handHUDcanvas = ((puppeteer) puppeteerObject.GetComponent(typeof(puppeteer))).handHUDcanvas;
((puppeteer) puppeteerObject.GetComponent(typeof(puppeteer))).handHandler = handHandler;
((handHandleScript) handHandler.GetComponent(typeof(handHandleScript))).puppeteerObject = puppeteerObject;
((handHandleScript) handHandler.GetComponent(typeof(handHandleScript))).cursorObject = cursorObject;
((handHandleScript) handHandler.GetComponent(typeof(handHandleScript))).cameraObject = cameraObject;
}
public virtual void  GenerateCapsule ( bool isCutscene, bool shouldUpdateSurface )
{
// Already in the capsule: nothing is replayed or rebuilt.
if (currentEnvironment == 1)
return;
AudioController.Play("ShipInterior_Amb_Base_L", new Vector3(-2f, 2f, 0f), audioControllerScript.gameObject.transform);
AudioController.Play("ShipInterior_Amb_Base_R", new Vector3(2f, 2f, 0f), audioControllerScript.gameObject.transform);
AudioController.Play("ShipInterior_Amb_Base_B", new Vector3(0f, 2f, -2f), audioControllerScript.gameObject.transform);
AudioController.Play("ShipInterior_Amb_Base_F", new Vector3(0f, 2f, 2f), audioControllerScript.gameObject.transform);
AudioController.Play("ShipInterior_Engine_Hum", new Vector3(0f, 0f, 0f), audioControllerScript.gameObject.transform);
AudioController.Play("ShipInterior_Telemetry", new Vector3(0f, 2f, 0f), audioControllerScript.gameObject.transform);
{
// Each playing telemetry object is reset to local (0, 2, 2) and swung around the world origin by
// 72 degrees times its order, so the first five sit at 0, 72, 144, 216 and 288 degrees.
List<AudioObject> telemetryObjects = AudioController.GetPlayingAudioObjects("ShipInterior_Telemetry", false);
int telemetryIndex = 0;
foreach (AudioObject ao in telemetryObjects)
{
ao.gameObject.transform.localPosition = new Vector3(0f, 2f, 2f);
ao.gameObject.transform.RotateAround(Vector3.zero, Vector3.up, telemetryIndex * 72);
telemetryIndex++;
}
}
currentEnvironment = 1;
((cameraOrbit) cameraObject.GetComponent(typeof(cameraOrbit))).autoAim = false;
DestroySurface();
DestroyMuseum();
// A new primary/secondary colour pair is rolled each time the capsule is entered.
shufflePalette();
if (handHandler == null)
InstantiateHandHandler();
// The state is written on the prefab's skybox before Instantiate, so the new capsule inherits it.
// It is 0 when the saved playerScoreInLevel for currentSaveData is -1, otherwise 2.
if (ES2.Load<int>("playerScoreInLevel" + ((puppeteer) puppeteerObject.GetComponent(typeof(puppeteer))).currentSaveData) == -1)
((capsuleSkybox) ((capsuleScript) capsulePrefab.GetComponent(typeof(capsuleScript))).skyboxObject.GetComponent(typeof(capsuleSkybox))).state = 0;
else
((capsuleSkybox) ((capsuleScript) capsulePrefab.GetComponent(typeof(capsuleScript))).skyboxObject.GetComponent(typeof(capsuleSkybox))).state = 2;
capsuleObject = Instantiate(capsulePrefab, Vector3.zero, Quaternion.identity);
{
// Today's month picks the prefab slot; a null slot or a day outside the month's range skips it. On
// 14 February, index 1 has range 11 to 17, so the object spawns at the prefab's own position.
DateTime dateToday = DateTime.Now;
int monthIndex = dateToday.Month - 1;
if (capsuleSeasonalPrefab[monthIndex] != null && dateToday.Day >= seasonalDateRanges[monthIndex, 0] && dateToday.Day <= seasonalDateRanges[monthIndex, 1])
capsuleSeasonalObject = Instantiate(capsuleSeasonalPrefab[monthIndex], capsuleSeasonalPrefab[monthIndex].transform.position, Quaternion.identity);
}
RenderSettings.ambientLight = capsuleAmbience;
for (int i = 0;characterMaterials.Length > i; ++i)
{
// The body colour comes from the saved playerColour index for currentSaveData.
characterMaterials[i].SetColor("_Color", ((puppeteer) puppeteerObject.GetComponent(typeof(puppeteer))).playerColours[ES2.Load<int>("playerColour" + ((puppeteer) puppeteerObject.GetComponent(typeof(puppeteer))).currentSaveData)]);
characterMaterials[i].SetColor("_RimColor", capsuleRim);
}
((capsuleSkybox) ((capsuleScript) capsuleObject.GetComponent(typeof(capsuleScript))).skyboxObject.GetComponent(typeof(capsuleSkybox))).puppeteerObject = puppeteerObject;
// The capsule's skybox gets the puppeteer first, then recolours the surface only when asked.
if (shouldUpdateSurface)
((capsuleSkybox) ((capsuleScript) capsuleObject.GetComponent(typeof(capsuleScript))).skyboxObject.GetComponent(typeof(capsuleSkybox))).UpdateSurfaceColours();
capsuleSkyboxObject = ((capsuleScript) capsuleObject.GetComponent(typeof(capsuleScript))).skyboxObject;
RenderSettings.fog = false;
}
public virtual void  ShuffleSurface ( bool isCutscene )
{
{
// Each far prop is detached and placed straight ahead at a fresh random distance, using the larger
// cutsceneNearDist in cutscenes. It is re-tilted unless it is snowing, rescaled from lastRockSize
// and its new distance, then reparented. The transform spin before reparenting, and the spins on
// later passes, give it a random bearing once the rotation is reset.
int i = 0;
for (;i < landscapeProps.length; ++i)
{
GameObject landProp = (GameObject) landscapeProps[i];
if (landProp != null)
{
landProp.SetActive(true);
landProp.transform.parent = null;
float nearDist = landscapeNearDist;
if (isCutscene)
nearDist = cutsceneNearDist;
landProp.transform.rotation = Quaternion.identity;
landProp.transform.localPosition = (Vector3.forward * UnityEngine.Random.Range(nearDist, landscapeFarDist));
landProp.transform.Rotate(Vector3.up * UnityEngine.Random.Range(0, 360));
if (currentWeather != PlanetWeather.Snow)
{
landProp.transform.Rotate(Vector3.forward * UnityEngine.Random.Range(-35, 35));
landProp.transform.Rotate(Vector3.left * UnityEngine.Random.Range(-35, 35));
// Half the time flips the rock over: 0 or 180 degrees, since the int Range excludes 2.
landProp.transform.Rotate(Vector3.left * UnityEngine.Random.Range(0, 2) * 180);
}
landProp.transform.localScale = new Vector3(1f, 1f, 1f) * RockScaleModifier(lastRockSize, landProp.transform.localPosition.magnitude);
transform.Rotate(Vector3.up * UnityEngine.Random.Range(0, 360));
landProp.transform.parent = transform;
}
}

}
{
// Small props keep their distance. Detaching, spinning and reattaching leaves each one in place
// until later spins and the reset carry it to a new bearing.
int i = 0;
for (;i < landscapePropsSmall.length; ++i)
{
GameObject landProp = (GameObject) landscapePropsSmall[i];
if (landProp == null)
{
continue;
}
landProp.SetActive(true);
landProp.transform.parent = null;
transform.Rotate(Vector3.up * UnityEngine.Random.Range(0, 360));
landProp.transform.parent = transform;
}

}
// Resetting swings every child by the inverse of the spin built up so far, which fixes their final
// world positions before the visibility checks.
transform.rotation = Quaternion.identity;
{
int i = 0;
// Far props closer than 30 units to the world origin are hidden; the next shuffle re-enables them
// first.
for (;i < landscapeProps.length; ++i)
{
GameObject landProp = (GameObject) landscapeProps[i];
if (landProp.transform.position.magnitude < 30)
landProp.SetActive(false);
}

}
{
int i = 0;
for (;i < landscapePropsSmall.length; ++i)
{
GameObject landProp = (GameObject) landscapePropsSmall[i];
// Small props inside the box -25 < z < 0, -10 < x < 10 are hidden.
if (landProp.transform.position.z < 0)
if (landProp.transform.position.z > -25)
if (landProp.transform.position.x < 10)
if (landProp.transform.position.x > -10)
landProp.SetActive(false);
}

}
// Sky element, horizons and wind get another random yaw, added to their current rotation.
if (skyElement)
skyElement.transform.RotateAround(Vector3.zero, Vector3.up, UnityEngine.Random.Range(0f, 360f));
float skyRotation = UnityEngine.Random.Range(0f, 360f);
HorizonLowObject.transform.Rotate(Vector3.up, skyRotation);
skyRotation = UnityEngine.Random.Range(0f, 360f);
HorizonHighObject.transform.Rotate(Vector3.up, skyRotation);
if (currentWeather == PlanetWeather.Wind)
{
float weatherAngle = UnityEngine.Random.Range(0, 360);
weatherObject.transform.RotateAround(Vector3.zero, Vector3.up, weatherAngle);
}
}
public virtual void  GenerateSurface ( Color skyColour, Color floorColour, Color propColour, int moonCount, bool isCutscene, int rockType, int rockSize, bool isFreePlay, int ring, bool isEarth, bool shuffle, PlanetWeather weather )
{
// Weather and rockSize are stored before the early return, so a shuffle of an existing surface
// uses the new values.
currentWeather = weather;
lastRockSize = rockSize;
// On a live surface only a shuffle happens. A cutscene drops the hand; play reuses or creates it
// and starts drawing the hose. Without shuffle the call does nothing more.
if (currentEnvironment == 2)
{
if (shuffle)
if (isCutscene)
{
Destroy(handHandler);
((surfaceScript) floor.GetComponent(typeof(surfaceScript))).SetupSurface(true);
ShuffleSurface(true);
}
else
{
if (handHandler == null)
InstantiateHandHandler();
StartCoroutine(((handHandleScript) handHandler.GetComponent(typeof(handHandleScript))).DrawHose());
((surfaceScript) floor.GetComponent(typeof(surfaceScript))).SetupSurface(false);
ShuffleSurface(false);
}
return;
}
GameObject[] landscapePropPrefabs = null;
// Snow overrides rockType; otherwise 0 is line, 1 is splotch and any other value is mix.
if (currentWeather == PlanetWeather.Snow)
landscapePropPrefabs = snowRockPrefabs;
else
if (rockType == 0)
landscapePropPrefabs = landscapePropPrefabsLine;
else
if (rockType == 1)
landscapePropPrefabs = landscapePropPrefabsSplotch;
else
landscapePropPrefabs = landscapePropPrefabsMix;
// Gameplay needs the hand and hose, but cutscenes remove the hand.
if (!isCutscene)
{
if (handHandler == null)
InstantiateHandHandler();
StartCoroutine(((handHandleScript) handHandler.GetComponent(typeof(handHandleScript))).DrawHose());
}
else
Destroy(handHandler);
currentEnvironment = 2;
((cameraOrbit) cameraObject.GetComponent(typeof(cameraOrbit))).autoAim = true;
DestroyCapsule();
DestroyMuseum();
// Camera backgrounds, fog and the skybox all take the sky colour so the horizon blends.
cameraObject.GetComponent<Camera>().backgroundColor = skyColour;
{
int i = 0;
for (;i < additionalCameraObjects.Length; ++i)
additionalCameraObjects[i].GetComponent<Camera>().backgroundColor = skyColour;
}
float colourGrayscale = skyColour.grayscale;
// Pulls each channel two thirds of the way to the grey level: with grayscale 0.4 and red 1, red
// becomes (0.8 + 1) / 3 = 0.6. Ambient light is then 0.75 of that.
Color atmosphericTint = new Color((colourGrayscale * 2 + skyColour.r) / 3, (colourGrayscale * 2 + skyColour.g) / 3, (colourGrayscale * 2 + skyColour.b) / 3);
RenderSettings.ambientLight = atmosphericTint * 0.75f;
RenderSettings.fog = true;
RenderSettings.fogColor = skyColour;
{
int i = 0;
for (;i < rockMaterials.Length; ++i)
{
rockMaterials[i].color = floorColour;
rockMaterials[i].SetColor("_RimColor", skyColour);
// Snow sets _SnowStrength to 0.624 on every rock material, otherwise 1, and also gives the snow
// mound rim the sky colour.
if (currentWeather == PlanetWeather.Snow)
{
rockMaterials[i].SetFloat("_SnowStrength", 0.624f);
SnowMoundMaterial.SetColor("_RimColor", skyColour);
}
else
rockMaterials[i].SetFloat("_SnowStrength", 1);
}

}
{
int i = 0;
for (;i < snowRockMaterials.Length; ++i)
{
snowRockMaterials[i].color = floorColour;
snowRockMaterials[i].SetColor("_RimColor", skyColour);
}

}
stemMaterial.SetColor("_RimColor", skyColour);
int selectedPlayerColour = 0;
// Free play picks any player colour at random; otherwise the saved one for currentSaveData is
// used.
if (isFreePlay)
selectedPlayerColour = UnityEngine.Random.Range(0, ((puppeteer) puppeteerObject.GetComponent(typeof(puppeteer))).playerColours.Length);
else
selectedPlayerColour = ES2.Load<int>("playerColour" + ((puppeteer) puppeteerObject.GetComponent(typeof(puppeteer))).currentSaveData);
{
int i = 0;
for (;characterMaterials.Length > i; ++i)
{
((puppeteer) puppeteerObject.GetComponent(typeof(puppeteer))).UpdateUIcolors(selectedPlayerColour);
characterMaterials[i].SetColor("_Color", ((puppeteer) puppeteerObject.GetComponent(typeof(puppeteer))).playerColours[selectedPlayerColour]);
characterMaterials[i].SetColor("_RimColor", skyColour);
}

}
floorMaterial.color = floorColour;
{
int i = 0;
for (;i < moonMaterials.Length; ++i)
moonMaterials[i].color = skyColour * 1.5f;
}
skyboxMaterial.color = skyColour;
// The new floor and the plant object are linked both ways before SetupSurface runs.
floor = Instantiate(floorPrefab, Vector3.zero, Quaternion.identity);
((plantScript) plantObject.GetComponent(typeof(plantScript))).surfaceScriptRemote = ((surfaceScript) floor.GetComponent(typeof(surfaceScript)));
((surfaceScript) floor.GetComponent(typeof(surfaceScript))).plantObject = plantObject;
floor.transform.parent = transform;
((surfaceScript) floor.GetComponent(typeof(surfaceScript))).SetupSurface(isCutscene);
float nearDist = landscapeNearDist;
if (isCutscene)
nearDist = cutsceneNearDist;
// Low and high horizon prefabs are picked and yawed independently.
int skyboxSelection = UnityEngine.Random.Range(0, HorizonLowPrefabs.Length);
float skyRotation = UnityEngine.Random.Range(0f, 360f);
HorizonLowObject = Instantiate(HorizonLowPrefabs[skyboxSelection], Vector3.zero, Quaternion.identity);
HorizonLowObject.transform.Rotate(Vector3.up, skyRotation);
HorizonLowObject.transform.parent = transform;
int skyboxSelection2 = UnityEngine.Random.Range(0, HorizonHighPrefabs.Length);
float skyRotation2 = UnityEngine.Random.Range(0f, 360f);
HorizonHighObject = Instantiate(HorizonHighPrefabs[skyboxSelection2], Vector3.zero, Quaternion.identity);
HorizonHighObject.transform.Rotate(Vector3.up, skyRotation2);
HorizonHighObject.transform.parent = transform;
if (!isEarth)
{
// Ring 0 gives ambience 1, so clips named Planet_Amb_Base_01_B and so on.
whichPlanetAmbience = ring + 1;
AudioController.Play("Planet_Amb_Base_0" + whichPlanetAmbience + "_B", new Vector3(0f, 2f, -2f), audioControllerScript.gameObject.transform);
AudioController.Play("Planet_Amb_Base_0" + whichPlanetAmbience + "_F", new Vector3(0f, 2f, 2f), audioControllerScript.gameObject.transform);
AudioController.Play("Planet_Amb_Base_0" + whichPlanetAmbience + "_L", new Vector3(-2f, 2f, 0f), audioControllerScript.gameObject.transform);
AudioController.Play("Planet_Amb_Base_0" + whichPlanetAmbience + "_R", new Vector3(2f, 2f, 0f), audioControllerScript.gameObject.transform);
skyboxMaterial.SetColor("_HorizonColor", atmosphericColor);
landscapePropCountIndex = UnityEngine.Random.Range(0, landscapePropCountRanges.Length);
// The count is a float and the loop runs while the index is below it, so 10.4 spawns 11 props.
float landscapePropCount = UnityEngine.Random.Range(landscapePropCountRanges[landscapePropCountIndex].x, landscapePropCountRanges[landscapePropCountIndex].y);
int spawnIndex = 0;
for (;spawnIndex < landscapePropCount; ++spawnIndex)
{
// Each prop spawns straight ahead in world space and is then parented, so the spin that follows,
// and every later spin, carries it round. The reset at the end turns each prop's accumulated spin
// into a random bearing.
GameObject landProp = Instantiate(landscapePropPrefabs[UnityEngine.Random.Range(0, landscapePropPrefabs.Length)], (Vector3.forward * UnityEngine.Random.Range(nearDist, landscapeFarDist)), Quaternion.identity);
landProp.transform.Rotate(Vector3.up * UnityEngine.Random.Range(0, 360));
if (currentWeather != PlanetWeather.Snow)
{
landProp.transform.Rotate(Vector3.forward * UnityEngine.Random.Range(-35, 35));
landProp.transform.Rotate(Vector3.left * UnityEngine.Random.Range(-35, 35));
landProp.transform.Rotate(Vector3.left * UnityEngine.Random.Range(0, 2) * 180);
}
landProp.transform.localScale = new Vector3(1f, 1f, 1f) * RockScaleModifier(rockSize, landProp.transform.localPosition.magnitude);
landProp.transform.parent = transform;
transform.Rotate(Vector3.up * UnityEngine.Random.Range(0, 360));
landscapeProps.Push(landProp);
}

// The int Range excludes its max, so the defaults 5 and 10 give 5 to 9 close props; snow swaps in
// mound prefabs.
landscapePropCount = UnityEngine.Random.Range(closeLandscapePropsMin, closeLandscapePropsMax);
spawnIndex = 0;
for (;spawnIndex < landscapePropCount; ++spawnIndex)
if (currentWeather == PlanetWeather.Snow)
{
GameObject landProp = Instantiate(smallSnowMoundPrefabs[UnityEngine.Random.Range(0, smallSnowMoundPrefabs.Length)], (Vector3.forward * UnityEngine.Random.Range(closeLandscapeNearDist, closeLandscapeFarDist)), Quaternion.identity);
landProp.transform.Rotate(Vector3.up * UnityEngine.Random.Range(0, 360));
landProp.transform.parent = transform;
transform.Rotate(Vector3.up * UnityEngine.Random.Range(0, 360));
landscapePropsSmall.Push(landProp);
}
else
{
GameObject landProp = Instantiate(closeLandscapePropPrefabs[UnityEngine.Random.Range(0, closeLandscapePropPrefabs.Length)], (Vector3.forward * UnityEngine.Random.Range(closeLandscapeNearDist, closeLandscapeFarDist)), Quaternion.identity);
landProp.transform.Rotate(Vector3.up * UnityEngine.Random.Range(0, 360));
landProp.transform.parent = transform;
transform.Rotate(Vector3.up * UnityEngine.Random.Range(0, 360));
landscapePropsSmall.Push(landProp);
}

// Same reset and hiding rules as ShuffleSurface, applied to the new layout.
transform.rotation = Quaternion.identity;
{
int i = 0;
for (;i < landscapeProps.length; ++i)
{
GameObject landProp = (GameObject) landscapeProps[i];
if (landProp.transform.position.magnitude < 30)
landProp.SetActive(false);
}

}
{
int i = 0;
for (;i < landscapePropsSmall.length; ++i)
{
GameObject landProp = (GameObject) landscapePropsSmall[i];
if (landProp.transform.position.z < 0)
if (landProp.transform.position.z > -25)
if (landProp.transform.position.x < 10)
if (landProp.transform.position.x > -10)
landProp.SetActive(false);
}

}
// All moons on one surface share a single prefab.
int moonPrefabSelection = UnityEngine.Random.Range(0, moonPrefabs.Length);
spawnIndex = 0;
for (;spawnIndex < moonCount; ++spawnIndex)
{
// Each moon starts moonDistance beyond the far prop ring. Parenting under a pitch of 0 to 180
// degrees and then resetting tilts it by that angle. Doing the same with a yaw of 0 to 360 sets
// its bearing, so it ends on a sphere of that radius.
GameObject moon = Instantiate(moonPrefabs[moonPrefabSelection], (Vector3.forward * (landscapeFarDist + moonDistance)), Quaternion.identity);
float scale = UnityEngine.Random.Range(minMoonSize, maxMoonSize);
moon.transform.localScale = new Vector3(scale, scale, scale);
transform.Rotate(Vector3.right * UnityEngine.Random.Range(0, 180));
moon.transform.parent = transform;
transform.rotation = Quaternion.identity;
moon.transform.parent = null;
transform.Rotate(Vector3.up * UnityEngine.Random.Range(0, 360));
moon.transform.parent = transform;
transform.rotation = Quaternion.identity;
moons.Push(moon);
}
// Ring 0 gets clouds; any other ring value picks ringPrefabs[ring - 1].
if (ring == 0)
{
int cloudSelection = UnityEngine.Random.Range(0, cloudPrefabs.Length);
skyElement = Instantiate(cloudPrefabs[cloudSelection], cloudPrefabs[cloudSelection].transform.position, Quaternion.identity);
skyElement.transform.Rotate(new Vector3(0f, UnityEngine.Random.Range(0f, 360f), 0f));
}
else
{
skyElement = Instantiate(ringPrefabs[ring - 1], ringPrefabs[ring - 1].transform.position, Quaternion.identity);
skyElement.transform.rotation = Quaternion.identity;
// The ring is tilted up to 60 degrees either way about forward, then given a random yaw.
skyElement.transform.RotateAround(Vector3.zero, Vector3.forward, UnityEngine.Random.Range(-60f, 60f));
skyElement.transform.RotateAround(Vector3.zero, Vector3.up, UnityEngine.Random.Range(0f, 360f));
}
// Snow particles start 0.25 brighter than the sky on each channel. Clear, then Simulate over the
// full duration, makes the effect appear already running when it plays.
if (currentWeather == PlanetWeather.Snow)
{
weatherObject = Instantiate(snowPrefab, snowPrefab.transform.position, snowPrefab.transform.rotation);
weatherObject.transform.parent = transform;
float weatherColourIncrement = 0.25f;
ParticleSystem particles = (ParticleSystem) weatherObject.GetComponent(typeof(ParticleSystem));
particles.startColor = new Color(skyColour.r + weatherColourIncrement, skyColour.g + weatherColourIncrement, skyColour.b + weatherColourIncrement, 1);
particles.Clear();
particles.Simulate(particles.duration);
particles.Play();
}
// Wind takes the floor colour unchanged and gets a random yaw around the origin.
if (currentWeather == PlanetWeather.Wind)
{
float weatherColourIncrement = 0;
weatherObject = Instantiate(windPrefab, windPrefab.transform.position, windPrefab.transform.rotation);
float weatherAngle = UnityEngine.Random.Range(0, 360);
weatherObject.transform.RotateAround(Vector3.zero, Vector3.up, weatherAngle);
weatherObject.transform.parent = transform;
ParticleSystem particles = (ParticleSystem) weatherObject.GetComponent(typeof(ParticleSystem));
particles.startColor = new Color(floorColour.r + weatherColourIncrement, floorColour.g + weatherColourIncrement, floorColour.b + weatherColourIncrement, 1);
particles.Clear();
particles.Simulate(particles.duration);
particles.Play();
}
if (currentWeather == PlanetWeather.ShootingStars)
{
weatherObject = Instantiate(shootingStarsPrefab, shootingStarsPrefab.transform.position, shootingStarsPrefab.transform.rotation);
float weatherAngle = UnityEngine.Random.Range(0, 360);
weatherObject.transform.RotateAround(Vector3.zero, Vector3.up, weatherAngle);
weatherObject.transform.parent = transform;
}
}
else
{
// Earth skips props, moons, sky element and weather. It plays crickets and lowers the floor's
// skybox by 25 units.
AudioController.Play("Intro_CricketAmb_B", new Vector3(0f, 2f, -2f), audioControllerScript.gameObject.transform);
AudioController.Play("Intro_CricketAmb_L", new Vector3(0f, 2f, 2f), audioControllerScript.gameObject.transform);
AudioController.Play("Intro_CricketAmb_F", new Vector3(-2f, 2f, 0f), audioControllerScript.gameObject.transform);
AudioController.Play("Intro_CricketAmb_R", new Vector3(2f, 2f, 0f), audioControllerScript.gameObject.transform);
float skyboxYpos = ((surfaceScript) floor.GetComponent(typeof(surfaceScript))).skyboxObject.transform.localPosition.y - 25;
{
Vector3 skyboxPosition = ((surfaceScript) floor.GetComponent(typeof(surfaceScript))).skyboxObject.transform.localPosition;
skyboxPosition.y = skyboxYpos;
((surfaceScript) floor.GetComponent(typeof(surfaceScript))).skyboxObject.transform.localPosition = skyboxPosition;
}
// Every environmentalSoundTrigger on the floor is removed on Earth.
Component[] soundTriggers = floor.GetComponents(typeof(environmentalSoundTrigger));
{
int i = 0;
for (;i < soundTriggers.Length; ++i)
Destroy(soundTriggers[i]);
}
}
}
public virtual float RockScaleModifier ( int scaleRange, float falloffEval )
{
return UnityEngine.Random.Range(landscapePropScaleRanges[scaleRange].x, landscapePropScaleRanges[scaleRange].y) * landscapePropScaleFalloff.Evaluate(falloffEval);
}
public virtual Color ColorAdjust ( Color input )
{
// Halves saturation and quarters value in HSV; pure red (1, 0, 0) becomes HSV (0, 0.5, 0.25),
// which is RGB (0.25, 0.125, 0.125).
float h = -1;
float s = -1;
float v = -1;
Color.RGBToHSV(input, out h, out s, out v);
s *= 0.5f;
v *= 0.25f;
return Color.HSVToRGB(h, s, v);
}
public virtual void  Main ()
{
}
}
