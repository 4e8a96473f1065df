/*
 * Builds a random character name from the inspector word lists and shows it. UpdateName puts the
 * same string into the name Text and into the OK button's characterName, so what is displayed and
 * what is stored stay the same.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class newStarseeker : MonoBehaviour
{
	public string[] firstNames;
	public string[] SpaceNouns;
	public string[] AnimalNouns;
	public string[] ranks;
	public string[] alienNames;
	public string[] jobs;
	public string[] relation;
	public GameObject okButton;
	public GameObject nameText;
	
	public virtual void Start()
	{
	}
	public virtual void Update()
	{
	}
	public virtual void UpdateName()
	{
		
		string  generatedName = GenerateName();
		((Text)nameText.GetComponent(typeof(Text))).text = generatedName;
		((createStarseekerButton)okButton.GetComponent(typeof(createStarseekerButton))).characterName = generatedName;
	}
	public virtual string GenerateName()
	{
		string  generatedName = string.Empty;
		// Each of the six patterns is equally likely. Each list that a pattern uses must be
		// non-empty, because Random.Range(0, 0) returns 0, which indexes past an empty array.
		int id = Random.Range(0, 6);
		if(id == 0)
		{
			// Pattern 0 joins a space noun and a job into one capitalised word, for example "Ada "
			// + "comet" + "rider" gives "Ada Cometrider".
			generatedName += firstNames[Random.Range(0, firstNames.Length)] + " ";
			string  word = SpaceNouns[Random.Range(0, SpaceNouns.Length)] + jobs[Random.Range(0, jobs.Length)];
			string  firstLetter = word.Substring(0, 1);
			firstLetter = firstLetter.ToUpper();
			string  theRest = word.Substring(1, word.Length - 1);
			generatedName += firstLetter + theRest;
		}
		if(id == 1)
		{
			// Pattern 1 capitalises both words and joins them with no space, so "comet" and "fox"
			// give "CometFox". Substring(0, 1) throws on an empty word, so no list entry may be
			// "".
			string  wordA = SpaceNouns[Random.Range(0, SpaceNouns.Length)];
			string  wordB = AnimalNouns[Random.Range(0, AnimalNouns.Length)];
			string  firstLetterA = wordA.Substring(0, 1);
			firstLetterA = firstLetterA.ToUpper();
			string  restA = wordA.Substring(1, wordA.Length - 1);
			string  firstLetterB = wordB.Substring(0, 1);
			firstLetterB = firstLetterB.ToUpper();
			string  restB = wordB.Substring(1, wordB.Length - 1);
			generatedName += firstLetterA + restA + firstLetterB + restB;
		}
		if(id == 2)
		{
			// Pattern 2 gives rank, first initial and animal, such as "Captain A Fox". The initial
			// is taken as it is, not made upper case.
			string  rank = ranks[Random.Range(0, ranks.Length)];
			string  firstInitial = firstNames[Random.Range(0, firstNames.Length)].Substring(0, 1);
			string  word = AnimalNouns[Random.Range(0, AnimalNouns.Length)];
			string  firstLetter = word.Substring(0, 1);
			firstLetter = firstLetter.ToUpper();
			string  theRest = word.Substring(1, word.Length - 1);
			generatedName += rank + " " + firstInitial + " " + firstLetter + theRest;
		}
		if(id == 3)
		{
			// Pattern 3 gives a first name followed by one capitalised space noun.
			generatedName += firstNames[Random.Range(0, firstNames.Length)] + " ";
			string  word = SpaceNouns[Random.Range(0, SpaceNouns.Length)];
			string  firstLetter = word.Substring(0, 1);
			firstLetter = firstLetter.ToUpper();
			string  theRest = word.Substring(1, word.Length - 1);
			generatedName += firstLetter + theRest;
		}
		if(id == 4)
		{
			generatedName += alienNames[Random.Range(0, alienNames.Length)] + " " + alienNames[Random.Range(0, alienNames.Length)];
		}
		if(id == 5)
		{
			// Pattern 5 gives the form "Name, relation of Name". Both names are drawn on their
			// own, so they can be the same.
			generatedName += alienNames[Random.Range(0, alienNames.Length)] + ", " + relation[Random.Range(0, relation.Length)] + " of " + alienNames[Random.Range(0, alienNames.Length)];
		}
		return generatedName;
	}
}
