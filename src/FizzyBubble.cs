/*
 * Moves one pooled bubble straight up and hands it back to its FizzyBubblesController once it
 * reaches its ceiling. The controller adds a fresh FizzyBubble to the bubble's GameObject on every
 * spawn and then calls the setters. Each use of the object therefore gets a new random speed and
 * size.
 */
using UnityEngine;

public class FizzyBubble : MonoBehaviour
{
    private FizzyBubblesController bubblesController;
    private SpriteRenderer spriteRenderer;
    public bool isVisible = false;

    private Vector3 maxPosition;
    private float speed;

    /// <summary>
    /// Runs inside the controller's AddComponent call, so spriteRenderer is already cached when
    /// SetSprite is called right after.
    /// </summary>
    private void Awake()
    {
        speed = UnityEngine.Random.Range(3f, 5f);
        this.transform.localScale = Vector3.one * UnityEngine.Random.Range(0.7f, 1f);
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        // The bubble stays still until the controller sets isVisible to true.
        if (isVisible)
        {
            if (this.transform.position.y < maxPosition.y)
            {
                this.transform.position += Vector3.up * speed * Time.deltaTime;
            }
            else
            {
                // Only this component is removed; the GameObject stays in the controller's
                // graveyard for reuse.
                isVisible = false;
                bubblesController.SendBubbleToGraveyard(this.transform);
                Destroy(this);
            }
        }
    }

    public void SetMaxPosition(Vector3 maxPosition)
    {
        this.maxPosition = maxPosition;
    }

    public void SetBubblesControllerConnection(FizzyBubblesController controller)
    {
        bubblesController = controller;
    }

    public void SetSprite(Sprite sprite)
    {
        spriteRenderer.sprite = sprite;
    }
}
