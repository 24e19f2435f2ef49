/*
 * Shows a drink count as current/max text and slides sideways to hide or show. Counts are clamped
 * so that max is at least 0 and current stays between 0 and max. The hidden flag keeps repeated
 * hide or show calls from stacking offsets.
 */
using UnityEngine; 
using UnityEngine.UI; 

public class DrinkCounter : MonoBehaviour
{
    private Text textComponent;

    private int maxDrinks;

    private int currentDrinks;

    private float translationOffsetX = 4f;

    private float animationShowTime = 0.6f;

    private float animationHideTime = 0.6f;

    private bool drinkCounterHidden = false;

    private void Awake()
    {
        this.textComponent = this.GetComponentInChildren<Text>();
    }

    public void SetMaxDrinks(int maxDrinks)
    {
        this.maxDrinks = maxDrinks;

        if (this.maxDrinks < 0)
        {
            this.maxDrinks = 0;
        }

        this.UpdateText();
    }

    public void SetCurrentDrinks(int currentDrinks)
    {
        this.currentDrinks = currentDrinks;

        if (this.currentDrinks >= maxDrinks)
        {
            this.currentDrinks = maxDrinks;
        }

        if (this.currentDrinks < 0)
        {
            this.currentDrinks = 0;
        }

        this.UpdateText();
    }

    public void AddNextDrink()
    {
        this.currentDrinks++;

        if (currentDrinks > maxDrinks)
        {
            currentDrinks = maxDrinks;
        }

        this.UpdateText();
    }

    /// <summary>
    /// Max is set first so current is clamped against the new maximum; for example, InitWith(5, 3)
    /// shows 3/3.
    /// </summary>
    public void InitWith(int currentDrinks, int maxDrinks)
    {
        SetMaxDrinks(maxDrinks);
        SetCurrentDrinks(currentDrinks);

        this.UpdateText();
    }

    private void UpdateText()
    {
        textComponent.text = currentDrinks + "/" + maxDrinks;
    }

    public void ShowDrinkCounter()
    {
        if (drinkCounterHidden)
        {
            drinkCounterHidden = false;
            iTween.MoveBy(gameObject, Vector3.right * translationOffsetX, animationShowTime);
        }
    }

    /// <summary>
    /// Moves left by translationOffsetX, at once with Transform.Translate or over animationHideTime
    /// with iTween; ShowDrinkCounter moves it right by the same amount.
    /// </summary>
    public void HideDrinkCounter(bool hideImmediately)
    {
        if (!drinkCounterHidden)
        {
            drinkCounterHidden = true;

            if (hideImmediately)
            {
                this.transform.Translate(Vector3.left * translationOffsetX);
            }
            else
            {
                iTween.MoveBy(gameObject, Vector3.left * translationOffsetX, animationHideTime);
            }
        }
    }

    public int GetCurrentDrink()
    {
        return currentDrinks;
    }

    public int GetMaxDrinks()
    {
        return maxDrinks;
    }
}
