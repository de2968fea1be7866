/*
 * Builds story timelines in code with the Timeline helper, runs them on a controller and steps
 * frames to check each kind of story event. The events covered are object and animator actions,
 * audio actions through the sound manager, waits and jumps. The tests also cover handing off
 * between sequences, loading scenes, and the dispatch and actor that send strings to running
 * timelines. Events run in the order they are added. Wait events hold the timeline until their
 * condition is met, and jumps name an event index counted from zero. Progress is often read back
 * from player preferences written by a SetPlayerPrefInt event placed after the step under test.
 */
using DalreLia.StoryTime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Behavior = DalreLia.StoryTime.StoryTimeController.SequenceBehavior;
using Container = DalreLia.StoryTime.StoryTimeController.SequenceContainer;
using Reference = DalreLia.StoryTime.StoryTimeEvent.ReferenceType;

public class TimelineTests
{
    public TimelineTests()
    {
        Page.Reset();
    }

    /// <summary>
    /// Points an event's object reference at a key in the shared dictionary, so it uses whatever an
    /// earlier event stored under that key.
    /// </summary>
    static void Key(StoryTimeEvent.StoryTimeObjectParent aReference, string aKey)
    {
        aReference.referenceType = Reference.Dictionary;
        aReference.dictionaryName = aKey;
    }

    [Fact]
    public void ObjectAndAnimatorActionsReachTheirObjects()
    {
        Animator lAnimator = new GameObject("Bunny").AddComponent<Animator>();
        // Set beforehand so ResetAnimatorTrigger has a trigger to clear.
        lAnimator.SetTrigger("Old");
        GameObject lProp = new GameObject("Prop");
        BoxCollider lCollider = lProp.AddComponent<BoxCollider>();
        AudioSource lSource = lProp.AddComponent<AudioSource>();
        // Moved off zero so that RestartAudio's rewind to 0 can be seen.
        lSource.time = 3f;
        Text lLabel = new GameObject("Label").AddComponent<Text>();
        StoryTimeButton lButton = new GameObject("Button").AddComponent<StoryTimeButton>();
        lButton.myAnimator = new GameObject("Art").AddComponent<Animator>();
        GameController lGame = new GameObject("Game").AddComponent<GameController>();
        TrackingController lTracking = new GameObject("Tracking").AddComponent<TrackingController>();
        System.IO.StringWriter lLog = Page.Log();

        Timeline lTimeline = new Timeline();
        lTimeline.Add<AnimatorTrigger>(e => e.triggerName = "Wave", ("targetAnimator", lAnimator));
        lTimeline.Add<AnimatorBoolean>(e => { e.booleanName = "Happy"; e.value = true; }, ("targetAnimator", lAnimator));
        lTimeline.Add<ResetAnimatorTrigger>(e => e.triggerName = "Old", ("targetAnimator", lAnimator));
        // FindGameObject and GetComponent store their results under keys. SetTextUI, SetPosition
        // and ToggleGameObject read them back, so those events must come after the ones that fill
        // the keys.
        lTimeline.Add<FindGameObject>(e => { e.gameObjectName = "Prop"; e.key = "prop"; });
        lTimeline.Add<GetComponent>(e => { e.componentName = "Text"; e.key = "label"; }, ("targetGameObject", lLabel.gameObject));
        lTimeline.Add<SetTextUI>(e => { e.value = "Hi"; Key(e.text, "label"); });
        // Prop is copied while it is still active. The clone named Prop(Clone) can therefore be
        // found afterwards, even though the original is turned off later.
        lTimeline.Add<Instantiate>(e => e.key = "copy", ("blueprint", lProp));
        lTimeline.Add<SetPosition>(e => { e.position = new Vector3(1f, 2f, 3f); Key(e.target, "copy"); });
        lTimeline.Add<ToggleComponent>(e => e.componentName = "BoxCollider", ("targetGameObject", lProp));
        lTimeline.Add<ToggleComponent>(e => e.componentName = "Animator", ("targetGameObject", lAnimator.gameObject));
        // Transform cannot be enabled or disabled, so this toggle only logs a message and the
        // timeline goes on.
        lTimeline.Add<ToggleComponent>(e => e.componentName = "Transform", ("targetGameObject", lProp));
        lTimeline.Add<ToggleGameObject>(e => Key(e.targetGameObject, "prop"));
        lTimeline.Add<SetPlayerPrefInt>(e => { e.playerPrefKey = "Seen"; e.value = 3; });
        lTimeline.Add<DebugLog>(e => e.message = "logged");
        // ForceMouseUp is expected to set the ButtonUp trigger on the button's art.
        lTimeline.Add<ForceMouseUp>(null, ("target", lButton));
        lTimeline.Add<RestartAudio>(e => e.volume = 0.5f, ("targetSource", lSource));
        lTimeline.Add<ToggleIntro>(e => e.value = true);
        lTimeline.Add<ToggleMagnetization>(e => e.value = true);
        // None of these events wait, so a single frame is enough for the whole list to take
        // effect.
        lTimeline.Run();
        Host.Frame();

        Assert.True(lAnimator.GetBool("Wave") && lAnimator.GetBool("Happy") && !lAnimator.GetBool("Old"));
        Assert.Equal("Hi", lLabel.text);
        Assert.Equal(new Vector3(1f, 2f, 3f), GameObject.Find("Prop(Clone)").transform.position);
        Assert.False(lCollider.enabled || lAnimator.enabled || lProp.activeSelf);
        Assert.Contains("Transform is not a behaviour", lLog.ToString());
        Assert.Equal(3, PlayerPrefs.GetInt("Seen"));
        Assert.Contains("logged", lLog.ToString());
        Assert.True(lButton.myAnimator.GetBool("ButtonUp"));
        Assert.Equal((0f, 0.5f), (lSource.time, lSource.volume));
        Assert.True(lGame.IntroComplete && lTracking.IsMagnetizing);
    }

