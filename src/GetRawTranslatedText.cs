/*
 * On Awake, sets this object's Text component to the localized string for sectionName, unchanged;
 * nothing is written when no LanguageController is available.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetRawTranslatedText : MonoBehaviour {

	public string		sectionName		=	string.Empty;


	private void Awake()
	{
		SetPanelText();
	}

	public void SetPanelText()
	{
		LanguageController languageController	=	LanguageController.instance;

		if (languageController	!=	null)
		{
			string text		=	languageController.GetString(sectionName);

			gameObject.GetComponent<Text>().text	=	text;
		}
	}

}
