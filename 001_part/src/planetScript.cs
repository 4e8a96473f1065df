/*
 * Builds and animates one procedurally generated planet. GeneratePlanet reads its ranges, prefabs,
 * name sounds and the player's unlock level through the planetSelect component on
 * planetPanelObject, and its colours through the linked surfaceGenerator. It then sets the
 * planet's colour, size, weather effect, rings, moons, name and travel time. Rings and moons are
 * created as children and recorded in the rings and moons arrays, and each moon's speed is pushed
 * into moonSpeeds at the same index. Update reads those arrays every frame to spin the planet and
 * orbit the moons, and DestroyPlanet empties them so the next GeneratePlanet call starts from a
 * bare planet.
 */
using UnityEngine;
using UnityEngine.UI;


//This is where everything happens, this script will take in a bunch of data to determine what the planet will look like

[System.Serializable]
public class planetScript : MonoBehaviour {
	//spinning properties
	public float spin;
	//objects
	public GameObject planetPanelObject;
	//moon and ring properties
	public UnityScript.Lang.Array moons;
	/// <summary>
	/// Parallel to moons: entry i is the degrees per second for moons[i], so both arrays must be
	/// filled together.
	/// </summary>
	public UnityScript.Lang.Array moonSpeeds;
	public UnityScript.Lang.Array rings;

	//More custom properties
	public string nameOfPlanet;

	public int cell;
	public int travelTime;

	public Color aboveLight;
	public Color planetColor;
	public Color ringColor;
	public Color moonColor;

	public PlanetWeather weather;
	public GameObject weatherObject;

	public void Start () {
	}
	
	public void Update () {
		transform.Rotate(Vector3.up * Time.deltaTime * spin);
		// Each moon root sits at the planet centre with its visible child pushed outward, so
		// spinning the root about its up axis carries the child round an orbit; the float cast
		// needs a speed at every moon index.
		for (int i=0; i<moons.length; i++) {
			GameObject moon = moons[i] as GameObject;
			float moonSpeed = (float)moonSpeeds[i];
			moon.transform.Rotate(Vector3.up * Time.deltaTime * moonSpeed);
		}
	}

	/// <summary>
	/// Undoes GeneratePlanet: destroys every moon, ring and weather object it created, replaces
	/// both tracking arrays with empty ones, and resets the scale to 1 so the next planet does not
	/// inherit this size.
	/// </summary>
	public void DestroyPlanet() {
		for (int i=0; i<moons.length; i++) {
			GameObject moon = moons[i] as GameObject;
			Destroy(moon);
		}
		for (int i=0; i<rings.length; i++) {
			GameObject ring = rings[i] as GameObject;
			Destroy(ring);
		}
		if (weatherObject != null) Destroy(weatherObject);
		rings = new UnityScript.Lang.Array();
		moons = new UnityScript.Lang.Array();
		int value = 1;
		transform.localScale = new Vector3(value, value, value);
	}

