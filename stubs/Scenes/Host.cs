// Stand-in for the host side of the engine (the player's hands and eyes): loads the registered scenes, steps the loop,
// presses buttons by name, touches the screen and reads every active Text, as a player would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Registers both scenes with the scene manager.</summary>
    public static void Register()
    {
        SceneManager.Register(0, StartPage.Build);
        SceneManager.Register(1, GamePage.Build);
    }

    /// <summary>Loads a scene and runs its first frame.</summary>
    public static void Load(int scene)
    {
        Register();
        SceneManager.LoadScene(scene);
        PlayerLoop.Frame();
    }

    /// <summary>Every object of the running game, active or not, in hierarchy order: the scene's, then the kept ones.</summary>
    public static IEnumerable<GameObject> All()
    {
        var probe = new GameObject("probe");
        UnityEngine.Object.DontDestroyOnLoad(probe);
        var kept = probe.scene;
        UnityEngine.Object.DestroyImmediate(probe);
        foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects().Concat(kept.GetRootGameObjects()))
            foreach (var t in root.GetComponentsInChildren<Transform>(true))
                yield return t.gameObject;
    }

    /// <summary>The active object of that name, or null; "NAME#n" is the n-th (from 0) active object of that name.</summary>
    public static GameObject Find(string name)
    {
        int hash = name.LastIndexOf('#'), n = 0;
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash);
        return All().Where(g => g.activeInHierarchy && g.name == name).Skip(n).FirstOrDefault();
    }

    static GameObject Need(string name) => Find(name) ?? throw new ArgumentException("nothing active is named " + name);

    /// <summary>Presses the named button once; false when it can't be pressed.</summary>
    public static bool Tap(string name)
    {
        var b = Need(name).GetComponent<Button>();
        if (b == null || !b.interactable || !b.enabled) return false;
        b.onClick.Invoke();
        PlayerLoop.Frame();
        return true;
    }

    public static void Down(string name) => Pointer(name, true);

    public static void Up(string name) => Pointer(name, false);

    static void Pointer(string name, bool down)
    {
        var go = Need(name);
        var e = new PointerEventData(null) { position = go.transform.position };
        foreach (var c in go.GetComponents<Component>())
        {
            if (down && c is IPointerDownHandler d) d.OnPointerDown(e);
            if (!down && c is IPointerUpHandler u) u.OnPointerUp(e);
        }
        PlayerLoop.Frame();
    }

    /// <summary>One finger touches the screen at a point and lifts again.</summary>
    public static void Touch(float x, float y)
    {
        var p = new Vector2(x, y);
        Input.SetTouches(new UnityEngine.Touch { position = p, phase = TouchPhase.Began, pressure = 1, maximumPossiblePressure = 1 });
        PlayerLoop.Frame();
        Input.SetTouches(new UnityEngine.Touch { position = p, phase = TouchPhase.Ended, pressure = 1, maximumPossiblePressure = 1 });
        PlayerLoop.Frame();
        Input.SetTouches();
    }

    /// <summary>Types into the named input field.</summary>
    public static void Type(string name, string text)
    {
        Need(name).GetComponent<InputField>().text = text;
        PlayerLoop.Frame();
    }

    /// <summary>The game loses or regains focus (and is paused or resumed with it).</summary>
    public static void Focus(bool on)
    {
        PlayerLoop.SetFocus(on);
        PlayerLoop.SetPause(!on);
        PlayerLoop.Frame();
    }

    public static void Wait(float seconds) => PlayerLoop.Step(seconds);

    /// <summary>The app is left and closed, as the engine does it: focus is lost, the pending focus-loss work is given
    /// its time, then every object is destroyed, so each OnDestroy runs.</summary>
    public static void Quit()
    {
        Focus(false);
        Wait(0.5f);
        foreach (var root in All().Where(g => g.transform.parent == null).ToList()) UnityEngine.Object.DestroyImmediate(root);
    }

    /// <summary>What a player reads: every active Text by its object's name.</summary>
    public static List<KeyValuePair<string, string>> Screen() =>
        All().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Text>()).Where(t => t != null && t.enabled)
            .Select(t => new KeyValuePair<string, string>(t.gameObject.name, t.text)).ToList();

    /// <summary>The text shown under that object name, or null.</summary>
    public static string Read(string name) => Screen().Where(p => p.Key == name).Select(p => p.Value).FirstOrDefault();
}
