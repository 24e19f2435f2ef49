/*
 * Withdraws consent when spawned. It clears and saves the flag and tells Globals; after one second
 * it opens the consent panel again and plays its own Hide animation. The animation's end event
 * calls OnEndAnimation, which unregisters the panel and destroys it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RODOCancelConsentSucessfully : MonoBehaviour, IOnEndAnimation, IBackAction
{
	private Animator anim;
	private UserPreferences userPreferences;
	private float waitSeconds = 1.0f;
	
    private void Awake()
    {
		anim = GetComponent<Animator>();
		userPreferences = UserPreferences.instance;
		
		Globals.instance.backManager.RegisterObject(this);
    }

    void Start()
    {
		StartCoroutine(ShowRODO());
    }

    private IEnumerator ShowRODO()
    {
		userPreferences.playerData.RODOAccepted = false;
		userPreferences.Save();
		Globals.instance.OnRodoConsentWithhold();
		
		yield return new WaitForSeconds(waitSeconds);
		
		GameObject prefab = Resources.Load<GameObject>("RODO_Info");
		Instantiate(prefab);
		
		anim.SetTrigger("Hide");
    }

    public void OnEndAnimation()
    {
        Globals.instance.backManager.UnregisterObject(this);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Back does nothing, but staying registered keeps the press from reaching panels beneath while
    /// this one is shown.
    /// </summary>
    public void OnBackAction()
    {
		// Nothing
    }
}
