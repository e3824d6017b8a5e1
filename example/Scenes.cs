using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The build's scenes, made in code as Unity would load them from scene files: each builder creates the
/// scene's objects and sets their fields; the engine stand-in then sends Awake / OnEnable / Start.
/// Prefabs live under an inactive holder so that they never run. Missing art and sounds are blank
/// placeholders with names.
/// </summary>
public static partial class Scenes
{
    /// <summary>Adds the scenes in build order: the splash, the menu, the levels at index level + 1 (Level2 is the escort
    /// level), the prologue, the gallery.</summary>
    public static void Register()
    {
        Host.AddScene("Splash", Splash);
        Host.AddScene("Menu", Menu);
        for (int i = 1; i <= 7; i++)
        {
            int level = i;
            Host.AddScene("Level" + level, level == 2 ? (Action)EscortLevel : () => Level(level));
        }
        Host.AddScene("Prologue", Prologue);
        Host.AddScene("Gallery", Gallery);
    }

    static GameObject prefabHolder;

    /// <summary>An object of the scene, with the given components, under the given parent.</summary>
    public static GameObject Make(string name, Transform parent, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A prefab: kept under an inactive holder, out of the running scene.</summary>
    public static GameObject Prefab(string name, params Type[] types)
    {
        if (!prefabHolder)
        {
            prefabHolder = new GameObject("Prefabs");
            prefabHolder.SetActive(false);
        }
        return Make(name, prefabHolder.transform, types);
    }

    /// <summary>Adds the calls to the button's onClick, in order, as its scene file lists them.</summary>
    public static GameObject OnClick(GameObject button, params UnityAction[] calls)
    {
        foreach (UnityAction call in calls) button.GetComponent<Button>().onClick.AddListener(call);
        return button;
    }

    /// <summary>The Animator's clip for the trigger: it brings the object from above the screen (y 1920) to its middle.</summary>
    public static void ComesDownOn(Animator animator, string trigger)
    {
        AnimationClip comeDown = Clip(trigger);
        comeDown.SetCurve("", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0f, 1920f, 1f, 640f));
        animator.SetTriggerClip(trigger, comeDown);
    }

    public static AnimationClip Clip(string name, float length = 1f) { return new AnimationClip { name = name, length = length }; }

    /// <summary>Adds the named (blank) clips to the object's Animation; the first is its default clip. The scripts play
    /// them: it plays nothing by itself.</summary>
    public static Animation Clips(GameObject go, params string[] names)
    {
        Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
        animation.playAutomatically = false;
        foreach (string name in names) animation.AddClip(Clip(name), name);
        return animation;
    }

    /// <summary>A clip whose animation events send the named messages one after another, a spacing apart.</summary>
    public static AnimationClip Events(string name, float spacing, params string[] functions)
    {
        AnimationClip clip = Clip(name, spacing * (functions.Length + 1));
        for (int i = 0; i < functions.Length; i++)
        {
            clip.AddEvent(new AnimationEvent { functionName = functions[i], time = spacing * (i + 1) });
        }
        return clip;
    }

    public static Sprite Sprite(string name) { return new Sprite { name = name }; }

    public static AudioClip Sound(string name, float length = 1f) { return new AudioClip { name = name, length = length }; }
}
