/*
 * Privacy menu with two actions: opening the privacy policy URL from Globals, and cancelling
 * consent. Cancelling spawns RODOCancelConsentSucessfully and hides this menu. Back also hides the
 * menu, and the end of the Hide animation unregisters it and destroys the object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RODOPrivacyMenu : MonoBehaviour, IBackAction, IOnEndAnimation
{
	private Animator anim;
	private Globals globals;
	private AudioController audio;
	
	private UserPreferences userPrefernces;
    public void Awake()
    {
		 anim= GetComponent<Animator>();
		 globals = Globals.instance;
		 userPrefernces = UserPreferences.instance;
		 audio = AudioController.instance;
		
        globals.backManager.RegisterObject(this);
    }

    public void OnClickCancelConsent()
	{
		audio.Play("button");
		
		// The spawned panel registers in its Awake, during Instantiate, so it sits above this menu
		// in BackManager while this menu is still hiding.
		GameObject prefab = Resources.Load<GameObject> ("RODO_CancelConsent_Sucessfully");
		Instantiate(prefab);
		
		anim.SetTrigger("Hide");
		
		//Później już nie używam przycisku back - takie założenie, bo zbiera się toast notification i coś może popieprzyć w gierce!
		
	}
	
	public void OnClickPrivacy()
	{
		audio.Play("button");
		
		AnalyticsController.SpecialButtonPressed(SpecialButtonType.OptionsPolicyPrivacy);
        Application.OpenURL(globals.privacyPolicyLink);
	}

    public void OnBackAction()
    {
		audio.Play("button");

		anim.SetTrigger("Hide");
    }
	
	public void OnEndAnimation()
	{
        globals.backManager.UnregisterObject(this);
        Destroy(this.gameObject);
	}
}
