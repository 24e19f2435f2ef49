/*
 * Spreads a 0–3 score over three Star children found by name, and slides the group in and out
 * horizontally. SetProgress clamps the score and fills the stars in order, each taking at most 1
 * of what is left. GetStars turns the stored score into a count of full stars.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StarsManager : MonoBehaviour
{
	private bool starsHidden;
	private Dictionary<int, Star> stars = new Dictionary<int, Star>();
	private float currentProgress;

	private float translationOffsetX = -4f;
	private float animationShowTime = 0.6f;
	private float animationHideTime = 0.6f;

	private void Awake()
	{
		stars.Add(1, transform.FindDeepChild("UI_Star_1").GetComponent<Star>());
		stars.Add(2, transform.FindDeepChild("UI_Star_2").GetComponent<Star>());
		stars.Add(3, transform.FindDeepChild("UI_Star_3").GetComponent<Star>());
	}

	public void SetProgress(float value)
	{
		if (value <= 0)
		{
			value = 0;
		}

		if (value >= 3)
		{
			value = 3;
		}

		currentProgress = value;

		float remainingProgress = value;
		// A score of 1.7 gives 1 to the first star, 0.7 to the second and 0 to the third.
		float firstStarProgress = Mathf.Min(1, Mathf.Max(0, remainingProgress));
		remainingProgress -= firstStarProgress;
		float secondStarProgress = Mathf.Min(1, Mathf.Max(0, remainingProgress));
		remainingProgress -= secondStarProgress;
		float thirdStarProgress = Mathf.Min(1, Mathf.Max(0, remainingProgress));

		stars[1].SetProgress(firstStarProgress);
		stars[2].SetProgress(secondStarProgress);
		stars[3].SetProgress(thirdStarProgress);
	}

	public void ShowStars()
	{
		if (starsHidden)
		{
			starsHidden = false;
			// translationOffsetX is -4, so showing moves the group 4 units left and hiding moves
			// it 4 units right.
			iTween.MoveBy(gameObject, Vector3.right * translationOffsetX, animationShowTime);
		}
	}

	public void HideStars(bool hideImmediately)
	{
		if (!starsHidden)
		{
			starsHidden = true;
			if (hideImmediately)
			{
				transform.Translate(Vector3.left * translationOffsetX);
			}
			else
			{
				iTween.MoveBy(gameObject, Vector3.left * translationOffsetX, animationHideTime);
			}
		}
	}

	public int GetStars()
	{
		// These checks count values like 1.9999 as whole stars instead of flooring them down. Any
		// other value is floored, so 2.5 gives 2.
		if (Mathf.Approximately(currentProgress, 1))
		{
			return 1;
		}

		if (Mathf.Approximately(currentProgress, 2))
		{
			return 2;
		}

		if (Mathf.Approximately(currentProgress, 3))
		{
			return 3;
		}

		return Mathf.FloorToInt(currentProgress);
	}
}
