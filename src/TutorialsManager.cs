/*
 * Opens tutorial panels by id from prefabs named UI_Tutorial_<id> and, when one closes, saves one
 * more step of tutorial progress and notifies GameController.
 */
using UnityEngine;

public class TutorialsManager
{
	private const string tutorialPanelsPath = "Prefabs/";
	private const string tutorialPanelsPrefix = "UI_Tutorial_";

	public static bool IsTutorialOpen = false;

	public static bool OpenTutorial(int tutorialId)
	{
		var prefabpath = tutorialPanelsPath + tutorialPanelsPrefix + tutorialId;
		var prefab = Resources.Load<GameObject>(prefabpath);
		// No prefab for this id means no tutorial, reported as false without touching
		// IsTutorialOpen.
		if (prefab == null)
		{
			return false;
		}

		var instance = GameObject.Instantiate(prefab);
		var panel = instance.GetComponent<TutorialPanel>();
		panel.SetOnClickAction(OnTutorialPanelClosed);

		IsTutorialOpen = true;
		return true;
	}

	public static void OnTutorialPanelClosed()
	{
		IsTutorialOpen = false;

		// Save tutorial progress
		UserPreferences.instance.playerData.tutorialProgress++;
		UserPreferences.instance.Save();

		GameObject.FindObjectOfType<GameController>().OnTutorialClosed();
	}
}
