/*
 * Runs the fizz effect for a Liquid. It keeps 15 bubble objects that move between an idle
 * graveyard off-screen and an active pool. MakeBubbles repeatedly takes an idle bubble, puts it at
 * a random spot on the liquid's base and adds a FizzyBubble component. That component gives the
 * bubble the current surface height, this controller and a random sprite. The bubble rises by
 * itself and reports back through SendBubbleToGraveyard. Liquid starts the effect by calling
 * CheckIfLiquidIsFizzy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FizzyBubblesController : MonoBehaviour
{
    private Liquid liquid;

    private Vector3 startPosition;
    private Vector3 maxPosition;

    private List<Transform> objectsPool;
    private List<Transform> graveyard;
    private Vector3 graveyardPosition = new Vector3(1000, 1000, -1000);

    private Sprite bubble_1;
    private Sprite bubble_2;

    private int targetObjectsInPool = 5;

    private Coroutine makingBubbles;

    private void Awake()
    {
        liquid = GetComponent<Liquid>();
        // startPosition is still zero here; Update sets both positions each frame once the liquid
        // exists.
        maxPosition = startPosition + Vector3.up * liquid.GetRawHeight();

        bubble_1 = Resources.Load<Sprite>("Sprites/Bubbles/bubble1");
        bubble_2 = Resources.Load<Sprite>("Sprites/Bubbles/bubble2");
    }
    /// <summary>
    /// Bubbles are created at graveyardPosition, so they start out of view.
    /// </summary>
    private void PopulateGraveyard()
    {
        objectsPool = new List<Transform>();
        graveyard = new List<Transform>();

        GameObject bubblePrefabTemplate = Resources.Load("Prefabs/Liquids/FizzyBubble") as GameObject;
        for (int i = 0; i < 15; i++)
        {
            GameObject bubble = Instantiate(bubblePrefabTemplate, graveyardPosition, new Quaternion());
            graveyard.Add(bubble.transform);
        }

    }

    public void CheckIfLiquidIsFizzy(LiquidType liquidType)
    {
        if (LiquidTypes.IsFizzy(liquidType))
        {
            PopulateGraveyard();
            // The handle is kept so that StopMakingBubbles can end this loop.
            makingBubbles = StartCoroutine(MakeBubbles());
        }
        else
        {
            Destroy(this);
        }
    }
    private void Update()
    {
        if (liquid != null)
        {
            startPosition = liquid.transform.position;
            // maxPosition is read only at spawn, so each bubble's ceiling is the surface height at
            // the moment it was released.
            maxPosition = startPosition + Vector3.up * liquid.GetRawHeight();
        }
    }

    /// <summary>
    /// Only new spawns stop; bubbles already rising finish and still return to the graveyard.
    /// </summary>
    public void StopMakingBubbles()
    {
        if (makingBubbles != null)
        {
            StopCoroutine(makingBubbles);
        }
    }

    private IEnumerator MakeBubbles()
    {
        while (true)
        {
            // Spawns every 0.04 to 0.2 s; while all 15 bubbles are still rising, a spawn is
            // skipped.
            float randomTime = Random.Range(0.04f, 0.2f);
            yield return new WaitForSeconds(randomTime);
            if (graveyard.Count == 0) continue;

            Transform bubbleTransform = graveyard[0];
            // Taking the bubble out of the graveyard before it is added to the pool means no
            // bubble is ever in both lists.
            graveyard.RemoveAt(0);
            objectsPool.Add(bubbleTransform);
           
            bubbleTransform.position = CalculateRandomStartPosition();
            // AddComponent runs FizzyBubble.Awake at once, so the setters below can use its sprite
            // renderer.
            bubbleTransform.gameObject.AddComponent<FizzyBubble>();

            var fizzyBubbleComponent = bubbleTransform.GetComponent<FizzyBubble>();
            fizzyBubbleComponent.SetBubblesControllerConnection(this);
            fizzyBubbleComponent.isVisible = true;
            fizzyBubbleComponent.SetMaxPosition(maxPosition);
            fizzyBubbleComponent.SetSprite(GetBubbleRandomSprite());
        }
    }

    private Vector3 CalculateRandomStartPosition()
    {
        Vector3 spawnPosition = new Vector3();
        float liquidWidth = liquid.GetRawWidth();

        spawnPosition.x = Random.Range(startPosition.x - liquidWidth * 0.5f, startPosition.x + liquidWidth * 0.5f);
        spawnPosition.y = startPosition.y;
        spawnPosition.z = startPosition.z;

        return spawnPosition;
    }

    private Sprite GetBubbleRandomSprite()
    {
        float randomValue = Random.Range(0f, 1f);
        // Values above 0.5 pick bubble_1, others bubble_2, so each sprite is chosen about half the
        // time.
        return (randomValue > 0.5f) ? bubble_1 : bubble_2;
    }

    /// <summary>
    /// Called by a FizzyBubble when it reaches its ceiling; parking it at graveyardPosition hides
    /// it until MakeBubbles reuses it.
    /// </summary>
    public void SendBubbleToGraveyard(Transform bubble)
    {
        objectsPool.Remove(bubble);
        graveyard.Add(bubble);
        bubble.position = graveyardPosition;
    }

    /// <summary>
    /// Bubbles are separate scene objects, not children, so they are destroyed here. The null
    /// checks skip any that Unity has already destroyed.
    /// </summary>
    public void OnDisable()
    {
        if (objectsPool!=null)
        {
            foreach(var bubble in objectsPool)
            {
                if (bubble != null)
                    Destroy(bubble.gameObject);
            }
        }
        if (graveyard!=null)
        {
            foreach (var bubble in graveyard)
            {
                if (bubble != null)
                    Destroy(bubble.gameObject);
            }
        }
    }
}
