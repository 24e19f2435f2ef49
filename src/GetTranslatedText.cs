/*
 * On Awake, sets this object's Text component to the localized string for sectionName, with each
 * '#' made a line break, so "Start#Game" shows on two lines.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetTranslatedText : MonoBehaviour {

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
            string text		=	languageController.GetStringWithNewLines(sectionName);

            gameObject.GetComponent<Text>().text	=	text;
        }
    }

}
