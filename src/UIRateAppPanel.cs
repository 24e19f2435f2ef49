/*
 * Rate-app prompt that fills its top text from localized strings. It accepts input only while
 * visible, a flag set by the OnApear animation event and cleared when hiding starts. Rating sets
 * gameRated, saves, opens Globals.rateAppLink and hides; the OnHide event destroys the panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIRateAppPanel : MonoBehaviour,IBackAction
{

    public Text topText;
    private bool visible = false;

    /// <summary>
    /// {0} goes inside a color tag, {1} follows after a space, and {2} starts a new line inside a
    /// size tag.
    /// </summary>
    private string templateTopString = "<color=#f8df0dff>{0}</color> {1}<size=55>\n{2}</size>";

    void Awake()
    {
		Globals.instance.backManager.RegisterObject(this);
    }

    void Start()
    {
        string yellow = LanguageController.instance.GetStringWithNewLines("RateApp_DiscYellow");
        string white52 = LanguageController.instance.GetStringWithNewLines("RateApp_DiscWhite52");
        string white55 = LanguageController.instance.GetStringWithNewLines("RateApp_DiscWhite55");

        topText.text = string.Format(templateTopString, yellow, white52, white55);

    }

    public void OnCloseButtonPressed()
    {
        this.OnBackAction();
    }

    public void OnRateAppButtonPressed()
    {
        if (!visible)
        {
            return;
        }

        UserPreferences.instance.playerData.gameRated = true;
        UserPreferences.instance.Save();
        Application.OpenURL(Globals.instance.rateAppLink);
        OnBackAction();
    }

    public void OnApear()
    {
        visible = true;
    }

    public void OnHide()
    {
        // The panel is destroyed without unregistering; BackManager removes it when a later back
        // press finds the destroyed handler.
        Destroy(this.gameObject);
    }

    public void OnBackAction()
    {
        // Ignoring presses before OnApear and after the first Hide prevents the Hide trigger from
        // firing twice.
        if (!visible) { return; }
        this.GetComponent<Animator>().SetTrigger("Hide");
        visible = false;
    }
}
