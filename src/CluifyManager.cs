using UnityEngine;

/// <summary>
/// Starts the Cluify SDK on Android once per app run.
/// </summary>
public class CluifyManager
{
    public static int RUNTIME_PERMISSIONS_MIN_SDK_LEVEL = 23;
    private static bool isInitialized = false;

    public static void InitializeCluify()
    {
        Debug.Log("On Initialize Cluify");
        // Both branches set the flag, so a second call does nothing, even if permissions were
        // refused.
        if (isInitialized) return;

        // Android 6.0 (API 23) introduced runtime permissions.
        if (GetSDKLevel() < RUNTIME_PERMISSIONS_MIN_SDK_LEVEL)
        {
            Debug.Log("Starting cluify");
            ///starting the sdk at a level that does not require runtime permissions since you can't pop up the system menu for grating runtime permissions while an app is loading
            StartCluify();
        }
        else
        {
            Debug.Log("Requesting permissions");
            //starting the sdk at a level that does require runtime permissions it will show the operating system permission granting menu.
            //this might pop up permission settings the user may not want to grant.
            RequestCluifyPermissions();
        }
        isInitialized = true;
    }

    public static void StartCluify()
    {
        using (AndroidJavaClass cluifyClass = new AndroidJavaClass("com.cluify.android.CluifyManager"))
        {
            cluifyClass.CallStatic("start", GetActivity());
        }
    }
    public static void RequestCluifyPermissions()
    {
        using (AndroidJavaClass cluifyClass = new AndroidJavaClass("com.cluify.android.CluifyManager"))
        {
            cluifyClass.CallStatic("requestPermissions", GetActivity());
        }
    }
    public static AndroidJavaObject GetActivity()
    {
        // Android only; AndroidJavaClass fails on other platforms.
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
    public static int GetSDKLevel()
    {
        // Reads android.os.Build.VERSION.SDK_INT through raw JNI.
        System.IntPtr cls_VERSION = AndroidJNI.FindClass("android/os/Build$VERSION");
        System.IntPtr fid_SDK_INT = AndroidJNI.GetStaticFieldID(cls_VERSION, "SDK_INT", "I");
        int sdk = AndroidJNI.GetStaticIntField(cls_VERSION, fid_SDK_INT);

        return sdk;
    }
}
