/*
 * Asset holding prefabs addressed by 1-based id, where 0 means none. GetInstance takes the
 * absolute id and returns null for 0 or ids past the list, and Count is the list size plus that
 * empty slot.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class GameObjectsList : ScriptableObject
{
    [SerializeField]
    private List<GameObject> gameObjects = new List<GameObject>();
    
    public GameObject GetInstance(int i)
    {
        i = Mathf.Abs(i);
        if (i == 0 || gameObjects.Count <= i - 1) { return null; }
        
        return Instantiate(gameObjects[i-1]);
    }

    public int Count
    {
        get
        {
            return gameObjects.Count+1;
        }
    }
}
