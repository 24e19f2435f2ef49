/*
 * Plays a list of ShakeSteps as rotations about z. Each step lerps from the angle held at its
 * start to its endAngle over its stepTime, then loads the next. After the last step,
 * onAnimationEnd fires and playback stops. Play loads step 0 at once, but a coroutine delays
 * motion by a random 0 to 0.2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShakeAnimation : MonoBehaviour
{
    public List<ShakeStep> animationSteps = new List<ShakeStep>();
    public UnityEngine.Events.UnityEvent onAnimationEnd = new UnityEngine.Events.UnityEvent();

    private int step;
    private float stepTime;
    private float initialAngle;
    private ShakeStep currentStep;
    private bool playing;

    public void Play()
    {
        step = -1;
        StartCoroutine(DelayShakeAnimation());
        // Starting at -1 lets this call load step 0.
        SetNextStep();
    }

    private IEnumerator DelayShakeAnimation()
    {
        yield return new WaitForSeconds(Random.Range(0f, 0.2f));
        playing = true;
    }

    private void Update()
    {
        if (!playing)
        {
            return;
        }

        stepTime += Time.deltaTime;
        float angle = Mathf.Lerp(initialAngle, currentStep.endAngle, stepTime / currentStep.stepTime);
        transform.localEulerAngles = Vector3.forward * angle;

        // The step ends once stepTime reaches its duration, where the clamped Lerp stands at
        // endAngle, give or take rounding.
        if(stepTime >= currentStep.stepTime)
        {
            SetNextStep();
        }
    }

    private void SetNextStep()
    {
        step++;

        if(step >= animationSteps.Count)
        {
            onAnimationEnd.Invoke();
            playing = false;
        }
        else
        {
            stepTime = 0;
            initialAngle = transform.localEulerAngles.z;
            // localEulerAngles.z is in 0 to 360; folding it to -180 to 180 keeps lerps to negative
            // endAngles short. Example: 350 becomes -10.
            if (initialAngle > 180)
            {
                initialAngle -= 360;
            }
            currentStep = animationSteps[step];
        }
    }
}

/// <summary>
/// One shake step: the z angle to reach, in degrees, and the seconds to take doing so.
/// </summary>
[System.Serializable]
public class ShakeStep
{
    public float endAngle;
    public float stepTime;
}
