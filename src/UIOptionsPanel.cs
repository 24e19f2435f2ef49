/*
 * Options screen that copies the saved sound and music flags onto its two toggle buttons without
 * raising their events, saves new flags when they are toggled, and starts or pauses background
 * music to match. It registers with the back manager, so a back action plays the Hide animation
 * once; OnEndHide destroys it. The Facebook button opens the app link when the Facebook Android
 * package is installed and the web link otherwise, and the privacy button instantiates a prefab
 * from Resources.
 */
using UnityEngine;

public class UIOptionsPanel : MonoBehaviour, IBackAction {
    public UIDoubleStateButton soundButton;
    public UIDoubleStateButton musicButton;

    bool hiding;

	// Use this for initialization
	void Start () {
        if (soundButton != null) {
            // SetState without raiseEvent only swaps the sprite, so restoring saved values neither
            // writes them back nor touches the music.
            soundButton.SetState(UserPreferences.instance.playerData.sound);
        }

        if (musicButton != null) {
            musicButton.SetState(UserPreferences.instance.playerData.music);
        }
        
        Globals.instance.backManager.RegisterObject(this);
	}

    public void OnFacebookButtonPressed() {
        AudioController.instance.Play("button");
        if (checkPackageAppIsPresent("com.facebook.katana")) {
            Application.OpenURL(Globals.instance.fbFanpageApplication);
        }
        else {
            Application.OpenURL(Globals.instance.fbFanpageLink);
        }
    }

    public void OnAchievementsButtonPressed() {
    }

    public void OnPrivacyButtonPressed() {
        AudioController.instance.Play("button");
        GameObject privacyMenuPrefab = Resources.Load<GameObject>("RODO_Privacy_Menu");
        Instantiate(privacyMenuPrefab);
    }

    public void OnMusicButtonPressed(bool state) {
        AudioController.instance.Play("button");
        UserPreferences.instance.playerData.music = state;
        UserPreferences.instance.Save();

        if (state) {
            AudioController.instance.PlayBackground("msc_background");
        }
        else {
            AudioController.instance.PauseBackground();
        }
    }

    public void OnSoundButtonPressed(bool state) {
        AudioController.instance.Play("button");
        UserPreferences.instance.playerData.sound = state;
        UserPreferences.instance.Save();
    }

    public void OnBackAction() {
        // The hiding flag makes repeated back presses during the animation do nothing.
        if (hiding) {
            return;
        }

        AudioController.instance.Play("button");
        hiding = true;
        GetComponent<Animator>().SetTrigger("Hide");
    }

    public void OnEndHide() {
        Destroy(gameObject);
    }

    public void OnEndShow() {
    }

    /// <summary>
    /// Scans every installed package through the Android PackageManager over the JNI bridge and
    /// compares names exactly; it relies on the Java bridge that Android players provide.
    /// </summary>
    bool checkPackageAppIsPresent(string package) {
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityAcitivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = unityAcitivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject packageList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);

        int numberOfPackages = packageList.Call<int>("size");
        for (int i = 0; i < numberOfPackages; i++) {

            AndroidJavaObject packageInfo = packageList.Call<AndroidJavaObject>("get", i);
            string packageName = packageInfo.Get<string>("packageName");
            if (packageName.CompareTo(package) == 0) {
                return true;
            }
        }

        return false;
    }
}
