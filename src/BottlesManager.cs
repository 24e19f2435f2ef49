/*
 * Owns the bottle objects for a level: CreateBottles replaces them with one instance per liquid
 * type, each placed at its start position. ShowBottle slides in the bottle for a chosen type and
 * slides every other one out. Bottles are matched to types by the text after the first underscore
 * of their object name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BottlesManager : MonoBehaviour
{
    private List<BottleController> bottles = new List<BottleController>();

    private ButtonsPickLiquidManager buttonsPickLiquidManager;

    private BottleController currentBottle;

    public void Awake()
    {
        buttonsPickLiquidManager = FindObjectOfType<ButtonsPickLiquidManager>();
    }

    public void DeleteBottles()
    {
        for(int i = 0; i < bottles.Count; i++)
        {
            Destroy(bottles[i].gameObject);
        }
        bottles.Clear();
    }

    /// <summary>
    /// Each prefab is loaded from Resources as Bottle_&lt;type&gt; and renamed to exactly that,
    /// which ShowBottle and BottleController.Start parse back.
    /// </summary>
    public void CreateBottles(List<LiquidType> types, Transform glassFront)
    {
        DeleteBottles();

        for (int i = 0; i < types.Count; i++)
        {
            string bottleName = "Bottle_" + types[i].ToString();
            GameObject bottlePrefab = Resources.Load("Prefabs/Bottles/" + bottleName) as GameObject;
            GameObject bottle = Instantiate(bottlePrefab);
            bottle.name = bottleName;
            BottleController bottleController = bottle.GetComponent<BottleController>();

            bottleController.SetGlassTransform(glassFront);
            bottleController.SetOnBottleSlideOutAction(OnBottleSlideOut);

            bottle.transform.position = bottleController.startPosition;

            bottles.Add(bottleController);
        }
    }

    /// <summary>
    /// Every bottle calls this on slide-out, so the liquid buttons shrink back.
    /// </summary>
    public void OnBottleSlideOut()
    {
        buttonsPickLiquidManager.ZoomOutAllButtons();
    }

    public void ShowBottle(LiquidType type)
    {
        string liquidName = type.ToString();

        for (int i = 0; i < this.bottles.Count; i++)
        {
            string currentBottleName = bottles[i].name.Split('_')[1];
            if(liquidName == currentBottleName)
            {
                this.bottles[i].SlideInAnimation();
                currentBottle = bottles[i];
            }
            else
            {
                this.bottles[i].SlideOutAnimation();
            }
        }
    }

    /// <summary>
    /// Only disables input; if a pour is under way, the bottle's Update then ends it and schedules
    /// its slide-out.
    /// </summary>
    public void SlideOutCurrentBottleEndLevel()
    {
        if (currentBottle != null)
        {
            currentBottle.enabledObject = false;
        }
    }
}