    [Fact]
    public void AudioActionsWorkThroughTheSoundManager()
    {
        StoryTimeSoundManager lSound = StoryTimeSoundManager.GetInstance();
        AudioClip lOld = Page.Clip("old", 10f);
        AudioClip lNew = Page.Clip("new", 10f);
        lSound.PlaySound(lOld, "mus", true);
        lSound.PlaySound(lOld, "vo", true);
        lSound.PlaySound(lOld, "sfx", true);
        // A looping range from 0 to 0.5 seconds, which StopLoopingSound is expected to end.
        lSound.PlaySound(Page.Clip("range", 2f), "loop", true, 0f, 0.5f);
        AudioSource lSource = new GameObject("Radio").AddComponent<AudioSource>();

        Timeline lTimeline = new Timeline();
        // After the fade, the test expects mus to hold the new clip at volume 1 and a channel
        // named crossfadeaudio to be at 0.
        lTimeline.Add<CrossfadeAudio>(e => { e.channel = "mus"; e.newSoundLoop = true; e.fadeTime = 0.5f; }, ("newSound", lNew));
        lTimeline.Add<LerpSoundVolume>(e => { e.channelName = "vo"; e.fadeTime = 0.5f; e.finalValue = 0.2f; });
        lTimeline.Add<LerpSourceVolume>(e => { e.fadeTime = 0.5f; e.finalValue = 0.3f; }, ("source", lSource));
        lTimeline.Add<StopSound>(e => e.channel = "sfx");
        lTimeline.Add<StopLoopingSound>(e => e.channel = "loop");
        lTimeline.Add<SetAudioChannelPriority>(e => { e.channel = "vo"; e.priority = 7; });
        lTimeline.Run();
        // Thirty frames of 0.1 s make 3 seconds, well past every 0.5-second fade.
        Page.Frames(30, 0.1f);

        Assert.Same(lNew, Page.Channel("mus").clip);
        Assert.Equal((1f, 0f), (lSound.GetChannelVolume("mus"), lSound.GetChannelVolume("crossfadeaudio")));
        Assert.Equal((0.2f, 0.3f), (lSound.GetChannelVolume("vo"), lSource.volume));
        Assert.False(Page.Channel("sfx").isPlaying || Page.Channel("loop").isPlaying);
        Assert.Equal(7, Page.Channel("vo").priority);
    }

