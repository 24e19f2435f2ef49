/*
 * After a half-second pause, keeps the object named Utilities alive across scene changes and then
 * starts loading GameScene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingSceneObject : MonoBehaviour {

    private string nextSceneName = "GameScene";

    void Start() {
        StartCoroutine(DelayGoToNextScene());
    }

    private IEnumerator DelayGoToNextScene() {
        yield return new WaitForSeconds(0.5f);
        DontDestroyOnLoad(GameObject.Find("Utilities"));
        SceneManager.LoadSceneAsync(nextSceneName);
    }
}
