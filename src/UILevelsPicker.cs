/*
 * Level picker that persists across scene loads, builds one world panel per world plus a trailing
 * new-levels-soon panel, and slides in and out over 0.3 seconds. Once every world panel has
 * reported through OnWorldInitialized, a coroutine enables the layout components one frame apart
 * and then hides the content until Show. Show and Hide run the same ShowStep tween in opposite
 * directions and register or unregister the picker with the back manager.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UILevelsPicker : MonoBehaviour, IBackAction
{
	[SerializeField]
	private UIWorldPanel worldPanelPrefab = null;

	[SerializeField]
	private RectTransform newLevelsSoonPrefab = null;

	[SerializeField]
	private Transform verticalLayoutTransform = null;

	[SerializeField]
	private RectTransform worldsScrollTransform = null;

	[SerializeField]
	private RectTransform movablePanel = null;

	[SerializeField]
	private float maxPanelOffset = -1280f;

	List<UIWorldPanel> worldsPanels = new List<UIWorldPanel>();
	private int worldsInitialized = 0;
	private RectTransform newLevelsSoonPanel;

	CanvasGroup canvasGroup;
	Canvas canvas;
	bool initialized = false;
	bool visible = false;

	void Awake()
	{
		canvas = GetComponent<Canvas>();
		canvasGroup = GetComponentInChildren<CanvasGroup>();
		canvasGroup.alpha = 0f;
		canvasGroup.interactable = false;

		canvas.enabled = false;
		DontDestroyOnLoad(gameObject);
		visible = false;
	}

	void Start()
	{
		ProgressManager manager = Globals.instance.progressManager;
		// World ids run from the minimum to the maximum inclusive, so panels are stacked by id.
		for (int worldId = manager.GetMinWorldId(); worldId <= manager.GetMaxWorldId(); worldId++)
		{
			var levels = manager.GetLevelsInWorlds(worldId).Cast<ILevelProgress>().ToList();

			var panel = Instantiate(worldPanelPrefab, verticalLayoutTransform);
			panel.Initialize(worldId, levels);
			worldsPanels.Add(panel);
		}

		newLevelsSoonPanel = Instantiate(newLevelsSoonPrefab, verticalLayoutTransform);
		SetNewLevelsPanelState();
		initialized = true;
	}

	public void OnWorldChanged(int worldId)
	{
		if (!initialized)
		{
			return;
		}

		var panel = worldsPanels.Find(x => x.WorldId == worldId);
		if (panel != null)
		{
			var manager = Globals.instance.progressManager;
			var levels = manager.GetLevelsInWorlds(worldId).Cast<ILevelProgress>().ToList();
			panel.RecreatePanels(levels);
		}

		SetNewLevelsPanelState();
	}

	void SetNewLevelsPanelState()
	{
		var lastUnlockedLevel = Globals.instance.progressManager.GetLastUnlockedLevel();
		var maxLevelId = Globals.instance.progressManager.GetMaxLevelId();
		// The teaser appears only once the last unlocked level is also the highest level and has
		// been played.
		if (lastUnlockedLevel.AbsoluteLevelId == maxLevelId && lastUnlockedLevel.PlayedThisLevel)
		{
			newLevelsSoonPanel.gameObject.SetActive(true);
		}
		else
		{
			newLevelsSoonPanel.gameObject.SetActive(false);
		}
	}

	public void OnWorldInitialized()
	{
		worldsInitialized++;
		if (worldsInitialized == worldsPanels.Count)
		{
			StartCoroutine(InitializeVerticalLayout());
		}
	}

	IEnumerator InitializeVerticalLayout()
	{
		WaitForEndOfFrame waitFor = new WaitForEndOfFrame();
		// Each wait lets a frame finish, so the layout group places the panels before the size
		// fitter measures them, and the panels are told of their place only after both.
		yield return waitFor;
		verticalLayoutTransform.GetComponentInParent<VerticalLayoutGroup>().enabled = true;
		yield return waitFor;
		verticalLayoutTransform.GetComponentInParent<ContentSizeFitter>().enabled = true;

		foreach (var worldPanel in worldsPanels)
		{
			worldPanel.OnPanelInVerticalLayout();
		}

		yield return waitFor;
		SetChildsState(false);

		float worldPanelSizeY = worldsPanels[0].GetComponent<RectTransform>().sizeDelta.y;
		// When the first world panel is shorter than the scroll view, the gap becomes bottom
		// padding: a 1000-high view and a 700-high panel give 300.
		if (worldPanelSizeY < worldsScrollTransform.sizeDelta.y)
		{
			float paddingRequired = worldsScrollTransform.sizeDelta.y - worldPanelSizeY;
			verticalLayoutTransform.GetComponent<VerticalLayoutGroup>().padding.bottom = Mathf.RoundToInt(paddingRequired);
		}
	}

	void SetChildsState(bool state = false)
	{
		for (int i = 0; i < this.transform.childCount; i++)
		{
			this.transform.GetChild(i).gameObject.SetActive(state);
		}
	}

	[ContextMenu("Show")]
	public void Show()
	{
		if (visible)
		{
			return;
		}

		SetChildsState(true);
		canvas.enabled = true;
		canvasGroup.alpha = 0f;
		canvasGroup.interactable = true;

		movablePanel.anchoredPosition = new Vector2(movablePanel.anchoredPosition.x, maxPanelOffset);

		// A hide still fading out is stopped, so its end does not close the picker again.
		iTween.Stop(gameObject);
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "onupdate", "ShowStep"));

		Globals.instance.backManager.RegisterObject(this);
		visible = true;
	}

	[ContextMenu("Hide")]
	public void Hide()
	{
		if (!visible)
		{
			return;
		}

		// A hide already under way has switched interactivity off, so a second call does nothing.
		if (canvasGroup.interactable == false)
		{
			return;
		}

		canvasGroup.interactable = false;

		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.3f, "onupdate", "ShowStep", "oncomplete", "OnHideEnd"));
		visible = false;
	}

	void OnHideEnd()
	{
		canvas.enabled = false;
		SetChildsState(false);

		Globals.instance.backManager.UnregisterObject(this);
	}

	/// <summary>
	/// Value 0 means hidden at maxPanelOffset and value 1 fully visible at y = 0; halfway with the
	/// default offset gives alpha 0.5 and y = -640.
	/// </summary>
	public void ShowStep(float value)
	{
		canvasGroup.alpha = value;
		movablePanel.anchoredPosition = new Vector2(movablePanel.anchoredPosition.x, maxPanelOffset * (1f - value));
	}

	public void OnBackAction()
	{
		AudioController.instance.Play("button");
		Hide();
	}
}