    [Fact]
    public void WaitsHoldTheTimelineUntilMet()
    {
        Timeline lTimeline = new Timeline();
        int lSteps = 0;
        // Adds a wait event followed by a write of the step counter, so the stored step shows how
        // many waits have passed.
        void Wait<T>(System.Action<T> aSetup = null) where T : StoryTimeEvent
        {
            lTimeline.Add(aSetup);
            lTimeline.Add<SetPlayerPrefInt>(e => { e.playerPrefKey = "step"; e.value = ++lSteps; });
        }
        // Steps one frame of the given length, a sixtieth of a second by default, and then checks
        // the counter.
        void Expect(int aStep, float aSeconds = 1f / 60f)
        {
            Host.Frame(aSeconds);
            Assert.Equal(aStep, PlayerPrefs.GetInt("step"));
        }
        Wait<DalreLia.StoryTime.WaitForSeconds>(e => e.secondsToWait = 1f);
        Wait<WaitForNextFrame>();
        Wait<WaitForString>(e => e.stringToWaitFor = "go");
        Wait<WaitForStringOrClick>(e => e.stringToWaitFor = "x");
        Wait<WaitForStringOrClick>(e => e.stringToWaitFor = "x");
        Wait<WaitForTrigger>();
        lTimeline.Run();
        StoryTimeDispatch lDispatch = StoryTimeDispatch.GetInstance();

        // The one-second wait holds at 0.45 and 0.9 seconds and passes at 1.35.
        Expect(0, 0.45f);
        Expect(0, 0.45f);
        Expect(1, 0.45f);
        Expect(2);
        // An unrelated string leaves WaitForString holding.
        lDispatch.Trigger("no");
        Expect(2);
        lDispatch.Trigger("go");
        Expect(3);
        // One x releases only the first WaitForStringOrClick. The second still holds until a
        // click.
        lDispatch.Trigger("x");
        Expect(4);
        // A held mouse does not count as a click. The release on the next frame does.
        Host.mouseHeld = true;
        Expect(4);
        Host.mouseHeld = false;
        Expect(5);
        // WaitForTrigger passes on any dispatched trigger, even a null string.
        lDispatch.Trigger(null);
        Expect(6);
    }

    [Fact]
    public void BranchesJumpBackAndOnByTheirPreference()
    {
        Text lText = new GameObject("Text").AddComponent<Text>();
        Timeline lTimeline = new Timeline();
        lTimeline.Add<WaitForString>(e => e.stringToWaitFor = "go");
        // Index 4 is the SetTextUI event. On the first pass done is 0, so no jump happens: done is
        // set to 1 and Jump goes back to the wait at index 0. After the second go, the stored 1
        // makes this event skip to index 4.
        lTimeline.Add<PlayerPrefsJump>(e => { e.PlayerPrefsKey = "done"; e.jumpTo.value = 4; });
        lTimeline.Add<SetPlayerPrefInt>(e => { e.playerPrefKey = "done"; e.value = 1; });
        lTimeline.Add<Jump>(e => e.jumpTo.value = 0);
        lTimeline.Add<SetTextUI>(e => e.value = "finished", ("text", lText));
        lTimeline.Run();
        Host.Frame();

        StoryTimeDispatch.GetInstance().Trigger("go");
        Host.Frame();
        // The text is still empty because Jump went back before reaching SetTextUI.
        Assert.Equal((1, ""), (PlayerPrefs.GetInt("done"), lText.text));
        StoryTimeDispatch.GetInstance().Trigger("go");
        Host.Frame();
        Assert.Equal("finished", lText.text);
    }

