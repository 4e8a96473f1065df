/*
 * Cycles the localization manager's current language through the languages array in both
 * directions. Each change relabels this object's Localize term to "UI_LANG_" plus the language
 * name.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

[System.Serializable]
public class languageToggle : MonoBehaviour
{
	public string
		[]languages;
	public string currentLanguage;
	public int currentLanguageIndex;
	public cursorScript cursorObjectScript;
	
	public virtual void Start()
	{
		UpdateLanguage(true);
	}
	public virtual void Update()
	{
	}
	public virtual void UpdateLanguage( bool firstTime )
	{
		currentLanguage = LocalizationManager.CurrentLanguage;
		// If the current language is not in the array, currentLanguageIndex keeps its previous
		// value.
		for (int  i = 0; i < languages.Length; i++)
		{
			if(languages[i] == currentLanguage)
				currentLanguageIndex = i;
		}
		GetComponent<Localize>().SetTerm("UI_LANG_" + currentLanguage,  "UI_LANG_" + currentLanguage);
		// Tooltips are refreshed only on later changes. Resetting lastTooltip to -1 makes the
		// cursor treat the next tooltip as new.
		if(!firstTime)
		{
			cursorObjectScript.UpdateTooltips();
			cursorObjectScript.lastTooltip = -1;
		}
	}
	public virtual void NextLanguage()
	{
		// Wraps around: with three languages, index 2 goes to 0, and in PreviousLanguage index 0
		// goes to 2.
		if(currentLanguageIndex < languages.Length -1)
			currentLanguageIndex++;
		else
			currentLanguageIndex = 0;
		LocalizationManager.CurrentLanguage = languages[currentLanguageIndex];
		UpdateLanguage(false);
		
	}
	public virtual void PreviousLanguage()
	{
		if(currentLanguageIndex > 0)
			currentLanguageIndex--;
		else
			currentLanguageIndex = languages.Length-1;
		LocalizationManager.CurrentLanguage = languages[currentLanguageIndex];
		UpdateLanguage(false);
		
	}
}
