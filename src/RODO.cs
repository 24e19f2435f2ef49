using UnityEngine;

public static class RODO
{
    /// <summary>
    /// Shows the consent panel prefab when no consent is saved; otherwise it goes straight to
    /// Globals.OnRodoAccepted.
    /// </summary>
    public static void TryOpenRODOPanel()
    {
        if(UserPreferences.instance.playerData.RODOAccepted == false)
        {
            Object.Instantiate(Resources.Load("RODO_Info"));
        }
        else
        {
            Globals.instance.OnRodoAccepted();
        }
    }
}
