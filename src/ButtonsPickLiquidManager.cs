/*
 * Builds the column of liquid buttons for a level in shuffled order, slides them in one after
 * another, and turns a click into a liquid choice. A choice shows the matching bottle through
 * BottlesManager and updates each button's zoom. Through a restartable coroutine, it reports the
 * liquid to LiquidPicker only after any stream still falling has stopped.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonsPickLiquidManager : MonoBehaviour
{
    private float buttons_start_position_x = -135f;
    private float buttons_end_position_x = 15f;
    private float buttons_start_position_y = 400f;
    private float buttons_next_button_position_y = 120f;

    private float timefirstButtonSlideIn;
    private float timeBetweenButtonsSlideIn = 0.25f;
    private List<ButtonPickLiquidController> buttons = new List<ButtonPickLiquidController>();

    private GameObject prefab;
    private LiquidPicker liquidPicker;
    private BottlesManager bottlesManager;

    private System.Random rnd = new System.Random();

    private Coroutine liquidPickDelay;

    public void Awake()
    {
        prefab = Resources.Load("Prefabs/Button_PickLiquid") as GameObject;
        liquidPicker = FindObjectOfType<LiquidPicker>();
        bottlesManager = FindObjectOfType<BottlesManager>();
    }

    /// <summary>
    /// Old buttons slide out and destroy themselves; the list is cleared at once so later calls no
    /// longer reach them.
    /// </summary>
    public void DeleteButton()
    {
        for(int i = 0; i < buttons.Count; i++)
        {
            if(buttons[i] != null)
            {
                buttons[i].SlideOutAnimation();
            }
        }
        buttons.Clear();
    }

    public void CreateButtons(List<LiquidType> types, GameObject canvasObject)
    {
        DeleteButton();

        // A copy is shuffled, so the caller's list keeps its order.
        List<LiquidType> randomTypes = new List<LiquidType>(types);
        this.Shuffle(randomTypes);

        CanvasWorldSpaceResize resize = canvasObject.GetComponent<CanvasWorldSpaceResize>();
        RectTransform rectTransform = canvasObject.GetComponent<RectTransform>();

        // Example: on a canvas 1920 high the first button sits at y -1520 and the next at -1400;
        // each starts at x 15 - 135 = -120 and slides to 15.
        float posY = -rectTransform.rect.height + this.buttons_start_position_y;
        float posX = this.buttons_end_position_x;
        for (int i = 0; i < randomTypes.Count; i++)
        {
            GameObject buttonGO = resize.CreateGameObjectAndSetPosition(prefab, new Vector3(posX + this.buttons_start_position_x, posY), prefab.name + "_" + randomTypes[i].ToString());
            ButtonPickLiquidController button = buttonGO.GetComponent<ButtonPickLiquidController>();

            button.SetStartAndEndPosition(new Vector3(posX + this.buttons_start_position_x, posY), new Vector3(posX, posY));
            button.SetLiquidType(randomTypes[i]);

            // button is declared inside the loop body, so each lambda captures its own button.
            button.SetOnClickAction(() => { OnClickButton(button); });

            buttons.Add(button);
            posY += this.buttons_next_button_position_y;
        }

        StartCoroutine(this.PlaySlideInAnimation(buttons, false));

    }


    /// <summary>
    /// In-place Fisher-Yates shuffle: each pass swaps position n with a random index from 0 to n.
    /// </summary>
    public void Shuffle<T>(IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rnd.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }


    /// <summary>
    /// Waits timefirstButtonSlideIn, 0 by default, then starts each slide 0.25 s apart; reverse
    /// starts from the last button. The list passed in is read as the loop reaches each index.
    /// </summary>
    IEnumerator PlaySlideInAnimation(List<ButtonPickLiquidController> buttons, bool reverse)
    {
        yield return new WaitForSeconds(timefirstButtonSlideIn);
        if (!reverse)
        {
            for(int i = 0; i < buttons.Count; i++)
            {
                buttons[i].SlideInAnimation();
                yield return new WaitForSeconds(timeBetweenButtonsSlideIn);
            }
        }
        else
        {
            for (int i = buttons.Count-1; i >= 0; i--)
            {
                buttons[i].SlideInAnimation();
                yield return new WaitForSeconds(timeBetweenButtonsSlideIn);
            }
        }
    }

    private void OnClickButton(ButtonPickLiquidController controller)
    {
        this.SelectLiquid(controller.liquidType);
    }

    /// <summary>
    /// Order matters: ShowBottle slides the other bottles out, whose callback zooms every button
    /// out, the clicked one included, and the loop below then zooms the chosen button back in. A
    /// newer choice cancels a pending report, so only the latest liquid reaches LiquidPicker.
    /// </summary>
    public void SelectLiquid(LiquidType liquidType)
    {
        string liquidTypeString = liquidType.ToString();
        this.bottlesManager.ShowBottle(liquidType);

        if (this.liquidPickDelay != null)
        {
            StopCoroutine(liquidPickDelay);
        }

        liquidPickDelay = StartCoroutine(LiquidPickDelay(liquidTypeString));

        for (int i = 0; i < this.buttons.Count; i++)
        {
            if (liquidType == this.buttons[i].liquidType)
            {
                this.buttons[i].ZoomIn();
            }
            else
            {
                this.buttons[i].ZoomOut();
            }
        }
    }

    /// <summary>
    /// Counts streams whose zeroLiquidValue is false. With none, the pick is reported at once;
    /// otherwise it polls at each end of frame and reports when the count drops below the previous
    /// frame's. previousCount starts at 0, so the first pass only records it: counts of 1, 1, then
    /// 0 end the wait.
    /// </summary>
    IEnumerator LiquidPickDelay(string liquidTypeString)
    {
        int previousCount = 0;


        int activeLiquids = 0;
        LiquidFallingController[] controllers = FindObjectsOfType<LiquidFallingController>();
        foreach(LiquidFallingController controller in controllers)
        {
            if (!controller.zeroLiquidValue)
            {
                activeLiquids++;
            }
        }

        if (activeLiquids > 0)
        {
            while (true)
            {
                activeLiquids = 0;

                controllers = FindObjectsOfType<LiquidFallingController>();
                foreach (LiquidFallingController controller in controllers)
                {
                    
                    if (!controller.zeroLiquidValue)
                    {
                        activeLiquids++;
                    }
                }

                if (activeLiquids < previousCount)
                {
                    break;
                }

                previousCount = activeLiquids;
                yield return new WaitForEndOfFrame();
            }
        }

        liquidPicker.LiquidPicked(liquidTypeString);
        this.liquidPickDelay = null;
    }

    /// <summary>
    /// Called whenever a bottle slides out; buttons still sliding in ignore it.
    /// </summary>
    public void ZoomOutAllButtons()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].ZoomOut();
        }
    }
}