	public void GeneratePlanet () {
		bool vowel = true;

		//Get rotation storager
		puppeteer myPuppeteer = (puppeteer)((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).puppeteerObject.GetComponent(typeof(puppeteer));

		// The integer Random.Range excludes its maximum, so the +1 makes the unlock level itself
		// reachable: an unlock level of 3 yields a cell from 0 to 3.
		cell = Random.Range(0, myPuppeteer.cellUnlockLevels[ES2.Load<int>("playerLevel" + myPuppeteer.currentSaveData)] + 1);

		// Uses the integer overload, so spin is a whole number from -40 to 39 degrees per second;
		// negative values turn the other way.
		spin = Random.Range(-40,40);


		((surfaceGenerator)((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).surfaceGeneratorObject.GetComponent(typeof(surfaceGenerator))).shufflePalette();
		planetColor = ((surfaceGenerator)((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).surfaceGeneratorObject.GetComponent(typeof(surfaceGenerator))).secondaryColour;
		Mesh planetMesh = GetComponent<MeshFilter>().mesh;
		//Based on the height of each vertex, blend the planet color towards the lit color
		Vector3[] vertices = planetMesh.vertices;
		Color[] planetVertexColors = new Color[vertices.Length];
		for (int i=0; i<vertices.Length; i++) {
			// Color.Lerp clamps t to 0..1, so on a mesh spanning y -0.5 to 0.5 the bottom keeps
			// planetColor, the top gets planetColor plus half of aboveLight, and the equator at y
			// 0 gets a quarter of aboveLight added.
			planetVertexColors[i] = Color.Lerp(planetColor, planetColor + aboveLight/2, (vertices[i].y+0.5f));
		}
		planetMesh.colors = planetVertexColors;
		float planetSize = Random.Range(((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).minPlanetSize,((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).maxPlanetSize);
		transform.localScale = new Vector3(planetSize, planetSize, planetSize);

		// The exclusive maximum makes every index of weatherSeed possible; a weather listed
		// several times in the seed is picked proportionally more often.
		int weatherValue = (Random.Range(0, ((surfaceGenerator)((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).surfaceGeneratorObject.GetComponent(typeof(surfaceGenerator))).weatherSeed.Length));
		weather = ((surfaceGenerator)((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).surfaceGeneratorObject.GetComponent(typeof(surfaceGenerator))).weatherSeed[weatherValue];
		if (weather == PlanetWeather.Snow) {
			weatherObject = (GameObject)GameObject.Instantiate(((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).snowPrefab, Vector3.zero, Quaternion.identity);
			// Parenting first and then setting local scale 1 makes the effect grow and shrink with
			// the planet.
			weatherObject.transform.parent = transform;
			weatherObject.transform.localPosition = Vector3.zero;
			weatherObject.transform.localScale = new Vector3(1,1,1);
			var snowPS = (ParticleSystem)weatherObject.GetComponent(typeof(ParticleSystem));
			var snowPS_shape = snowPS.shape;
			// Scale was just set to planetSize, so the emitter radius is a tenth of the planet
			// size, e.g. size 3 gives radius 0.3.
			snowPS_shape.radius = transform.localScale.x*.1f;
			snowPS.Clear();
			// Clearing and then simulating one full duration prewarms the effect, so particles
			// already cover the planet when it appears instead of building up from nothing.
			snowPS.Simulate(snowPS.duration);
			snowPS.Play();
		} 
		if (weather == PlanetWeather.Wind) {
			weatherObject = (GameObject)GameObject.Instantiate(((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).windPrefab, Vector3.zero, Quaternion.identity);
			weatherObject.transform.parent = transform;
			// The prefab's own position is reused as the offset from the planet centre.
			weatherObject.transform.localPosition = ((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).windPrefab.transform.position;
			weatherObject.transform.localScale = new Vector3(1,1,1);
			weatherObject.transform.localRotation = Quaternion.identity;
			var windPS = (ParticleSystem)weatherObject.GetComponent(typeof(ParticleSystem));
			var windPS_shape = windPS.shape;
			windPS_shape.radius = transform.localScale.x*.1f;
			windPS.startColor = ColorAdjust(planetColor);
			windPS.Clear();
			windPS.Simulate(windPS.duration);
			windPS.Play();
		}
		if (weather == PlanetWeather.ShootingStars) {
			weatherObject = GameObject.Instantiate(((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).shootingStarsPrefab);
			weatherObject.transform.parent = transform;
			weatherObject.transform.localPosition = ((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).shootingStarsPrefab.transform.position;
			weatherObject.transform.localScale = new Vector3(1,1,1);
			weatherObject.transform.localRotation = Quaternion.identity;
			var shootingstarsPS = (ParticleSystem)weatherObject.GetComponent(typeof(ParticleSystem));
			var shootingstarsPS_shape = shootingstarsPS.shape;
			shootingstarsPS_shape.radius = transform.localScale.x*.1f;


		}
		
		//Generate rings
		rings = new UnityScript.Lang.Array();
		// One size is drawn for all rings of this planet, starting 0.1 past half the planet scale;
		// for example, planet scale 2 and maxRingSize 1.5 give a range of 1.1 to 2.5.
		float ringSize = Random.Range(transform.localScale.x/2+0.1f,transform.localScale.x/2+((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).maxRingSize);
		ringColor = ((surfaceGenerator)((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).surfaceGeneratorObject.GetComponent(typeof(surfaceGenerator))).primaryColour;
		for (int i=0; i< ((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).ringRolls; i++) {
			// Each of the ringRolls rolls has a 1 in ringOdds chance; with ringOdds 4 each roll
			// has a 25% chance, so a planet may get no rings or several.
			if (Random.Range(0, ((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).ringOdds) == 0) {
				GameObject ring = (GameObject)GameObject.Instantiate(((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).ringPrefab, Vector3.zero, Quaternion.identity);
				ringColor.a = 0.3f;
				Mesh ringMesh = ring.GetComponent<MeshFilter>().mesh;

				Vector3[] ringVertices = ringMesh.vertices;
				Color[] ringVertexColors = new Color[ringVertices.Length];
				for (int j=0; j<ringVertices.Length; j++) {
					ringVertexColors[j] = ringColor;
				}
				ringMesh.colors = ringVertexColors;

				// The scale is set while the ring is still unparented; assigning transform.parent
				// below keeps the world transform, so the ring keeps this world size instead of
				// having it multiplied by the planet scale.
				ring.transform.localScale = new Vector3(ringSize, 0.01f, ringSize);

				float xRot = Random.Range(0f,90f) ;
				float zRot = Random.Range(0f,90f) ;
				ring.transform.Rotate(Vector3.right*xRot);
				ring.transform.Rotate(Vector3.forward*zRot);
				ring.transform.parent = transform;
				ring.transform.localPosition = Vector3.zero;
				rings.Push(ring);
			}
		}

		//Generate moons
		moons = new UnityScript.Lang.Array();
		moonSpeeds = new UnityScript.Lang.Array();

		//first moonSize
		float moonSize = Random.Range(((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).minMoonSize,((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).maxMoonSize);
		float moonCount = Random.Range(((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).minMoonCount,((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).maxMoonCount);
		for (int i=0; i<moonCount; i++) {
			GameObject moon = (GameObject)GameObject.Instantiate(((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).moonPrefab, Vector3.zero, Quaternion.identity);
			
			moonColor = ((surfaceGenerator)((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).surfaceGeneratorObject.GetComponent(typeof(surfaceGenerator))).primaryColour;
			moonColor.a = 0.3f;
			// Mesh colours and size go on the first child, which is the visible body; the root
			// only serves as the orbit pivot.
			Mesh moonMesh = moon.transform.GetChild(0).GetComponent<MeshFilter>().mesh;

			Vector3[] moonVertices = moonMesh.vertices;
			Color[] moonVertexColors = new Color[moonVertices.Length];
			for (int j=0; j<moonVertices.Length; j++) {
				moonVertexColors[j] = moonColor;
			}
			moonMesh.colors = moonVertexColors;

			moon.transform.GetChild(0).transform.localScale = new Vector3 (moonSize, moonSize, moonSize);




			moon.transform.parent = transform;
			moon.transform.localPosition = Vector3.zero;

			// The body is pushed out along the pivot's forward axis by at least
			// (planetSize+moonSize)/2, the sum of both radii for unit-diameter meshes; for
			// example, planetSize 2 and moonSize 0.4 give 1.2 up to 1.2 plus maxMoonOrbit.
			moon.transform.GetChild(0).transform.localPosition = Vector3.forward * Random.Range((planetSize+moonSize)/2 ,(planetSize+moonSize)/2 + ((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).maxMoonOrbit );

			float xRo = Random.Range(0f,360f) ;
			float zRo = Random.Range(0f,360f) ;
			float yRo = Random.Range(0f,360f) ;
			

			// Random pivot rotations set the tilt of the orbit plane and the moon's starting point
			// along it.
			moon.transform.Rotate(Vector3.right*xRo);
			moon.transform.Rotate(Vector3.forward*zRo);
			moon.transform.Rotate(Vector3.up*yRo);
			moons.Push(moon);
			// This is pushed in the same iteration as the moon, so index i in moonSpeeds belongs
			// to moons[i].
			moonSpeeds.Push(Random.Range(((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).minMoonSpeed, ((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).maxMoonSpeed));
			
		}

		int sylableCount = Random.Range(((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).minSylables,((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).maxSylables);
		bool consonant = false;
		if (Random.Range(0,2) == 0) {
			consonant = true;
		}


		nameOfPlanet = string.Empty;
		for (int i=0; i<sylableCount; i++) {
			


			// vowel stays true, so this branch runs whenever consonant is true and then flips it.
			// That gives strict alternation: a true start yields vowel, consonant, vowel, and a
			// false start yields consonant, vowel, consonant.
			if (consonant == vowel) {
				nameOfPlanet = nameOfPlanet + ((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).vowelSounds[Random.Range(0, ((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).vowelSounds.Length)];
				consonant = false;
			} else {
				nameOfPlanet = nameOfPlanet + ((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).consonantSounds[Random.Range(0, ((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).consonantSounds.Length)];
				consonant = true;
			}
		}

		// Capitalises the first letter; the name must hold at least one character for Substring(0,
		// 1).
		string letter = nameOfPlanet.Substring(0, 1);
		letter = letter.ToUpper();
		string end = nameOfPlanet.Substring(1, nameOfPlanet.Length-1);
		nameOfPlanet = letter + end;



		travelTime = Random.Range(((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).minTime, ((planetSelect)planetPanelObject.GetComponent(typeof(planetSelect))).maxTime);
	}

	/// <summary>
	/// Keeps the hue, halves saturation and quarters brightness; for example, HSV (0.6, 0.8, 0.8)
	/// becomes (0.6, 0.4, 0.2). The -1 starting values are always overwritten by the out
	/// parameters.
	/// </summary>
	public Color ColorAdjust(Color input) {
		float h = -1;
		float s = -1;
		float v = -1;
		Color.RGBToHSV(input, out  h, out  s, out  v);

		s = s * .50f;
		v = v * .25f;

		return Color.HSVToRGB(h, s, v);
	}
}
