using System;
using UnityEngine;

/// <summary>
/// What the editor's scene and prefab files would hold, made in code: objects with their components, names,
/// tags and layers, and blank placeholders for art and sound.
/// </summary>
public static class Make
{
    public const int GuiLayer = 9, BackgroundLayer = 13, PlayLayer = 14;

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = null, int layer = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        if (tag != null) go.tag = tag;
        go.layer = layer;
        return go;
    }

    /// <summary>An object drawn with a blank placeholder mesh and material.</summary>
    public static GameObject Visual(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = Obj(name, parent, x, y, z);
        go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name };
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = name };
        return go;
    }

    public static GameObject Sprite(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = Visual(name, parent, x, y, z);
        go.AddComponent<tk2dSprite>();
        return go;
    }

    public static tk2dTextMesh Text(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string text = "")
    {
        tk2dTextMesh mesh = Visual(name, parent, x, y, z).AddComponent<tk2dTextMesh>();
        mesh.text = text;
        return mesh;
    }

    public static BoxCollider Box(GameObject go, float sx = 1, float sy = 1, float sz = 1, bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(sx, sy, sz);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A tappable button: a sprite on the GUI layer with a collider, and a label when one is given.</summary>
    public static UI_Button Button(string name, Transform parent, UI_Button.buttonType type, float x = 0, float y = 0, float z = 0, string label = null)
    {
        GameObject go = Sprite(name, parent, x, y, z);
        go.tag = "UI_Button";
        go.layer = GuiLayer;
        Box(go, 3, 1, 2);
        UI_Button button = go.AddComponent<UI_Button>();
        button.type = type;
        if (label != null) button.buttonTextMesh = Text(name + "Text", go.transform, 0, 0.1f, 0, label);
        return button;
    }

    public static AudioClip Clip(string name, float length = 1f)
    {
        return AudioClip.Create(name, length);
    }

    public static T With<T>(T component, Action<T> set)
    {
        set(component);
        return component;
    }

    /// <summary>Builds a prefab asset: outside the scene, woken only in its clones.</summary>
    public static GameObject Prefab(Func<GameObject> build)
    {
        return Engine.Asset(build);
    }
}
