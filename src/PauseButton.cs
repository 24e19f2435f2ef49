/*
 * Pause button that slides up 4 units to hide and back down to show. The hidden flag means
 * repeated calls never stack moves. While the button is held, all bottle controllers are blocked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PauseButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	private bool pauseButtonHidden;
	private float translationOffsetY = 4f;
	private float animationShowTime = 0.6f;
	private float animationHideTime = 0.6f;

	public void SetOnClickButtonAction(UnityAction action)
	{
		var btn = GetComponent<Button>();
		// Old listeners are removed, so only the latest action runs on click.
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(action);
	}

	public void ShowPauseButton()
	{
		if (pauseButtonHidden)
		{
			pauseButtonHidden = false;
			iTween.MoveBy(gameObject, Vector3.down * translationOffsetY, animationShowTime);
		}
	}

	public void HidePauseButton(bool hideImmediately)
	{
		if (!pauseButtonHidden)
		{
			pauseButtonHidden = true;
			if (hideImmediately)
			{
				// An immediate hide jumps to the hidden position with no tween. ShowPauseButton
				// still tweens back down by the same 4 units.
				transform.Translate(Vector3.up * translationOffsetY);
			}
			else
			{
				iTween.MoveBy(gameObject, Vector3.up * translationOffsetY, animationHideTime);
			}
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		// Sets a static flag for the whole time the pointer is held on the button.
		BottleController.blockAllBottlesController = true;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		BottleController.blockAllBottlesController = false;
	}

	public void LockButton()
	{
		GetComponent<Button>().interactable = false;
	}

	public void UnlockButton()
	{
		GetComponent<Button>().interactable = true;
	}
}
