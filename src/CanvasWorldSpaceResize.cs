/*
 * Sizes a world-space canvas to the orthographic camera's view and instantiates prefabs as its
 * children. Start works out the visible area and a scale ratio against a 720x1280 reference.
 */
using UnityEngine;

public class CanvasWorldSpaceResize : MonoBehaviour
{
    [HideInInspector]
    public Vector2 scale;
    public Vector2 referenceResolution = new Vector2(720, 1280);


    private void Start()
    {
        Camera camera = FindObjectOfType<Camera>();
        RectTransform canvasRect = GetComponent<RectTransform>();

        // With orthographicSize 5 on a 1080x1920 screen, height is 10 and width 5.625 world units;
        // the canvas size takes these multiplied by 100.
        float height = camera.orthographicSize * 2;
        float width = height * Screen.width / Screen.height;
        canvasRect.sizeDelta = new Vector3(width * 100, height * 100);
        canvasRect.position = new Vector3(-width / 2, height / 2);

        // On a 1080x1920 screen the scale is (1.5, 1.5).
        scale = new Vector2(Screen.width / referenceResolution.x, Screen.height / referenceResolution.y);
    }

    public GameObject CreateGameObjectAndSetPosition(GameObject prefab, Vector3 position, string name)
    {
        GameObject instance = CreateGameObject(prefab, name);
        instance.transform.localPosition = position;
        return instance;
    }

    public GameObject CreateGameObject(GameObject prefab, string name)
    {
        GameObject instance = Instantiate(prefab, transform);
        // An empty name keeps Unity's default clone name.
        if (name != string.Empty)
        {
            instance.name = name;
        }
        return instance;
    }
}
