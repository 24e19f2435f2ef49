/*
 * Moves the glass from where it is to a given point while turning it to a fixed z angle. Play
 * captures the start values and resets the timer. Update then lerps position over animationTime
 * and rotation over angleAnimationTime, with both lerps clamped at the end. When the target is
 * reached, onAnimationEnd fires once and the animation stops.
 */
using UnityEngine;

public class GlassMoveTo : MonoBehaviour
{
    public float angle;
    public float angleAnimationTime;
    public float animationTime;
    public UnityEngine.Events.UnityEvent onAnimationEnd = new UnityEngine.Events.UnityEvent();

    private Vector3 targetPosition;
    private Vector3 initialPosition;
    private Vector3 initialAngle;

    private float playTime;
    private bool playing;

    public void Play(Vector3 position)
    {
        initialPosition = transform.position;
        initialAngle = transform.localEulerAngles;
        targetPosition = position;
        playing = true;
        playTime = 0;
    }

    private void Update()
    {
        if (!playing)
        {
            return;
        }

        playTime += Time.deltaTime;

        // rotate the glass
        transform.localEulerAngles = Vector3.Lerp(initialAngle, Vector3.forward * angle, playTime / angleAnimationTime);


        // The rotation above runs on its own duration. If angleAnimationTime is longer than
        // animationTime, rotation stops partway when the move ends.
        transform.position = Vector3.Lerp(initialPosition, targetPosition, playTime / animationTime);

        // Unity's Vector3 == compares approximately, and the clamped Lerp lands exactly on the
        // target once playTime reaches animationTime.
        if(transform.position == targetPosition)
        {
            onAnimationEnd.Invoke();
            playing = false;
        }
    }
}
