/*
 * Drives one pourable bottle: a vertical mouse drag tilts it, the first frame of a drag spawns a
 * falling-liquid stream that follows the bottle, and ending the drag stops the stream, disables
 * the bottle and slides it back out after a delay. Each frame Update saves the previous angle and
 * reads input into currentAngle. UpdateBottle then applies the tilt, sizes the stream and lets
 * UpdateFluid swing the inner liquid sprite as a damped wave driven by the angle change.
 * SlideInAnimation and SlideOutAnimation move the bottle between startPosition and endPosition
 * with iTween, which calls the handlers named in its hash by string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class BottleController : MonoBehaviour
{
    /// <summary>
    /// Shared by every bottle; while it is true, MouseInput treats the mouse as released, so a held
    /// drag ends. The pick-liquid buttons set it on pointer down and clear it on pointer up.
    /// </summary>
    public static bool blockAllBottlesController = false;
    public Material backgroundFluidMaterial;
    public Material foregroundFluidMaterial;

    public Vector3 endPosition;
    public Vector3 startPosition;

    /// <summary>
    /// Degrees per frame, not per second, used when the bottle eases toward 0 or back down to
    /// minAngle.
    /// </summary>
    private float speed = 2f;
    /// <summary>
    /// Tilt range in degrees; the drag mapping spreads maxAngle - minAngle = 19.7 over twice
    /// mouseMaxMove, so the largest drag reaches 9.85, not maxAngle.
    /// </summary>
    protected float maxAngle = 10f;
    protected float minAngle = - 9.7f;


    /// <summary>
    /// Pixels added to the drag origin so that moving above the press point or past mouseMaxMove
    /// re-anchors the drag instead of leaving a dead zone; reset to 0 when the drag ends.
    /// </summary>
    protected float inputOffset = 0f;
    protected float currentAngle;

    private LiquidFallingController liquidFallingController;

    /// <summary>
    /// Drag distance that gives the largest tilt; longer drags are clamped to it.
    /// </summary>
    private float mouseMaxMove = 300f; //px
    /// <summary>
    /// Drags of at most this many pixels count as a hold, which only eases the angle up toward 0.
    /// </summary>
    private float mouseToleranceClick = 5f; //px
    private float mouseMinMove = 0f;


    private bool startedFallingFluidAnimation = false;
    private Vector3 lastMousePosition = Vector3.zero;



    private float minFluidWith = 0.15f;

    private GameObject prefabLiquidFalling;

    public bool enabledObject = false;

    private bool startedClick = false;

    private GameObject bottleLiquid;
    private GameObject bottleLiquidStart;
    private Transform glassFront;

    //LIQUID
    protected float lastAngle;
    private float offsetAngle = 0f;
    private float orginalOffsetAngle = 0f;
    private float currentOffsetAngle = 0f;



    private float slideInTime = 0.25f;
    private float slideOutTime = 0.25f;

    private float delaySlideOutTime = 0.5f;

    /// <summary>
    /// Presses whose screen x is at or left of this are ignored; Start multiplies it by the canvas
    /// scale into blockPositionXAfterScale.
    /// </summary>
    private float blockPositionX = 160f;
    private float blockPositionXAfterScale = 160f;


    /// <summary>
    /// Wave speed is divided by this; it restarts at startingDivider on each angle change and grows
    /// by multiplierDivider after each full swing.
    /// </summary>
    private float divider = 1f;
    private float startingDivider = 1f;
    private float multiplierDivider = 1.2f;

    /// <summary>
    /// Bounds for the wave amplitude and the per-frame wave speed computed in UpdateFluid.
    /// </summary>
    private float minBottleLiquidJump = 2f;
    private float maxBottleLiquidJump = 6f;

    private float minLiquidSpeed = 0.05f;
    private float maxLiquidSpeed = 0.3f;

    private float cuttoffAnimation = 0.1f;


    private BottleWaveState waveState = BottleWaveState.NULL;
    private float botttleLiquidSpeedCurrentWave;

    private UnityAction onBottleSlideOutAction;

    private bool slideInAnimation = false;

    // Start is called before the first frame update
    protected virtual void Start()
    {
        // Resolves the stream prefab and the two child sprites by name, so the bottle prefab must
        // contain BottleLiquid and BottleLiquidStart.
        prefabLiquidFalling = Resources.Load<GameObject>("Prefabs/LiquidFalling");

        bottleLiquid = transform.FindDeepChild("BottleLiquid").gameObject;
        bottleLiquidStart = transform.FindDeepChild("BottleLiquidStart").gameObject;

        // The liquid type is the text after the first underscore of the object name, which
        // BottlesManager sets to Bottle_<type>. Without colour data the materials keep what the
        // inspector gave them.
        LiquidType liquidType = LiquidTypes.GetLiquidType(gameObject.name.Split('_')[1]);
        LiquidColorData data = Globals.instance.liquidColorsDataManager.GetColorDataForLiquid(liquidType);
        if (data != null)
        {
            bottleLiquid.GetComponent<SpriteRenderer>().color = data.bottleLiquid;

            // Two materials are made so the stream's back and front layers can carry different
            // colours.
            Shader shader = Shader.Find("UI/Default");
            backgroundFluidMaterial = new Material(shader);
            backgroundFluidMaterial.color = data.fallingLiquidBackground;

            foregroundFluidMaterial = new Material(shader);
            foregroundFluidMaterial.color = data.fallingLiquidForeground;
        }

        //UI scale
        blockPositionXAfterScale = blockPositionX * FindObjectOfType<CanvasWorldSpaceResize>().scale.x;
    }

    /// <summary>
    /// Maps a vertical drag to currentAngle. Example: dragging 150 px down gives 150 * 19.7 / 600 =
    /// 4.925 degrees, and 300 px or more gives 9.85. A press held within 5 px raises the angle by 2
    /// per frame, never past 0. With no drag, the angle falls by 2 per frame to minAngle.
    /// </summary>
    protected void MouseInput()
    {
        if (Input.GetMouseButtonDown(0) && enabledObject && !blockAllBottlesController)
        {
            if (Input.mousePosition.x > blockPositionXAfterScale)
            {
                startedClick = true;
                lastMousePosition = Input.mousePosition;
            }
        }
        if (Input.GetMouseButton(0) && enabledObject && !blockAllBottlesController && startedClick)
        {
            float posY = Input.mousePosition.y;
            // Downward distance from the press point in pixels, shifted by inputOffset.
            float click = lastMousePosition.y + inputOffset - posY;
            // Moving above the press point shifts the anchor up, so the first pixel back down
            // tilts at once.
            if (click < 0)
            {
                inputOffset -= click;
                click = 0f;
            }

            // Likewise, past mouseMaxMove the anchor follows the mouse, so moving back up lowers
            // the tilt immediately.
            if (click > mouseMaxMove)
            {
                inputOffset += mouseMaxMove - click;
                click = mouseMaxMove;
            }


            if (click <= mouseToleranceClick)
            {
                currentAngle = Mathf.Min(0, currentAngle + speed);
            }
            else
            {
                float angle = (click - mouseMinMove) * (this.maxAngle - this.minAngle) / ((mouseMaxMove - mouseMinMove) * 2f);
                currentAngle = Mathf.Max(0, angle);
            }
        }
        else
        {
            // Released, disabled or blocked: the drag ends, which Update reads as the end of a
            // pour.
            inputOffset = 0f;
            startedClick = false;
            currentAngle = Mathf.Max(this.minAngle, currentAngle - speed);
        }
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        // Saved before input is read so UpdateFluid can see this frame's angle change.
        lastAngle = currentAngle;

        MouseInput();

        // One stream per drag, created on the first frame startedClick is set, attached to the
        // BottleLiquidStart child and to the glass given through SetGlassTransform.
        if (startedClick && !startedFallingFluidAnimation)
        {
            startedFallingFluidAnimation = true;
            GameObject fluid = Instantiate(prefabLiquidFalling);
            liquidFallingController = fluid.GetComponent<LiquidFallingController>();
            liquidFallingController.transform.position = liquidFallingController.transform.position;
            liquidFallingController.SetMaterials(backgroundFluidMaterial, foregroundFluidMaterial);
            liquidFallingController.SetBottleTransform(bottleLiquidStart.transform);
            liquidFallingController.SetGlassTransform(glassFront);
            liquidFallingController.StartAnimation();
        }

        // When the drag ends, the stream is stopped and the bottle locks itself, then slides out
        // after delaySlideOutTime. SlideInAnimation cancels that pending slide-out through
        // StopAllCoroutines.
        if (startedFallingFluidAnimation && !startedClick)
        {
            startedFallingFluidAnimation = false;
            if (liquidFallingController != null)
            {
                liquidFallingController.StopAnimation();
                liquidFallingController = null;
            }
            enabledObject = false;
            StartCoroutine(DelayedSlideOutAnimation(this.delaySlideOutTime));
        }

        UpdateBottle();
    }

    protected void UpdateBottle()
    {
        transform.eulerAngles = new Vector3(0f, 0f, currentAngle);
        // Stream width grows linearly from minFluidWith at 0 degrees. At 9.85 degrees it is 0.15 +
        // 9.85 * 0.85 / 10 = 0.987; only the upper end is capped at 1.
        if (liquidFallingController != null)
        {
            //calculate width for falling fluid
            float width = minFluidWith + currentAngle * (1f - minFluidWith) / this.maxAngle;
            if (width > 1f)
            {
                width = 1f;
            }
            liquidFallingController.SetWidth(width);
        }
        this.UpdateFluid();
    }

    /// <summary>
    /// Resets the tilt to minAngle and re-enables input; stopping tweens and coroutines first lets
    /// the bottle be shown again at any time. The hash strings name methods on this object, so
    /// renaming OnUpdateSlideInAnimation or OnSliedInEnd breaks the callbacks.
    /// </summary>
    public void SlideInAnimation()
    {
        StopAllCoroutines();
        this.enabledObject = true;

        this.slideInAnimation = true;
        this.currentAngle = this.minAngle;
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash("from", startPosition.x, "to", endPosition.x, "onupdate", "OnUpdateSlideInAnimation", "time", this.slideInTime, "oncomplete", "OnSliedInEnd"));

        AudioController.instance.Play("bootle_appear");
    }

    /// <summary>
    /// Receives the tweened x; the new x and y are each clamped between the end coordinate and the
    /// current one.
    /// </summary>
    private void OnUpdateSlideInAnimation(float value)
    {
        float valX = Mathf.Clamp(value, endPosition.x, transform.position.x);
        float valY = Mathf.Clamp(value, endPosition.y, transform.position.y);

        transform.position = new Vector3(valX, valY, transform.position.z);
    }

    /// <summary>
    /// Snaps exactly onto endPosition when the tween completes.
    /// </summary>
    private void OnSliedInEnd()
    {
        transform.position = endPosition;
    }
    
    IEnumerator DelayedSlideOutAnimation(float time)
    {
        yield return new WaitForSeconds(time);
        this.SlideOutAnimation();
    }

    /// <summary>
    /// Locks input and tweens back to startPosition. The slide-out callback runs on every call, so
    /// BottlesManager.ShowBottle triggers it once for each bottle it hides.
    /// </summary>
    public void SlideOutAnimation()
    {
        StopAllCoroutines();
        this.enabledObject = false;
        this.slideInAnimation = false;
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash("from", endPosition.x, "to", startPosition.x, "onupdate", "OnUpdateSlideOutAnimation", "time", this.slideOutTime, "oncomplete", "OnSliedOutEnd"));
        if (onBottleSlideOutAction != null)
        {
            onBottleSlideOutAction.Invoke();
        }
    }

    private void OnUpdateSlideOutAnimation(float value)
    {
        float valX = Mathf.Clamp(value, transform.position.x, startPosition.x);
        float valY = Mathf.Clamp(value, transform.position.y, startPosition.y);
        transform.position = new Vector3(valX, valY, transform.position.z);
    }

    private void OnSliedOutEnd()
    {
        transform.position = startPosition;
    }

    /// <summary>
    /// WAVE_START moves the offset out to offsetAngle, WAVE_END back to 0, and each full swing
    /// multiplies divider by 1.2. A wave begun at speed 0.3 swings seven times before 0.3 / 3.58 =
    /// 0.084 falls under the 0.1 cut-off and NULL is entered. The exact float comparisons work
    /// because MoveWave lands exactly on its target.
    /// </summary>
    protected void UpdateFluid()
    {
        switch (this.waveState)
        {
            case BottleWaveState.WAVE_START:
                this.MoveWave(this.botttleLiquidSpeedCurrentWave / divider);
                if (currentOffsetAngle == offsetAngle)
                {
                    orginalOffsetAngle = offsetAngle;
                    offsetAngle = 0f;
                    this.waveState = BottleWaveState.WAVE_END;
                }
                break;
            case BottleWaveState.WAVE_END:
                this.MoveWave(this.botttleLiquidSpeedCurrentWave / divider);
                if (currentOffsetAngle == offsetAngle)
                {
                    offsetAngle = orginalOffsetAngle; 
                    divider *= multiplierDivider;

                    if(botttleLiquidSpeedCurrentWave / divider <= cuttoffAnimation)
                    {
                        offsetAngle = 0f;
                        this.waveState = BottleWaveState.NULL;
                    }
                    else
                    {
                        this.waveState = BottleWaveState.WAVE_START;
                    }
                }
                break;
            case BottleWaveState.NULL:
                // In NULL the offset keeps moving at full speed toward offsetAngle, which is 0
                // after a finished wave.
                this.MoveWave(this.botttleLiquidSpeedCurrentWave);
                break;
        }

        if (lastAngle != currentAngle)
        {
            // Example: a change of -2 degrees gives t = (-2 + 9.7) * 6 / 19.7 = 2.34 and speed
            // min(0.3, 0.6) = 0.3; a change of 0.1 gives the minimum speed 0.05.
            float angleDelta = lastAngle - currentAngle;

            float t = (angleDelta - minAngle) * maxBottleLiquidJump / (maxAngle - minAngle);

            offsetAngle = Mathf.Max(minBottleLiquidJump, t);

            botttleLiquidSpeedCurrentWave = Mathf.Max(minLiquidSpeed, maxLiquidSpeed * Mathf.Abs(angleDelta));

            botttleLiquidSpeedCurrentWave = Mathf.Min(maxLiquidSpeed, botttleLiquidSpeedCurrentWave);
            divider = startingDivider;
            this.waveState = BottleWaveState.WAVE_START;
        }

        // The liquid counter-rotates against the bottle's tilt, plus the wave offset.
        bottleLiquid.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -currentAngle + currentOffsetAngle));
    }



    /// <summary>
    /// Steps currentOffsetAngle toward offsetAngle by speed and clamps onto it. A positive target
    /// is approached only from below, so a value already above it snaps straight to it; a zero or
    /// negative target is approached only from above.
    /// </summary>
    protected void MoveWave(float speed)
    {
         if(offsetAngle > 0)
         {
            currentOffsetAngle = Mathf.Min(offsetAngle, currentOffsetAngle + speed);
         }
         else
         {
            currentOffsetAngle = Mathf.Max(offsetAngle, currentOffsetAngle - speed);
         }
    }


    public void SetOnBottleSlideOutAction(UnityAction action)
    {
        this.onBottleSlideOutAction = action;
    }


    public void SetGlassTransform(Transform glassFront)
    {
        this.glassFront = glassFront;
    }
}
