/*
 * Keeps a fixed set of 15 bubble objects and moves the rising ones itself, with no per-bubble
 * component. Bubbles move between two lists: graveyard holds idle objects parked far off-screen,
 * and objectsPool holds the rising ones. MakeBubbles takes bubbles from the graveyard at random
 * intervals. Update lifts every pooled bubble and sends it back once it reaches the current liquid
 * surface. Nothing runs until CheckIfLiquidIsFizzy creates the lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FizzyBubbles : MonoBehaviour
{
    private Liquid liquid;

    private Vector3 startPosition;
    private Vector3 maxPosition;

    private List<Transform> objectsPool;
    private List<Transform> graveyard;
    private Vector3 graveyardPosition = new Vector3(1000, 1000, -1000);
    /// <summary>
    /// The pool has a fixed size of 15; MakeBubbles skips a spawn while all of them are rising.
    /// </summary>
    private int targetObjectsInPool = 5;


    private void Awake()
    {
        liquid = GetComponent<Liquid>();

        startPosition = liquid.transform.position;
        // The ceiling is the liquid's base plus its height, which is local to the Liquid
        // transform.
        maxPosition = startPosition + Vector3.up * liquid.GetRawHeight();
    }

    private void PopulateGraveyard()
    {
        objectsPool = new List<Transform>();
        graveyard = new List<Transform>();

        GameObject bubblePrefabTemplate = Resources.Load("Prefabs/Liquids/FizzyBubble") as GameObject;
        for (int i = 0; i < 15; i++)
        {
            GameObject bubble = Instantiate(bubblePrefabTemplate, graveyardPosition, new Quaternion());
            // A sorting order of -1 draws bubbles behind renderers that use the default order of
            // 0.
            bubble.GetComponent<MeshRenderer>().sortingOrder = -1;
            graveyard.Add(bubble.transform);
        }

    }
    /// <summary>
    /// For a liquid that isn't fizzy, only this component is removed and no bubbles are created.
    /// </summary>
    public void CheckIfLiquidIsFizzy(LiquidType liquidType)
    {
        if (LiquidTypes.IsFizzy(liquidType))
        {
            PopulateGraveyard();
            StartCoroutine(MakeBubbles());
        }
        else
        {
            Destroy(this);
        }
    }
    private void Update()
    {
        // Recomputed every frame so bubbles stop at the surface while the glass fills;
        // startPosition is set only in Awake.
        maxPosition = startPosition + Vector3.up * liquid.GetRawHeight();

        // The list is null until CheckIfLiquidIsFizzy runs.
        if (objectsPool != null)
        {
            int i = 0;
            while (i < objectsPool.Count)
            {
                if (objectsPool[i].position.y < maxPosition.y)
                {
                    // Every bubble rises at the same fixed 3 units per second.
                    objectsPool[i].position += Vector3.up * 3f * Time.deltaTime;
                    // The index advances only when the bubble stays; after a removal, the next
                    // bubble shifts into slot i.
                    i++;
                }
                else
                {
                    objectsPool[i].position = graveyardPosition;
                    graveyard.Add(objectsPool[i]);
                    objectsPool.Remove(objectsPool[i]);
                }
            }
        }
        
    }

    private IEnumerator MakeBubbles()
    {
        while (true)
        {
            // One bubble is released every 0.1 to 0.3 s when the graveyard has one.
            float randomTime = Random.Range(0.1f, 0.3f);
            yield return new WaitForSeconds(randomTime);
            // With the graveyard empty, the loop waits another interval and does not spawn.
            if (graveyard.Count == 0) continue;

            Transform bubble = graveyard[0];
            bubble.position = CalculateRandomStartPosition();

            objectsPool.Add(bubble);
            graveyard.RemoveAt(0);
        }
    }

    private Vector3 CalculateRandomStartPosition()
    {
        Vector3 spawnPosition = new Vector3();
        float liquidWidth = liquid.GetRawWidth();

        // X is spread evenly across the liquid width around its centre; y and z sit at the
        // liquid's base.
        spawnPosition.x = Random.Range(startPosition.x - liquidWidth * 0.5f, startPosition.x + liquidWidth * 0.5f);
        spawnPosition.y = startPosition.y;
        spawnPosition.z = startPosition.z;

        return spawnPosition;
    }
}
