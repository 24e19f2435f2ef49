/*
 * Runs a two-step consent panel that appears one second after Awake. The first agree press
 * advances the agreement text and the counter to step two. The second press saves consent, calls
 * Globals.OnRodoAccepted and plays Disappear. Disagreeing quits the application. The
 * end-of-animation event unregisters the panel and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RODOInfoPanelController : MonoBehaviour, IOnEndAnimation, IBackAction
{
	/// <summary>
	/// Agreement step: 1 shows the first agreement and 2 the final one.
	/// </summary>
	private int currentAgreement = 1;

    private void Awake()
    {
		// Registering sends back presses here, where OnBackAction ignores them, instead of to
		// panels below.
		Globals.instance.backManager.RegisterObject(this);

		StartCoroutine(WaitToAppearPanel());

		SetMainText();
    }
	
	private IEnumerator WaitToAppearPanel()
	{
		yield return new WaitForSeconds(1f);
		
		GetComponent<Animator>().SetTrigger("Appear");
	}
	
	private void SetMainText()
	{
		Text mainText = this.transform.FindDeepChild("MainTextField").GetComponent<Text>();
        mainText.text = LanguageController.instance.GetRichString("RODO_InfoPanel_MainText");
	}
	
    public void OnAgreeButtonPressed()
    {
		AudioController.instance.Play("button");
		
		if(currentAgreement == 1)
		{
			currentAgreement = 2;
			this.transform.FindDeepChild("AgreementTextGroup").GetComponent<Animator>().SetTrigger("Next");
			
			ChangeAgreementCounter();
		}
		else if(currentAgreement == 2)
		{
			UserPreferences.instance.playerData.RODOAccepted = true;
			UserPreferences.instance.Save();
			
			Globals.instance.OnRodoAccepted();
			
			GetComponent<Animator>().SetTrigger("Disappear");
		}
    }

    public void OnDisagreeButtonPressed()
    {
		AudioController.instance.Play("button");

		// Application.Quit has no effect when running in the editor.
		Application.Quit();
    }

    public void OnBackAction()
    {
        //Nie można używać funkcji back na tym panelu - nie odtworzy się wymagany tekst!
    }
	
	public void ChangeAgreementCounter()
	{
		this.transform.FindDeepChild("Counter").GetComponent<Text>().text = "2 / 2";
	}

	public void OnEndAnimation()
	{
		Globals.instance.backManager.UnregisterObject(this);
        Destroy(this.gameObject);
	}
}
