/*
 * Loads the glass prefab named "Glass_" plus the given id from Resources/Prefabs/Glasses/ and
 * returns a new instance of it.
 */
using UnityEngine;

public class DrinksLoader {
    private const string glassPrefabPath = "Prefabs/Glasses/";
    public static GameObject GetGlassInstance(string glassId)
    {
        string path = "Glass_" + glassId;
       GameObject glass = Resources.Load(glassPrefabPath + path) as GameObject;

        return MonoBehaviour.Instantiate<GameObject>(glass);
    }
}
