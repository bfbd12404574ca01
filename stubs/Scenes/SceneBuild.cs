// Stand-in for the engine's scene files: small helpers that build a scene's objects in code, with blank placeholder art.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Builds one scene: roots stay inactive while the scene is put together and wired, then wake together as a loaded scene does.</summary>
public class SceneBuild
{
    readonly List<GameObject> roots = new List<GameObject>();
    readonly List<Action> wiring = new List<Action>();

    /// <summary>Holds the scene's prefabs: an inactive root, so its children never wake and copies of them start active.</summary>
    public readonly GameObject Prefabs;

    public SceneBuild()
    {
        Prefabs = new GameObject("Prefabs");
        Prefabs.SetActive(false);
    }

    /// <summary>A root object of the scene.</summary>
    public GameObject Root(string name, string tag = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (tag != null) go.tag = tag;
        roots.Add(go);
        return go;
    }

    /// <summary>A prefab held under Prefabs.</summary>
    public GameObject Prefab(string name, string tag = null) => Obj(name, Prefabs, tag);

    /// <summary>A child object, active unless told otherwise.</summary>
    public static GameObject Obj(string name, GameObject parent, string tag = null, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (tag != null) go.tag = tag;
        go.transform.SetParent(parent.transform, false);
        if (!active) go.SetActive(false);
        return go;
    }

    public static GameObject Obj(string name, GameObject parent, float x, float y, string tag = null, bool active = true)
    {
        var go = Obj(name, parent, tag, active);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    public static Text Txt(string name, GameObject parent, string text = "", bool active = true)
    {
        var t = Obj(name, parent, null, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Img(string name, GameObject parent, bool active = true)
    {
        var i = Obj(name, parent, null, active).AddComponent<Image>();
        i.sprite = Blank;
        return i;
    }

    /// <summary>A button wired to a handler on target, as the scene's inspector wires it.</summary>
    public static Button Btn(string name, GameObject parent, UnityEngine.Object target, string method, object arg = null, bool active = true)
    {
        var go = Obj(name, parent, null, active);
        go.AddComponent<Image>().sprite = Blank;
        var b = go.AddComponent<Button>();
        if (target != null) b.onClick.AddPersistentListener(target, method, arg);
        return b;
    }

    /// <summary>Blank placeholder art.</summary>
    public static readonly Sprite Blank = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));

    public static Sprite[] Blanks(int n)
    {
        var s = new Sprite[n];
        for (int i = 0; i < n; i++) s[i] = Blank;
        return s;
    }

    /// <summary>The first component of that type anywhere in the scene being built, inactive ones included.</summary>
    public T Get<T>() where T : Component
    {
        foreach (var r in roots)
        {
            var c = r.GetComponentInChildren<T>(true);
            if (c != null) return c;
        }
        return null;
    }

    /// <summary>Work to do once every part of the scene stands (references between parts).</summary>
    public void Wire(Action a) => wiring.Add(a);

    /// <summary>Wires the parts, then wakes the roots in order.</summary>
    public void Finish()
    {
        foreach (var a in wiring) a();
        foreach (var r in roots) r.SetActive(true);
    }
}
