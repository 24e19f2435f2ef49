using System;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What the Unity editor would do for a scene or prefab: objects, children, components,
/// serialized values, wired events and placeholder art.
/// </summary>
public static class Build
{
    /// <summary>A new object under the parent (a root when null), at a local position.</summary>
    public static GameObject Object(string name, Transform parent, Vector3 localPosition, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        Add(go, components);
        return go;
    }

    public static GameObject Object(string name, Transform parent, params Type[] components)
    {
        return Object(name, parent, Vector3.zero, components);
    }

    /// <summary>A UI object (RectTransform) of the given size.</summary>
    public static GameObject UI(string name, Transform parent, Vector2 position, Vector2 size, params Type[] components)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        RectTransform rect = (RectTransform)go.transform;
        rect.anchoredPosition = position;
        rect.sizeDelta = size;
        Add(go, components);
        return go;
    }

    // A component that an earlier one required is already there, as in the editor.
    private static void Add(GameObject go, Type[] components)
    {
        foreach (Type type in components)
        {
            if (go.GetComponent(type) == null) go.AddComponent(type);
        }
    }

    public static GameObject UI(string name, Transform parent, params Type[] components)
    {
        return UI(name, parent, Vector2.zero, new Vector2(100, 100), components);
    }

    /// <summary>A blank placeholder sprite, opaque white, of width x height pixels at 100 pixels a unit.</summary>
    public static Sprite Sprite(int width = 4, int height = 4)
    {
        Texture2D texture = new Texture2D(width, height);
        Color[] pixels = new Color[width * height];
        for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
        texture.SetPixels(pixels);
        return UnityEngine.Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 100);
    }

    public static Image Image(string name, Transform parent)
    {
        Image image = UI(name, parent, typeof(Image)).GetComponent<Image>();
        image.sprite = Sprite();
        return image;
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        Text label = UI(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A button (Image, Button) whose onClick is wired to the handler as in the Inspector.</summary>
    public static Button Button(string name, Transform parent, UnityAction handler)
    {
        GameObject go = UI(name, parent, typeof(Image), typeof(Button));
        go.GetComponent<Image>().sprite = Sprite();
        Button button = go.GetComponent<Button>();
        if (handler != null) Wire(button.onClick, handler);
        return button;
    }

    /// <summary>A persistent listener, kept by Instantiate and pointed at the copy.</summary>
    public static void Wire(UnityEventBase unityEvent, UnityAction handler)
    {
        UnityEventTools.AddPersistentListener(unityEvent, handler);
    }

    public static void Wire<T>(UnityEventBase unityEvent, UnityAction<T> handler)
    {
        UnityEventTools.AddPersistentListener(unityEvent, handler);
    }

    /// <summary>A text that GetTranslatedText fills from the section.</summary>
    public static Text TranslatedText(string name, Transform parent, string sectionName)
    {
        Text label = Text(name, parent);
        label.gameObject.AddComponent<GetTranslatedText>().sectionName = sectionName;
        return label;
    }
}
