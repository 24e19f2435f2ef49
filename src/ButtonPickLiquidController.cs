/*
 * Runs one liquid-picking UI button. A click zooms it in, tints its icon, grows its circle, plays
 * a sound and fires the click action set by its manager. Slide and zoom tweens run under the
 * separate iTween names slide and zoom, so stopping one leaves the other running. Sliding out
 * disables clicks and destroys the button when the move ends. Pointer down and up toggle the
 * shared bottle block, keeping bottle input off while the pointer is held on a button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonPickLiquidController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [HideInInspector]
    public static bool blockAllButtonPickLiquidController = false;
    private Color32 iconColorClicked;
    private Color32 orginalIconColor = new Color32(255, 255, 255, 255);
    private float clickedSize = 1f;
    /// <summary>
    /// Resting scale; zoom tweens run between this and clickedSize, and OnUpdateAnimation maps that
    /// span onto colour and circle size.
    /// </summary>
    private float notClickedSize = 0.84f;
    private float animationSpeed = 0.25f;
    private Image iconImage;
    private Image circleImage;
    private Image backgroundImage;

    //circle
    private float minSizeCircle = 0.4f;
    private float maxSizeCircle = 1f;

    private UnityAction onClickAction;
    [HideInInspector]
    public bool canClick;

    private Vector3 startingPosition;
    public LiquidType liquidType;
    private Vector3 endPosition;
    private Vector3 startPosition;
    private float slideInTime = 0.5f;
    private float slideOutTime = 0.5f;
    [HideInInspector]
    public bool endedSlideInAnimation = false;

    private bool zoomInAnimation = false;
    private bool zoomOutAnimation = false;
    // Start is called before the first frame update
    void Awake()
    {
        iconImage = this.transform.FindDeepChild("Icon").GetComponent<Image>();
        backgroundImage = this.transform.FindDeepChild("Background").GetComponent<Image>();
        circleImage = this.transform.FindDeepChild("Circle").GetComponent<Image>();
        this.transform.localScale = new Vector3(notClickedSize, notClickedSize, transform.localScale.z);
        startingPosition = transform.position;
    }

    /// <summary>
    /// Ignored while sliding out or while blocked. ZoomIn returns false when the button is already
    /// zooming or zoomed in, so clicking the selected button again plays no sound and fires
    /// nothing.
    /// </summary>
    public void OnClick()
    {
        if(!canClick || blockAllButtonPickLiquidController)
        {
            return;
        }
        bool gotClicked = this.ZoomIn();
        if (gotClicked)
        {
            AudioController.instance.Play("pick_drink");
            if (onClickAction != null)
            {
                onClickAction.Invoke();
            }
        }
    }

    public void SetOnClickAction(UnityAction action)
    {
        this.onClickAction = action;
    }

    /// <summary>
    /// Needs Awake to have run first, since it uses the icon and background images found there.
    /// </summary>
    public void SetLiquidType(LiquidType type)
    {
        this.liquidType = type;
        ButtonColorsData data = Globals.instance.buttonsColorsDataManager.GetColorDataForButton(type);

        iconColorClicked = data.iconColorClicked;
        iconImage.sprite = Resources.Load<Sprite>(data.iconImagePath);
        backgroundImage.sprite = Resources.Load<Sprite>(data.backgroundImagePath);
    }

    public bool ZoomIn()
    {
        if (!zoomInAnimation)
        {
            this.zoomInAnimation = true;
            this.zoomOutAnimation = false;
            iTween.StopByName(gameObject, "zoom");
            iTween.ValueTo(gameObject, iTween.Hash("from", transform.localScale.x, "to", clickedSize, "onupdate", "OnUpdateAnimation", "time", animationSpeed, "oncomplete", "OnZoomInEnd", "name", "zoom"));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Has no effect until the slide-in has finished.
    /// </summary>
    public void ZoomOut()
    {
        if (!zoomOutAnimation && endedSlideInAnimation)
        {
            this.zoomInAnimation = false;
            this.zoomOutAnimation = true;
            iTween.StopByName(gameObject, "zoom");
            iTween.ValueTo(gameObject, iTween.Hash("from", transform.localScale.x, "to", notClickedSize, "onupdate", "OnUpdateAnimation", "time", animationSpeed, "oncomplete", "OnZoomOutEnd", "name", "zoom"));
        }
    }

    public void OnZoomInEnd()
    {
       
    }

    public void OnZoomOutEnd()
    {
        
    }

    /// <summary>
    /// value is the tweened scale. Example: at 0.92 the weight is (0.92 - 0.84) / 0.16 = 0.5,
    /// giving half circle alpha, an icon halfway to its clicked colour and circle scale 0.4 + 0.08
    /// * 0.6 / 0.16 = 0.7.
    /// </summary>
    public void OnUpdateAnimation(float value)
    {
        float valueSize = clickedSize * value;
        transform.localScale = new Vector3(valueSize, valueSize, transform.localScale.z);

        float colorWeight = (value - notClickedSize) / (clickedSize - notClickedSize);

        circleImage.color = new Color(circleImage.color.r, circleImage.color.g, circleImage.color.b, colorWeight);
        iconImage.color = Color.Lerp(orginalIconColor, iconColorClicked, colorWeight);
        float sizeCircle = minSizeCircle + (value - notClickedSize) * (maxSizeCircle - minSizeCircle) / (clickedSize - notClickedSize); 
        circleImage.transform.localScale = new Vector3(sizeCircle, sizeCircle, circleImage.transform.localScale.z);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        BottleController.blockAllBottlesController = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        BottleController.blockAllBottlesController = false;
    }

    public void SetStartAndEndPosition(Vector3 start, Vector3 end)
    {
        this.startPosition = start;
        this.endPosition = end;
    }

    /// <summary>
    /// Clicks are allowed at once, but ZoomOut waits until OnEndSlideInAnimation sets
    /// endedSlideInAnimation.
    /// </summary>
    public void SlideInAnimation()
    {
        endedSlideInAnimation = false;
        this.canClick = true;
        iTween.StopByName(gameObject, "slide");
        iTween.MoveTo(gameObject, iTween.Hash("x", endPosition.x, "y", endPosition.y, "time", slideInTime, "islocal", true, "oncomplete", "OnEndSlideInAnimation", "oncompletetarget", gameObject, "name", "slide"));
    }


    public void OnEndSlideInAnimation()
    {
        endedSlideInAnimation = true;
    }

    public void SlideOutAnimation()
    {
        this.canClick = false;
        iTween.StopByName(gameObject, "slide");
        iTween.MoveTo(gameObject, iTween.Hash("x", startPosition.x, "y", startPosition.y, "time", slideOutTime, "islocal", true, "oncomplete", "OnEndSlideOutAnimation", "oncompletetarget", gameObject, "name", "slide"));
    }

    /// <summary>
    /// Slide-out is final: the button object is destroyed when the move ends.
    /// </summary>
    public void OnEndSlideOutAnimation()
    {
        Destroy(gameObject);
    }
}
