/*
 * Holds a per-source flag that AudioController.Play sets on each pooled sound it starts.
 */
using UnityEngine;


public class SoundController : MonoBehaviour {
    private bool multipleScenes = false;

    public void SetMultipleScenes(bool multipleScenes)
    {
        this.multipleScenes = multipleScenes;
    }

    public bool IfMultipleScenes()
    {
        return multipleScenes;
    }
}
