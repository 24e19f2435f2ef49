/*
 * Modal tutorial panel that blocks bottle and liquid-button input while it exists, and runs an
 * optional callback when OK is pressed. Animation events drive the rest. OnEndShow unfreezes the
 * Spine graphic. OnEndHide stops the blocking coroutine, clears both static flags and destroys the
 * panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class TutorialPanel : MonoBehaviour
{
    private UnityAction action;
    private Spine.Unity.SkeletonGraphic spine;
    private Animator anim;
    private Coroutine blockControlls;

    private void Awake()
    {
        this.spine = this.GetComponentInChildren<Spine.Unity.SkeletonGraphic>();
        this.anim = this.GetComponent<Animator>();

        this.blockControlls = this.StartCoroutine(this.BlockControls());
    }

    private IEnumerator BlockControls()
    {
        WaitForEndOfFrame waitForEndOfFame = new WaitForEndOfFrame();

        // The flags are set again at the end of every frame, so another object that clears them
        // cannot unblock input while the panel is open.
        while (true)
        {
            BottleController.blockAllBottlesController = true;
            ButtonPickLiquidController.blockAllButtonPickLiquidController = true;

            yield return waitForEndOfFame;
        }
    }

    public void SetOnClickAction(UnityAction action)
    {
        this.action = action;
    }

    public void OnClickButtonOk()
    {
        this.anim.SetTrigger("Hide");

        AudioController.instance.Play("button");

        // The action runs right away and once, before the hide animation finishes. Input stays
        // blocked until OnEndHide.
        if (this.action != null)
        {
            this.action();
            this.action = null;
        }
    }

    public void OnEndHide()
    {
        // Without stopping the coroutine, the flags would be set back to true at the end of the
        // frame.
        this.StopCoroutine(this.blockControlls);
        BottleController.blockAllBottlesController = false;
        ButtonPickLiquidController.blockAllButtonPickLiquidController = false;
        Destroy(this.gameObject);
    }

    public void OnEndShow()
    {
        this.spine.freeze = false;
    }
}
