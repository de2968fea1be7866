// The start: does the host's part for one story page, as the engine would after loading its scene,
// taps the page's button and prints what the page did.
using System;
using System.Collections.Generic;
using DalreLia.StoryTime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Host.Reset();

        // The page as its scene holds it.
        GameObject lCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        lCamera.transform.position = new Vector3(0f, 0f, -10f);
        lCamera.AddComponent<Camera>().orthographic = true;
        new GameObject("Touch Handler").AddComponent<StoryTimeTouchHandler>();

        GameObject lButton = new GameObject("Button");
        lButton.AddComponent<BoxCollider2D>();
        lButton.AddComponent<StoryTimeTriggerOnClick>().aValue = "tapped";

        Text lText = new GameObject("Text").AddComponent<Text>();
        Animator lAnimator = new GameObject("Bunny").AddComponent<Animator>();

        // The sequence's timeline, saved beside the scene as a resource.
        List<string> lGuids = new List<string>();
        List<StringObjectDictionary> lReferences = new List<StringObjectDictionary>();
        StoryTimeScriptData lTimeline = ScriptableObject.CreateInstance<StoryTimeScriptData>();
        lTimeline.scriptEvents.Add(Event<WaitForString>(lGuids, lReferences, e => e.stringToWaitFor = "tapped"));
        lTimeline.scriptEvents.Add(Event<SetTextUI>(lGuids, lReferences, e => { e.value = "The bunny hops!"; Refer(e.text, e, lReferences, lText); }));
        lTimeline.scriptEvents.Add(Event<AnimatorTrigger>(lGuids, lReferences, e => { e.triggerName = "Hop"; Refer(e.targetAnimator, e, lReferences, lAnimator); }));
        lTimeline.scriptEvents.Add(Event<DebugLog>(lGuids, lReferences, e => e.message = "The page's timeline ran"));
        lTimeline.scriptEvents.Add(Event<DalreLia.StoryTime.WaitForSeconds>(lGuids, lReferences, e => e.secondsToWait = 1f));
        Host.AddResource("StoryTime/Sequence__page1_Timeline", lTimeline);

        GameObject lSequenceObject = new GameObject("Sequence");
        StoryTimeSequence lSequence = lSequenceObject.AddComponent<StoryTimeSequence>();
        Host.SetField(lSequence, "assetGUID", "page1");
        Host.SetField(lSequence, "cachedObjects", Dictionary<ObjectReferenceDictionary>(lGuids, lReferences));

        GameObject lStory = new GameObject("Story");
        lStory.SetActive(false);
        StoryTimeController lController = lStory.AddComponent<StoryTimeController>();
        lController.nextSceneName = "Page2";
        Host.SetField(lController, "allSequences", new[] { new StoryTimeController.SequenceContainer { sequence = lSequence } });
        lStory.SetActive(true);

        // A few frames, then one tap on the button, then frames until the next page loads.
        for (int i = 0; i < 3; i++)
        {
            Host.Frame();
        }
        Host.touches.Add(new Touch { fingerId = 0, position = new Vector2(Host.screenWidth / 2f, Host.screenHeight / 2f) });
        Host.Frame();
        Host.touches.Clear();
        for (int i = 0; i < 300 && SceneManager.GetActiveScene().name != "Page2"; i++)
        {
            Host.Frame();
        }

        Console.WriteLine("Text: " + lText.text);
        Console.WriteLine("Animator trigger Hop: " + lAnimator.GetBool("Hop"));
        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
    }

    /// <summary>An event as the editor saves it, with its guid and the entry of its references.</summary>
    static T Event<T>(List<string> aGuids, List<StringObjectDictionary> aReferences, Action<T> aSetup) where T : StoryTimeEvent
    {
        T lEvent = ScriptableObject.CreateInstance<T>();
        Host.SetField(lEvent, "eventGuid", "event" + aGuids.Count);
        aGuids.Add("event" + aGuids.Count);
        aReferences.Add(Dictionary<StringObjectDictionary>(new List<string>(), new List<UnityEngine.Object>()));
        aSetup(lEvent);
        return lEvent;
    }

    /// <summary>Points a reference of the newest event at a scene object.</summary>
    static void Refer(StoryTimeEvent.StoryTimeObjectParent aReference, StoryTimeEvent aEvent, List<StringObjectDictionary> aReferences, UnityEngine.Object aObject)
    {
        aReference.name = "target";
        aReference.pairedEvent = aEvent;
        aReferences[aReferences.Count - 1] = Dictionary<StringObjectDictionary>(new List<string> { "target" }, new List<UnityEngine.Object> { aObject });
    }

    static T Dictionary<T>(object aKeys, object aValues) where T : new()
    {
        T lDictionary = new T();
        Host.SetField(lDictionary, "keyList", aKeys);
        Host.SetField(lDictionary, "valueList", aValues);
        return lDictionary;
    }
}
