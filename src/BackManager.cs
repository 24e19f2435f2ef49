/*
 * Keeps a stack of IBackAction handlers. When Escape is pressed on Android or in the Windows
 * editor, it calls OnBackAction on the most recently registered handler that still exists, and on
 * no other. Panels register in Awake and unregister before destroying themselves, so the newest
 * open panel receives the back press.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackManager : MonoBehaviour
{
    public List<IBackAction> backObjects = new List<IBackAction>();

    // Return true if object was added, false if it was already on the list.
    public bool RegisterObject(IBackAction backObject)
    {
        // Duplicates are detected by reference, so the same handler cannot sit on the stack twice.
        bool found = false;
        for (int i = 0; i < backObjects.Count; i++)
        {
            if (backObjects[i] == backObject)
            {
                found = true;
                break;
            }
        }

        if (!found)
        {
            backObjects.Add(backObject);
            return true;
        }

        return false;

    }

    // Return true if object was removed from list, false if it wasn't founded.
    public bool UnregisterObject(IBackAction backObject)
    {
        for (int i = 0; i < backObjects.Count; i++)
        {
            if (backObjects[i] == backObject)
            {
                backObjects.RemoveAt(i);
                return true;
            }
        }

        return false;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
            {
                InvokeBackAction();
            }
        }
    }

    private void InvokeBackAction()
    {
        for(int i = backObjects.Count - 1; i >= 0; i--)
        {
            // Casting to UnityEngine.Object uses Unity's overloaded equality. Handlers whose
            // objects were destroyed without unregistering therefore compare as null and are
            // removed while walking down from the top.
            if((Object)backObjects[i] == null)
            {
                backObjects.RemoveAt(i);
            }
            else
            {
                backObjects[i].OnBackAction();
                // The break ensures only the topmost live handler runs, so panels underneath never
                // see the same press.
                break;
            }
        }
     }

}