    [Fact]
    public void ControllerDestroysTheEndedSequenceThenRunsAnInstantiatedOneThenLoadsTheNextScene()
    {
        Text lText = new GameObject("Text").AddComponent<Text>();
        Timeline lFirst = new Timeline();
        lFirst.Add<WaitForString>(e => e.stringToWaitFor = "next");
        GameObject lFirstRoot = new GameObject("First");
        Timeline lSecond = new Timeline();
        lSecond.Add<SetTextUI>(e => e.value = "second", ("text", lText));
        lSecond.Add<WaitForString>(e => e.stringToWaitFor = "end");
        GameObject lPrefab = new GameObject("Prefab");
        new GameObject("Part").transform.SetParent(lPrefab.transform, false);
        // The second sequence sits on a prefab with a child, so the test can find the instantiated
        // copy through the child's name.
        StoryTimeSequence lPrefabSequence = lSecond.Attach(lPrefab, "Prefab");
        // The clone's name, which Initialize builds the path from.
        Host.AddResource("StoryTime/Prefab(Clone)_Prefab_guid_Timeline", Resources.Load("StoryTime/Prefab_Prefab_guid_Timeline"));
        GameObject lStory = Page.Make("Story");
        StoryTimeController lController = lStory.AddComponent<StoryTimeController>();
        lController.nextSceneName = "Page2";
        // With Destroy, the first sequence's root is removed when it ends. The second sequence is
        // instantiated from its prefab before it runs.
        Timeline.Controller(lController, new Container { sequence = lFirst.Attach(lFirstRoot), behavior = Behavior.Destroy },
            new Container { sequence = lPrefabSequence, instantiate = true });
        lStory.SetActive(true);

        Host.Frame();
        StoryTimeDispatch.GetInstance().Trigger("next");
        Host.Frame();
        Assert.True(lFirstRoot == null);
        // A string the second sequence does not wait for must neither end it nor load the scene.
        StoryTimeDispatch.GetInstance().Trigger("early");
        Page.Frames(2);
        Assert.Equal("second", lText.text);
        Assert.NotNull(GameObject.Find("Part"));
        Assert.NotNull(GameObject.Find("Prefab(Clone)"));
        StoryTimeDispatch.GetInstance().Trigger("end");
        Host.Frame();
        // When the last sequence ends, the controller loads nextSceneName.
        Assert.Equal("Page2", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(Behavior.Destroy)]
    [InlineData(Behavior.DontDestroy)]
    public void ForceSceneChangeDestroysTheWaitingSequencesAndLoadsTheScene(Behavior aBehavior)
    {
        Timeline lTimeline = new Timeline();
        lTimeline.Add<WaitForString>(e => e.stringToWaitFor = "never");
        // The wait on 'never' keeps the sequence running, so the forced change is what loads a
        // scene.
        StoryTimeController lController = lTimeline.Run("Page2", aBehavior);
        Host.Frame();

        // Under both behaviors the forced scene name wins over the Page2 given as the next scene.
        lController.ForceSceneChange("Title", "");
        Page.Frames(2);
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DispatchAndActorReachTheRunningTimelines()
    {
        // Each timeline waits for hi, then twice for NOTHING, and writes its progress to its own
        // Text.
        Text Controller(string aIdentifier)
        {
            Text lText = new GameObject("Text").AddComponent<Text>();
            Timeline lTimeline = new Timeline();
            lTimeline.Add<WaitForString>(e => e.stringToWaitFor = "hi");
            lTimeline.Add<SetTextUI>(e => e.value = "hi", ("text", lText));
            lTimeline.Add<WaitForString>(e => e.stringToWaitFor = "NOTHING");
            lTimeline.Add<SetTextUI>(e => e.value = "done", ("text", lText));
            lTimeline.Add<WaitForString>(e => e.stringToWaitFor = "NOTHING");
            lTimeline.Add<SetTextUI>(e => e.value = "again", ("text", lText));
            lTimeline.Run().identifier = aIdentifier;
            return lText;
        }
        // Two controllers share the identifier a. The Text of the first one is expected never to
        // change.
        Text lReplaced = Controller("a");
        Text lB = Controller("b");
        Text lA = Controller("a");
        StoryTimeActor lActor = new GameObject("Actor").AddComponent<StoryTimeActor>();
        System.IO.StringWriter lLog = Page.Log();
        Host.Frame();

        // With the second argument true, only lA's timeline advances here and lB stays empty.
        StoryTimeDispatch.GetInstance().Trigger("hi", true);
        Host.Frame();
        Assert.Equal(("hi", ""), (lA.text, lB.text));
        // The actor's plain string reaches b as well, while lReplaced stays empty.
        lActor.TriggerString("hi");
        Host.Frame();
        Assert.Equal(("", "hi"), (lReplaced.text, lB.text));
        // A string together with an identifier advances only the timeline with that identifier.
        lActor.TriggerStringID("NOTHING", "b");
        Host.Frame();
        Assert.Equal(("hi", "done"), (lA.text, lB.text));
        // An identifier alone advances the a timeline past its NOTHING wait.
        lActor.TriggerID("a");
        Host.Frame();
        Assert.Equal(("done", "done"), (lA.text, lB.text));
        // A trigger with neither a string nor an identifier advances both remaining waits.
        lActor.Trigger();
        Host.Frame();
        Assert.Equal(("again", "again"), (lA.text, lB.text));

        // The animation event carries the clip as its object, the channel as its string, looping
        // as int 1 and the volume as its float.
        lActor.PlaySound(new AnimationEvent { objectReferenceParameter = Page.Clip("hop", 5f), stringParameter = "sfx", intParameter = 1, floatParameter = 0.5f });
        AudioSource lChannel = Page.Channel("sfx");
        Assert.True(lChannel.isPlaying && lChannel.loop);
        Assert.Equal(0.5f, lChannel.volume);
        lActor.StopSoundEffect("sfx");
        Assert.False(lChannel.isPlaying);
        lActor.DebugLog("actor says");
        Assert.Contains("actor says", lLog.ToString());
    }

    [Fact]
    public void AnimationTriggerRandomReachesAllThreeTriggers()
    {
        Animator lAnimator = new GameObject("Bunny").AddComponent<Animator>();
        Timeline lTimeline = new Timeline();
        lTimeline.Add<AnimationTriggerRandom>(null, ("aController", lAnimator));
        lTimeline.Add<WaitForNextFrame>();
        // Jumping back every other frame runs the random trigger about 100 times over 200 frames.
        // Each of the three triggers is expected to have fired at least once.
        lTimeline.Add<Jump>(e => e.jumpTo.value = 0);
        lTimeline.Run();
        Page.Frames(200);

        Assert.True(lAnimator.GetBool("Wiggles") && lAnimator.GetBool("Bounce") && lAnimator.GetBool("WiggleBounce"));
    }

    [Fact]
    public void WaitForAudioChannelHoldsForItsClipsLength()
    {
        Timeline lTimeline = new Timeline();
        // The clip lasts 0.5 seconds: the wait holds after 0.4 and has passed after 0.6.
        lTimeline.Add<WaitForAudioChannel>(null, ("clipToWait", Page.Clip("voice", 0.5f)));
        lTimeline.Add<SetPlayerPrefInt>(e => { e.playerPrefKey = "heard"; e.value = 1; });
        lTimeline.Run();

        Page.Frames(2, 0.2f);
        Assert.Equal(0, PlayerPrefs.GetInt("heard"));
        Host.Frame(0.2f);
        Assert.Equal(1, PlayerPrefs.GetInt("heard"));
    }

    [Fact]
    public void EmptyTextAndClipFieldsAndBrokenEventsAreSkipped()
    {
        Timeline lTimeline = new Timeline();
        // A null Text, a broken event from AddBroken and a null clip are all expected to be
        // skipped without an exception being logged, so the final write still happens.
        lTimeline.Add<SetTextUI>(null, ("text", null));
        lTimeline.AddBroken();
        lTimeline.Add<WaitForAudioChannel>(null, ("clipToWait", null));
        lTimeline.Add<SetPlayerPrefInt>(e => { e.playerPrefKey = "step"; e.value = 1; });
        System.IO.StringWriter lLog = Page.Log();
        lTimeline.Run();
        Page.Frames(2);

        Assert.Equal(1, PlayerPrefs.GetInt("step"));
        Assert.DoesNotContain("Exception", lLog.ToString());
    }

    [Fact]
    public void WaitForTriggerWaitsAgainAfterAJumpBack()
    {
        Animator lAnimator = new GameObject("Bunny").AddComponent<Animator>();
        Timeline lTimeline = new Timeline();
        lTimeline.Add<WaitForTrigger>();
        lTimeline.Add<AnimatorTrigger>(e => e.triggerName = "Hop", ("targetAnimator", lAnimator));
        lTimeline.Add<WaitForNextFrame>();
        lTimeline.Add<Jump>(e => e.jumpTo.value = 0);
        lTimeline.Run();
        Host.Frame();

        StoryTimeDispatch.GetInstance().Trigger("now");
        Host.Frame();
        Assert.True(lAnimator.GetBool("Hop"));
        // Clearing the trigger and seeing it stay clear shows that the jump back left
        // WaitForTrigger waiting again instead of passing on the old trigger.
        lAnimator.ResetTrigger("Hop");
        Page.Frames(4);
        Assert.False(lAnimator.GetBool("Hop"));
    }

    [Fact]
    public void CrossfadeAudioSwapsOnceEachRun()
    {
        StoryTimeSoundManager.GetInstance().PlaySound(Page.Clip("old", 10f), "mus", true);
        Timeline lTimeline = new Timeline();
        lTimeline.Add<WaitForString>(e => e.stringToWaitFor = "go");
        lTimeline.Add<CrossfadeAudio>(e => { e.channel = "mus"; e.fadeTime = 0.5f; e.newSoundLoop = true; }, ("newSound", Page.Clip("new", 10f)));
        lTimeline.Add<Jump>(e => e.jumpTo.value = 0);
        lTimeline.Run();
        Host.Frame();

        StoryTimeDispatch.GetInstance().Trigger("go");
        Page.Frames(10, 0.1f);
        AudioSource lAfterFirst = Page.Channel("mus");
        // The second run crossfades again, so mus ends on a different AudioSource than after the
        // first run, still at volume 1.
        StoryTimeDispatch.GetInstance().Trigger("go");
        Page.Frames(10, 0.1f);
        Assert.NotSame(lAfterFirst, Page.Channel("mus"));
        Assert.Equal(1f, StoryTimeSoundManager.GetInstance().GetChannelVolume("mus"));
    }
}
