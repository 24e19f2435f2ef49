/*
 * Countdown timer shown as a shrinking bar with a crown pin that marks the "excellent" time.
 * InitTimer must run before the count starts: it resets the bar, limits excellentTime to the
 * maximum and places the pin. While not paused, Update counts down and plays a countdown sound
 * once when 4 seconds remain. It also eases the bar, shrinks the crown once the excellent window
 * is over and calls onTimeEnd at zero. AddTime and SetCurrentTime raise the maximum if they go
 * past it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TimeCounter : MonoBehaviour
{
	private float excellentTime;
	private float maxTimeSeconds;
	private float currentSeconds;
	private float barWidth;
	private RectTransform barRT;
	private bool pause;

	private bool timerHidden;
	private Transform crownPin;
	private bool playedCrownAnimation;
	private float translationOffsetY = -4f;
	private float animationShowTime = 0.6f;
	private float animationHideTime = 0.6f;
	private float animationCrown = .3f;

	private float timeToCountdown = 4f;

	public UnityAction onTimeEnd;

	private void Awake()
	{
		DefineConnections();
	}

	private void DefineConnections()
	{
		barRT = transform.FindDeepChild("UI_Fill").GetComponent<RectTransform>();
		barWidth = barRT.sizeDelta.x;
		crownPin = transform.FindDeepChild("UI_Crown_Pin");
	}

	public void InitTimer(float maxTimeSeconds, float excellentTime, UnityAction onTimeEnd)
	{
		this.onTimeEnd = onTimeEnd;

		if (excellentTime > maxTimeSeconds)
		{
			excellentTime = maxTimeSeconds;
		}

		this.maxTimeSeconds = maxTimeSeconds;
		currentSeconds = maxTimeSeconds;
		this.excellentTime = excellentTime;

		barRT.sizeDelta = new Vector3(barWidth, barRT.sizeDelta.y);

		// With a maximum of 60, an excellent time of 20 and a bar width w, the pin sits at 40·w/60
		// − w/2 = w/6.
		float crownPinPosX = (maxTimeSeconds - excellentTime) * barWidth / maxTimeSeconds - barWidth / 2;
		crownPin.transform.localPosition = new Vector3(crownPinPosX, crownPin.transform.localPosition.y, crownPin.transform.localPosition.z);
		crownPin.transform.localScale = new Vector3(1f, 1f, 1f);
		playedCrownAnimation = false;

		// Stops any crown tween left over from an earlier run.
		iTween.Stop(this.gameObject);
	}

	public float GetCurrentTime()
	{
		return currentSeconds;
	}

	public void SetCurrentTime(float time)
	{
		currentSeconds = time;
		// Raising the maximum keeps currentSeconds/maxTimeSeconds at most 1, so the bar never
		// grows wider than barWidth.
		if (currentSeconds > maxTimeSeconds)
		{
			maxTimeSeconds = currentSeconds;
		}
		UpdateBar();
	}

	public void PauseTimer()
	{
		pause = true;
		AudioController.instance.StopSounds("countdown");
	}

	public void ResumeTimer()
	{
		pause = false;
	}

	public void AddTime(float time)
	{
		currentSeconds += time;
		if (currentSeconds > maxTimeSeconds)
		{
			maxTimeSeconds = currentSeconds;
		}
		UpdateBar();
	}

	public void SubtractTime(float time)
	{
		currentSeconds -= time;
		if (currentSeconds <= 0)
		{
			currentSeconds = 0;
		}
		UpdateBar();
		// Every call that leaves the time at 0 invokes onTimeEnd, even when it was already 0.
		if (currentSeconds <= 0 && onTimeEnd != null)
		{
			onTimeEnd();
		}
	}

	public void ShowTimer()
	{
		if (timerHidden)
		{
			timerHidden = false;
			iTween.MoveBy(gameObject, Vector3.down * translationOffsetY, animationShowTime);
		}
	}

	public void HideTimer(bool hideImmediately)
	{
		if (!timerHidden)
		{
			timerHidden = true;
			if (hideImmediately)
			{
				transform.Translate(Vector3.up * translationOffsetY);
			}
			else
			{
				iTween.MoveBy(gameObject, Vector3.up * translationOffsetY, animationHideTime);
			}
		}
	}

	private void Update()
	{
		if (currentSeconds > 0 && !pause)
		{
			currentSeconds = Mathf.Max(0, currentSeconds - Time.deltaTime);

			// Adding deltaTime back gives the previous value, so the sound plays only on the frame
			// that crosses 4. For example, 4.01 to 3.99 with dt 0.02 gives 0.01 ≥ 0 and −0.01 < 0.
			if ((timeToCountdown - currentSeconds) >= 0 && (timeToCountdown - (currentSeconds + Time.deltaTime)) < 0)
			{
				AudioController.instance.Play("countdown", null, false, false);
			}

			UpdateBar();
			UpdateCrown();

			// Update runs this block only while time is above zero, so onTimeEnd is called once
			// here when the count reaches zero.
			if (currentSeconds <= 0 && onTimeEnd != null)
			{
				onTimeEnd();
			}
		}
	}

	private void UpdateBar()
	{
		if (currentSeconds <= 0)
		{
			barRT.sizeDelta = new Vector3(0f, barRT.sizeDelta.y);
		}
		else
		{
			float width = barWidth * currentSeconds / maxTimeSeconds;
			// Moves halfway from the current width toward the target, so the bar eases. For
			// example, a target of 50 and a current width of 60 gives 55. At zero it snaps
			// straight to 0.
			width = Mathf.Lerp(width, barRT.sizeDelta.x, 0.5f);
			barRT.sizeDelta = new Vector3(width, barRT.sizeDelta.y);
		}
	}

	private void UpdateCrown()
	{
		// Fires once more than excellentTime seconds have passed, and tweens the pin's scale from
		// this object's x scale down to 0.
		if (currentSeconds < (maxTimeSeconds - excellentTime) && !playedCrownAnimation)
		{
			playedCrownAnimation = true;
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", transform.localScale.x,
				"to", 0f,
				"onupdate", "OnUpdateAnimation",
				"time", animationCrown
				));
		}
	}

	public void OnUpdateAnimation(float value)
	{
		crownPin.transform.localScale = new Vector3(value, value, value);
	}

	/// <summary>
	/// The crown counts as visible only until its shrink animation has started.
	/// </summary>
	public bool IsCrownVisible()
	{
		if (playedCrownAnimation)
		{
			return false;
		}
		return true;
	}
}
