using UnityEngine;


/// <summary>
/// Per-source flag recording whether a sound was started with multipleScenes set.
/// </summary>
public class SoundController : MonoBehaviour {
    private bool multipleScenes = false;

    public void SetMultipleScenes(bool b)
    {
        multipleScenes = b;
    }

    public bool IfMultipleScenes()
    {
        return multipleScenes;
    }
}
