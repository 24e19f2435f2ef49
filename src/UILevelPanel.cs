/*
 * Fills in one level button of the picker from the data passed to Initialize: crown, three stars,
 * level number and colours from the world's palette. Pressing it starts that level through
 * GameController and hides the picker.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelPanel : MonoBehaviour
{
	[SerializeField]
	private Image crownImage = null;

	[SerializeField]
	private Image backgroundImage = null;

	[SerializeField]
	private Image firstStar = null;

	[SerializeField]
	private Image secondStar = null;

	[SerializeField]
	private Image thirdStar = null;

	[SerializeField]
	private Text levelIdText = null;

	[SerializeField]
	private Color activeStartColour = default;

	[SerializeField]
	private WorldsColoursList worldsColours = null;

	private Button levelButton;

	private int worldId;
	private int levelId;
	private int progress;
	private bool crown;
	private int absoluteLevelId;

	private WorldColoursPalette palette;

	public void Initialize(int worldId, int levelId, int progress, bool crown, int absoluteLevelId)
	{
		this.absoluteLevelId = absoluteLevelId;
		this.levelId = levelId;
		this.worldId = worldId;
		this.progress = progress;
		this.crown = crown;

		palette = worldsColours.GetPalette(worldId);

		InitializePanel();
	}

	private void InitializePanel()
	{
		if (!crown)
		{
			crownImage.enabled = false;
		}

		// Stars light up in order by progress: progress 2 makes the first two stars active and
		// leaves the third inactive.
		if (progress < 3)
		{
			thirdStar.color = palette.inactiveStar;
		}
		else
		{
			thirdStar.color = activeStartColour;
		}

		if (progress < 2)
		{
			secondStar.color = palette.inactiveStar;
		}
		else
		{
			secondStar.color = activeStartColour;
		}

		if (progress < 1)
		{
			firstStar.color = palette.inactiveStar;
		}
		else
		{
			firstStar.color = activeStartColour;
		}

		levelIdText.text = levelId.ToString();

		levelButton = GetComponent<Button>();
		var colors = levelButton.colors;

		// Every state but pressed uses the plain background colour, so only a press changes the
		// button's look.
		colors.normalColor = palette.levelBackground;
		colors.highlightedColor = palette.levelBackground;
		colors.pressedColor = palette.levelBackgroundPressed;
		colors.disabledColor = palette.levelBackground;

		levelButton.colors = colors;
		backgroundImage.color = Color.white;
	}

	public void OnLevelPressed()
	{
		AudioController.instance.Play("button");
		// The absolute id, not the world-relative number shown on the label, selects the level.
		FindObjectOfType<GameController>().OnCustomLevelPicked(absoluteLevelId);
		FindObjectOfType<UILevelsPicker>().Hide();
	}
}
