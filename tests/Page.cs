using System;
using System.Collections.Generic;
using System.Reflection;
using DalreLia.StoryTime;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds objects as a scene holds them: made inactive, their components added and set, then
/// activated, so Awake and OnEnable see the set fields.
/// </summary>
public static class Page
{
    /// <summary>A fresh game: the engine's world and the game's own statics.</summary>
    public static void Reset()
    {
        Host.Reset();
        typeof(StoryTimeDispatch).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(MoreApps).GetField("moreAppsJson", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        StoryTimeInteractable.canInteract = true;
        PageNavigationButton.isNavOpen = false;
        TrackingController.IsGyroEnabled = false;
    }

    /// <summary>Captures what is logged from now on.</summary>
    public static System.IO.StringWriter Log()
    {
        System.IO.StringWriter lLog = new System.IO.StringWriter();
        Console.SetOut(lLog);
        return lLog;
    }

    /// <summary>The sound manager's source for a channel.</summary>
    public static AudioSource Channel(string aName)
    {
        object lChannels = typeof(StoryTimeSoundManager).GetField("audioChannels", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(StoryTimeSoundManager.GetInstance());
        return ((Dictionary<string, AudioSource>)lChannels)[aName];
    }

    public static GameObject Make(string aName, string aTag = null)
    {
        GameObject lObject = new GameObject(aName);
        lObject.SetActive(false);
        if (aTag != null)
        {
            lObject.tag = aTag;
        }
        return lObject;
    }

    public static Camera Camera(bool aOrthographic)
    {
        GameObject lObject = new GameObject("Main Camera") { tag = "MainCamera" };
        lObject.transform.position = new Vector3(0f, 0f, -10f);
        Camera lCamera = lObject.AddComponent<Camera>();
        lCamera.orthographic = aOrthographic;
        return lCamera;
    }

    /// <summary>The screen point over a world point, for the orthographic camera above.</summary>
    public static Vector2 Screen(float aX, float aY)
    {
        return new Vector2((aX / (5f * 1024f / 768f) + 1f) * 512f, (aY / 5f + 1f) * 384f);
    }

    /// <summary>A running timeline that records aString under the same preference key.</summary>
    public static StoryTimeController Await(string aString)
    {
        Timeline lTimeline = new Timeline();
        lTimeline.Add<WaitForString>(e => e.stringToWaitFor = aString);
        lTimeline.Add<SetPlayerPrefInt>(e => { e.playerPrefKey = aString; e.value = 1; });
        StoryTimeController lController = lTimeline.Run();
        Host.Frame();
        return lController;
    }

    /// <summary>Equal within the engine's tolerance, in x and y and in z.</summary>
    public static void Near(Vector3 aExpected, Vector3 aActual)
    {
        Assert.True(aExpected == aActual, "Expected " + aExpected + ", got " + aActual);
    }

    public static void Frames(int aCount, float aSeconds = 1f / 60f)
    {
        for (int i = 0; i < aCount; i++)
        {
            Host.Frame(aSeconds);
        }
    }

    public static AudioClip Clip(string aName, float aSeconds)
    {
        return AudioClip.Create(aName, (int)(aSeconds * 1000), 1, 1000, false);
    }

    public static T Dictionary<T>(List<string> aKeys, System.Collections.IList aValues) where T : new()
    {
        T lDictionary = new T();
        Host.SetField(lDictionary, "keyList", aKeys);
        Host.SetField(lDictionary, "valueList", aValues);
        return lDictionary;
    }
}

/// <summary>
/// A timeline as the editor saves it: events whose references are named after their fields, and
/// the objects that each event's references name.
/// </summary>
public class Timeline
{
    static int sequences;
    readonly List<StoryTimeEvent> events = new List<StoryTimeEvent>();
    readonly List<string> guids = new List<string>();
    readonly List<StringObjectDictionary> entries = new List<StringObjectDictionary>();

    public T Add<T>(Action<T> aSetup = null, params (string, UnityEngine.Object)[] aObjects) where T : StoryTimeEvent
    {
        T lEvent = ScriptableObject.CreateInstance<T>();
        foreach (FieldInfo lField in typeof(T).GetFields())
        {
            if (lField.GetValue(lEvent) is StoryTimeEvent.StoryTimeObjectParent lReference)
            {
                lReference.name = lField.Name;
                lReference.pairedEvent = lEvent;
            }
        }
        aSetup?.Invoke(lEvent);
        string lGuid = "event" + events.Count;
        Host.SetField(lEvent, "eventGuid", lGuid);
        List<string> lNames = new List<string>();
        List<UnityEngine.Object> lValues = new List<UnityEngine.Object>();
        foreach ((string lName, UnityEngine.Object lValue) in aObjects)
        {
            lNames.Add(lName);
            lValues.Add(lValue);
        }
        events.Add(lEvent);
        guids.Add(lGuid);
        entries.Add(Page.Dictionary<StringObjectDictionary>(lNames, lValues));
        return lEvent;
    }

    /// <summary>A missing event, as a deleted script leaves it.</summary>
    public void AddBroken()
    {
        events.Add(null);
    }

    /// <summary>Puts a sequence on the object, its timeline added where Initialize looks for it.</summary>
    public StoryTimeSequence Attach(GameObject aObject, string aLevelName = "")
    {
        StoryTimeSequence lSequence = aObject.AddComponent<StoryTimeSequence>();
        Host.SetField(lSequence, "assetGUID", "guid");
        Host.SetField(lSequence, "cachedObjects", Page.Dictionary<ObjectReferenceDictionary>(guids, entries));
        StoryTimeScriptData lData = ScriptableObject.CreateInstance<StoryTimeScriptData>();
        lData.scriptEvents = events;
        Host.AddResource("StoryTime/" + aObject.name + "_" + aLevelName + "_guid_Timeline", lData);
        return lSequence;
    }

    /// <summary>A page's controller running this one in-scene sequence, then loading aNextScene if set.</summary>
    public StoryTimeController Run(string aNextScene = "", StoryTimeController.SequenceBehavior aBehavior = StoryTimeController.SequenceBehavior.DontDestroy)
    {
        GameObject lObject = Page.Make("Story");
        StoryTimeController lController = lObject.AddComponent<StoryTimeController>();
        lController.nextSceneName = aNextScene;
        StoryTimeSequence lSequence = Attach(new GameObject("Sequence" + sequences++));
        Controller(lController, new StoryTimeController.SequenceContainer { sequence = lSequence, behavior = aBehavior });
        lObject.SetActive(true);
        return lController;
    }

    public static void Controller(StoryTimeController aController, params StoryTimeController.SequenceContainer[] aSequences)
    {
        Host.SetField(aController, "allSequences", aSequences);
    }
}
