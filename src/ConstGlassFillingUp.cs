/*
 * Feeds GameController a total fill of 1 over about 0.2 seconds from a temporary GameObject, then
 * sends 0 and destroys that object. The step is sampled once: with a 0.02 s smoothed delta, ten
 * calls of 0.1 are made.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConstGlassFillingUp : MonoBehaviour
{
	private void StartConstGlassFillingUp(GameController gameController)
	{
		StartCoroutine(ConstGlassFillingUpCoroutine(gameController));
	}

	private IEnumerator ConstGlassFillingUpCoroutine(GameController gameController)
	{
		float value = 1f;
		float time = 0.2f;

		float delta = Time.smoothDeltaTime;
		float curValue = delta * value / time;

		while (time > 0)
		{
			time = Mathf.Max(0f, time - delta);

			gameController.GlassFillingUp(curValue);

			yield return new WaitForSeconds(delta);
		}

		gameController.GlassFillingUp(0f);
		DestroyObject(this.gameObject);
	}

	public static void CreateObject(GameController gameController)
	{
		GameObject gameObject = new GameObject();
		gameObject.AddComponent<ConstGlassFillingUp>().StartConstGlassFillingUp(gameController);
	}
}
