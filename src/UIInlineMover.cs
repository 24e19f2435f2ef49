/*
 * Moves a RectTransform's anchored position from one point to another at moveSpeed units per
 * second, fires onAnimationEnd on arrival and then removes itself; Initialize has to set the
 * target before the first Update.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIInlineMover : MonoBehaviour {

    public float moveSpeed;
    public Vector3 from;
    public Vector3 to;

    RectTransform target;

    public UnityEvent onAnimationEnd = new UnityEvent();

    public void Initialize(Vector3 from, Vector3 to, RectTransform target) {
        this.from = from;
        this.to = to;
        this.target = target;
    }

    private void Update() {
        Vector3 moveToPosition = Vector3.MoveTowards(from, to, moveSpeed * Time.deltaTime);
        from = moveToPosition;
        target.anchoredPosition = moveToPosition;

        if (moveToPosition == to) {
            onAnimationEnd.Invoke();
            Destroy(this);
        }
    }
}
