using UnityEngine;

/// <summary>
/// Assign to any object in the scene that has a material to set its render queue.
/// </summary>

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
    [SerializeField] protected int[] m_queues = new int[] { 3000 };
    protected void Awake()
    {

        // Queues match materials by index; extra queues are ignored and extra materials keep their
        // own queue.
        Material[] mats = GetComponent<Renderer>().materials;
        for (int i = 0; i < mats.Length && i < m_queues.Length; ++i)
        {
            mats[i].renderQueue = m_queues[i];
        }

    }
}
