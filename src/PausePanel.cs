/*
 * Pause overlay whose buttons each play a click and trigger the Hide animation; restart and menu
 * also call GameController and clear the stored callback, so only Continue lets OnEndHide run the
 * action registered through SetOnEndHideAction before the panel destroys itself.
 */
using UnityEngine;
using UnityEngine.Events;

public class PausePanel : MonoBehaviour {
    GameController gameController;
    Animator animator;

    UnityAction onEndHideAction;

    public void Awake() {
        animator = GetComponent<Animator>();
        gameController = FindObjectOfType<GameController>();
    }

    public void SetOnEndHideAction(UnityAction onEndHideAction) {
        this.onEndHideAction = onEndHideAction;
    }

    public void OnClickContinue() {
        AudioController.instance.Play("button");
        animator.SetTrigger("Hide");
    }

    public void OnClickRestart() {
        AudioController.instance.Play("button");
        animator.SetTrigger("Hide");
        gameController.OnRestartLevel();
        // Cleared so the registered action is skipped when this hide finishes.
        onEndHideAction = null;
    }

    public void OnClickMenu() {
        AudioController.instance.Play("button");
        animator.SetTrigger("Hide");
        gameController.BackToMainMenu();
        onEndHideAction = null;
    }

    public void OnEndHide() {
        if (onEndHideAction != null) {
            onEndHideAction();
        }
        Destroy(gameObject);
    }

    public void OnEndShow() {

    }
}
