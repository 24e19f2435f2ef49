/*
 * One star of the score display. A child rect fills vertically in proportion to a 0–1 value, and
 * reaching full plays a two-stage fade-in. SetProgress starts the sequence once when the value
 * reaches 1, and cancels it and hides the finished images when the value drops below 1. iTween's
 * onupdate and oncomplete call the public animation methods by their string names, so renaming
 * those methods breaks the chain.
 */
using UnityEngine;
using UnityEngine.UI;

public class Star : MonoBehaviour {
	private RectTransform progress;
	private Image finishedShine;
	private Image finished;
	private float height;
	private bool playingAnimation;
	[SerializeField]
	private string starSound = null;
	private float animationSpeed1 = 0.2f;
	private float animationSpeed2 = 0.4f;

	private void Awake ()
	{
		progress = transform.FindDeepChild("UI_Star_Progress").GetComponent<RectTransform>();
		finishedShine = transform.FindDeepChild("UI_Star_Finished_Shine").GetComponent<Image>();
		finished = transform.FindDeepChild("UI_Star_Finished").GetComponent<Image>();
		// The full fill height is the star sprite's rect height.
		height = transform.GetComponent<Image>().sprite.rect.height;

		SetProgress(0f);
	}

	/// <summary>
	/// Sets the progress [0,1]
	/// </summary>
	public void SetProgress(float progressValue)
	{
		if (progressValue < .0f)
		{
			progressValue = .0f;
		}

		if (progressValue > 1.0f)
		{
			progressValue = 1.0f;
		}

		// With a height of 100 and a progress of 0.25, the fill is 25 high.
		float filledHeight = height * progressValue;
		progress.sizeDelta = new Vector3(progress.sizeDelta.x, filledHeight);

		if (progressValue >= 1 && !playingAnimation)
		{
			playingAnimation = true;
			PlayShineAnimation();
		}
		
		// A drop below 1 stops this object's tweens and makes both finished images transparent, so
		// the shine plays again the next time the value reaches 1.
		if (playingAnimation && progressValue != 1)
		{
			iTween.Stop(this.gameObject);
			finishedShine.color = new Color(finishedShine.color.r, finishedShine.color.g, finishedShine.color.b, 0);
			finished.color = new Color (finishedShine.color.r, finishedShine.color.g, finishedShine.color.b, 0);
			playingAnimation = false;
		}
	}

	void PlayShineAnimation()
	{
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 0f,
			"to", 1.0f,
			"onupdate", "OnUpdateAnimation1",
			"time", animationSpeed1,
			"oncomplete", "OnUpdateAnimation1End"));
	}

    public void OnUpdateAnimation1(float value)
    {
		finishedShine.color = new Color(finishedShine.color.r, finishedShine.color.g, finishedShine.color.b, value);
		// The sound plays only on an update whose value is exactly 1.
		if (value == 1)
		{
			AudioController.instance.Play(starSound, null, false, false);
		}
    }

	/// <summary>
	/// Starts the second stage, the fade-in of the finished image, after the shine fade is
	/// complete.
	/// </summary>
	public void OnUpdateAnimation1End()
	{
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 0f,
			"to", 1.0f,
			"onupdate", "OnUpdateAnimation2",
			"time", animationSpeed2,
			"oncomplete", "OnUpdateAnimation2End"));
	}

	public void OnUpdateAnimation2(float value)
	{
		finished.color = new Color (finishedShine.color.r, finishedShine.color.g, finishedShine.color.b, value);
	}

	public void OnUpdateAnimation2End()
	{
		
	}
}
