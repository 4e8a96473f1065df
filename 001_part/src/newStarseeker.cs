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
		
		string  nameString1 = GenerateName();
		((Text)(object)nameText.GetComponent(typeof(Text))).text = nameString1;
		((createStarseekerButton)(object)okButton.GetComponent(typeof(createStarseekerButton))).characterName = nameString1;
	}
	/// <summary>
	/// Picks one of six name patterns at random; every array the chosen pattern uses must be
	/// non-empty, or indexing throws.
	/// </summary>
	public virtual string GenerateName()
	{
		string  nameString2 = string.Empty;
		int id = Random.Range(0, 6);
		if(id == 0)
		{
			nameString2 += firstNames[Random.Range(0, firstNames.Length)] + " ";
			string  word1 = SpaceNouns[Random.Range(0, SpaceNouns.Length)] + jobs[Random.Range(0, jobs.Length)];
			// Words are capitalised by first letter only, so each word must have at least one
			// character or Substring throws.
			string  firstletter1 = word1.Substring(0, 1);
			firstletter1 = firstletter1.ToUpper();
			string  theRest1 = word1.Substring(1, word1.Length - 1);
			nameString2 += firstletter1 + theRest1;
		}
		if(id == 1)
		{
			string  wordA1 = SpaceNouns[Random.Range(0, SpaceNouns.Length)];
			string  wordB1 = AnimalNouns[Random.Range(0, AnimalNouns.Length)];
			string  fa1 = wordA1.Substring(0, 1);
			fa1 = fa1.ToUpper();
			string  ta1 = wordA1.Substring(1, wordA1.Length - 1);
			string  fb1 = wordB1.Substring(0, 1);
			fb1 = fb1.ToUpper();
			string  tb1 = wordB1.Substring(1, wordB1.Length - 1);
			nameString2 += fa1 + ta1 + fb1 + tb1;
		}
		// Gives, for example, a rank, a first-name initial and a capitalised animal noun,
		// separated by spaces.
		if(id == 2)
		{
			string  rank1 = ranks[Random.Range(0, ranks.Length)];
			string  FL1 = firstNames[Random.Range(0, firstNames.Length)].Substring(0, 1);
			string  word21 = AnimalNouns[Random.Range(0, AnimalNouns.Length)];
			string  firstletter21 = word21.Substring(0, 1);
			firstletter21 = firstletter21.ToUpper();
			string  theRest21 = word21.Substring(1, word21.Length - 1);
			nameString2 += rank1 + " " + FL1 + " " + firstletter21 + theRest21;
		}
		if(id == 3)
		{
			nameString2 += firstNames[Random.Range(0, firstNames.Length)] + " ";
			string  word3 = SpaceNouns[Random.Range(0, SpaceNouns.Length)];
			string  firstletter3 = word3.Substring(0, 1);
			firstletter3 = firstletter3.ToUpper();
			string  theRest3 = word3.Substring(1, word3.Length - 1);
			nameString2 += firstletter3 + theRest3;
		}
		if(id == 4)
		{
			nameString2 += alienNames[Random.Range(0, alienNames.Length)] + " " + alienNames[Random.Range(0, alienNames.Length)];
		}
		if(id == 5)
		{
			// Builds two alien names joined by a relation word, such as "A, son of B" with a
			// relation of "son".
			nameString2 += alienNames[Random.Range(0, alienNames.Length)] + ", " + relation[Random.Range(0, relation.Length)] + " of " + alienNames[Random.Range(0, alienNames.Length)];
		}
		return nameString2;
	}
}
