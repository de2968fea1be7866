/*
 * Drives the touch handler with simulated fingers, mouse and acceleration. It checks buttons,
 * click and shake triggers, draggables and drag receivers, the touch sparkle and the splash click.
 * Fingers are given in world coordinates and turned into screen positions by Page.Screen. Each
 * call to the finger helper ends with one frame, so each finger list is the input for a single
 * frame. Objects get 2D box colliders, except in the perspective test, which uses a 3D one.
 */
using DalreLia.StoryTime;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class TouchTests
{
    public TouchTests()
    {
        Page.Reset();
        Page.Camera(true);
        new GameObject("Touch").AddComponent<StoryTimeTouchHandler>();
        new GameObject("Events").AddComponent<EventSystem>();
        // One frame runs first so the touch handler and the event system are running before any
        // input arrives.
        Host.Frame(0.5f);
    }

    /// <summary>Holds these fingers (id, world x, world y) for one frame.</summary>
    static void Fingers(params (int, float, float)[] aFingers)
    {
        Host.touches.Clear();
        foreach ((int lId, float lX, float lY) in aFingers)
        {
            Host.touches.Add(new Touch { fingerId = lId, position = Page.Screen(lX, lY) });
        }
        Host.Frame();
    }

    /// <summary>
    /// Creates a named object at a position with a 2D box collider, scaled in x and y only, and
    /// returns the added component.
    /// </summary>
    static T Place<T>(string aName, Vector3 aPosition, float aScale = 1f) where T : Component
    {
        GameObject lObject = new GameObject(aName);
        lObject.transform.position = aPosition;
        lObject.transform.localScale = new Vector3(aScale, aScale, 1f);
        lObject.AddComponent<BoxCollider2D>();
        return lObject.AddComponent<T>();
    }

    static StoryTimeButton Button(Vector3 aPosition)
    {
        StoryTimeButton lButton = Place<StoryTimeButton>("Button", aPosition);
        lButton.myAnimator = lButton.gameObject.AddComponent<Animator>();
        return lButton;
    }

    [Fact]
    public void AFingerPressesCrossesAndLiftsFromButtons()
    {
        Animator lA = Button(new Vector3(-2f, 0f, 0f)).myAnimator;
        Animator lB = Button(new Vector3(2f, 0f, 0f)).myAnimator;
        // B's ButtonOut is set beforehand so the test can see that entering B clears it.
        lB.SetTrigger("ButtonOut");

        Fingers((0, -2f, 0f));
        Assert.True(lA.GetBool("ButtonDown"));
        // Moving onto B without lifting sends ButtonOut to A and clears B's out trigger. It does
        // not press B.
        Fingers((0, 2f, 0f));
        Assert.True(lA.GetBool("ButtonOut") && !lB.GetBool("ButtonOut"));
        Fingers((0, -2f, 0f));
        Assert.False(lA.GetBool("ButtonOut") || lB.GetBool("ButtonDown"));
        // An empty finger list lifts the finger, which sends ButtonUp to A.
        Fingers();
        Assert.True(lA.GetBool("ButtonUp"));

        // Turning interaction off sends ButtonOut to both buttons once. After A's trigger is
        // reset, the next frame does not set it again.
        StoryTimeInteractable.canInteract = false;
        Host.Frame();
        Assert.True(lA.GetBool("ButtonOut") && lB.GetBool("ButtonOut"));
        lA.ResetTrigger("ButtonOut");
        Host.Frame();
        Assert.False(lA.GetBool("ButtonOut"));
    }

    [Fact]
    public void APerspectiveCameraRoutesThroughThreeDimensionalColliders()
    {
        Camera.main.enabled = false;
        Page.Camera(false);
        GameObject lObject = new GameObject("Door");
        lObject.AddComponent<BoxCollider>();
        StoryTimeButton lButton = lObject.AddComponent<StoryTimeButton>();
        lButton.myAnimator = lObject.AddComponent<Animator>();

        // A touch at this screen position is expected to hit the 3D collider at the origin through
        // the perspective camera.
        Host.touches.Add(new Touch { fingerId = 0, position = new Vector2(512f, 384f) });
        Host.Frame();
        Assert.True(lButton.myAnimator.GetBool("ButtonDown"));
    }

    [Fact]
    public void AClickTriggerSendsItsStringWhenTheFingerLifts()
    {
        Page.Await("opened");
        Place<StoryTimeTriggerOnClick>("Chest", Vector3.zero).aValue = "opened";

        // The press alone sends nothing. The string is stored only after the finger lifts and one
        // more frame passes.
        Fingers((0, 0f, 0f));
        Assert.Equal(0, PlayerPrefs.GetInt("opened"));
        Fingers();
        Host.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("opened"));
    }

    [Fact]
    public void AShakeAboveOneAndAHalfFiresTheTrigger()
    {
        Page.Await("shaken");
        new GameObject("Tree").AddComponent<StoryTimeTriggerOnShake>().trigger = "shaken";

        // A value of 1.2 on one axis is below the 1.5 threshold, and 2 is above it.
        Host.acceleration = new Vector3(0f, 1.2f, 0f);
        Page.Frames(2);
        Assert.Equal(0, PlayerPrefs.GetInt("shaken"));
        Host.acceleration = new Vector3(0f, 2f, 0f);
        Page.Frames(2);
        Assert.Equal(1, PlayerPrefs.GetInt("shaken"));
    }

    [Fact]
    public void OneFingerDragsTwoTurnAndScaleWithinTheClampAndADoubleTapMirrors()
    {
        // The toy starts at scale 3 with a maximum of 5.
        StoryTimeDraggable lToy = Place<StoryTimeDraggable>("Toy", Vector3.zero, 3f);
        lToy.scaleMax = 5f;
        Host.Frame();

        Fingers((0, 0f, 0f));
        // One finger moving from the origin to (1, 2) carries the toy with it.
        Fingers((0, 1f, 2f));
        Page.Near(new Vector3(1f, 2f, 0f), lToy.transform.position);
        Fingers((0, 1f, 2f), (1, 2f, 2f));
        // The line between the fingers turns from horizontal to vertical, so the toy turns 90
        // degrees about z.
        Fingers((0, 1f, 1.5f), (1, 1f, 2.5f));
        Page.Near(new Vector3(0f, 0f, 90f), lToy.transform.eulerAngles);
        // The finger distance grows from 1 to 4, a factor of 4. X and y would reach 12 and are
        // held at scaleMax 5, while z goes from 1 to 4.
        Fingers((0, 1f, 0f), (1, 1f, 4f));
        Page.Near(new Vector3(5f, 5f, 4f), lToy.transform.localScale);
        // Lifting with no receiver underneath sends the toy back to its start at the origin.
        Fingers();
        Page.Near(Vector3.zero, lToy.transform.position);

        // After a half-second pause, two quick taps mirror the toy: its x scale goes from 5 to -5.
        Host.Frame(0.5f);
        Fingers((0, 0f, 0f));
        Fingers();
        Fingers((0, 0f, 0f));
        Assert.Equal(-5f, lToy.transform.localScale.x);
    }

    [Fact]
    public void ADropOnAReceiverCountsAndTriggersAndAMissGoesHome()
    {
        Page.Await("full");
        StoryTimeDraggable lToy = Place<StoryTimeDraggable>("Toy", new Vector3(-3f, 0f, 0f));
        // The animators and the trigger names for the toy's hit and miss and the receiver's drag
        // and miss reactions.
        lToy.targetAnimator = lToy.gameObject.AddComponent<Animator>();
        (lToy.hitAnimation, lToy.missAnimation, lToy.receiverDragAnimation, lToy.receiverMissAnimation) = ("Hit", "Miss", "Lift", "Empty");
        lToy.hitSound = Page.Clip("clunk", 1f);
        StoryTimeDragReceiver lBasket = Place<StoryTimeDragReceiver>("Basket", new Vector3(3f, 0f, 1f), 2f);
        lBasket.targetAnimator = lBasket.gameObject.AddComponent<Animator>();
        (lBasket.itemPlacedAnimation, lBasket.storyTimeTrigger, lBasket.numberNeeded) = ("Placed", "full", 1);
        // A single listed object fills the basket, which then sends full.
        lBasket.allDraggableObjects = new[] { lToy };
        Host.Frame();

        Fingers((0, -3f, 0f));
        // The toy is dropped at (0, 3), away from the basket. It returns to (-3, 0, 0) and both
        // miss animations play.
        Fingers((0, 0f, 3f));
        Fingers();
        Page.Near(new Vector3(-3f, 0f, 0f), lToy.transform.position);
        Assert.True(lToy.targetAnimator.GetBool("Miss") && lBasket.targetAnimator.GetBool("Empty"));

        Fingers((0, -3f, 0f));
        Fingers((0, 3f, 0f));
        // The finger lifts over the basket while interaction is off. The drop is expected to be
        // counted once interaction is back on and a frame passes.
        StoryTimeInteractable.canInteract = false;
        Fingers();
        StoryTimeInteractable.canInteract = true;
        Host.Frame();
        Assert.Equal((1, 1), (lBasket.currentNumberOfObjects, PlayerPrefs.GetInt("full")));
        Assert.True(lToy.targetAnimator.GetBool("Hit") && lBasket.targetAnimator.GetBool("Placed"));
        Assert.True(Page.Channel("DraggableSoundEffect").isPlaying);
        // The toy takes the basket's x and y but keeps z at 0, not the basket's 1.
        Page.Near(new Vector3(3f, 0f, 0f), lToy.transform.position);

        // Picking the toy up from the basket removes it from the count and plays the receiver's
        // drag animation.
        Fingers((0, 3f, 0f));
        Assert.Equal(0, lBasket.currentNumberOfObjects);
        Assert.True(lBasket.targetAnimator.GetBool("Lift"));
        lBasket.turnOffWhenFound = true;
        // With turnOffWhenFound set, dropping the toy there again disables its collider.
        Fingers((0, 3f, 0f), (1, 3.2f, 0f));
        Fingers();
        Assert.False(lToy.GetComponent<BoxCollider2D>().enabled);

        // Reset clears the count and sends every listed draggable back to its start.
        lBasket.ResetAllDraggables();
        Assert.Equal(0, lBasket.currentNumberOfObjects);
        Page.Near(new Vector3(-3f, 0f, 0f), lToy.transform.position);
    }

    [Fact]
    public void APressOverUserInterfaceIsIgnoredWhenBlocked()
    {
        StoryTimeDraggable lToy = Place<StoryTimeDraggable>("Toy", Vector3.zero);
        lToy.blockedByUI = true;
        // With blockedByUI set and the pointer over UI, the press does not grab the toy, so it
        // stays at the origin.
        Host.pointerOverUI = true;
        Host.Frame();

        Fingers((0, 0f, 0f));
        Fingers((0, 2f, 2f));
        Page.Near(Vector3.zero, lToy.transform.position);
    }

    [Fact]
    public void TheSparkleFollowsThePointerAndGoesOnRelease()
    {
        TouchSparkle lSparkle = Place<TouchSparkle>("Sparkle", Vector3.zero);
        Host.mousePosition = Page.Screen(1f, 1f);
        Host.Frame();
        // The sparkle follows the mouse in x and y and sits at z -10.
        Page.Near(new Vector3(1f, 1f, -10f), lSparkle.transform.position);

        Host.mouseHeld = true;
        Host.Frame();
        Host.mousePosition = Page.Screen(2f, 1f);
        Host.Frame();
        Page.Near(new Vector3(2f, 1f, -10f), lSparkle.transform.position);
        Host.mouseHeld = false;
        // Releasing the mouse destroys the sparkle by the next frame.
        Host.Frame();
        Assert.True(lSparkle == null);
    }

    [Fact]
    public void TheSplashShowsItsExpansionFileObjectWhenClickedIfEnabled()
    {
        PlaydateSplash lSplash = Place<PlaydateSplash>("Splash", Vector3.zero);
        lSplash.aObb = Page.Make("Obb");
        Host.mousePosition = Page.Screen(0f, 0f);

        // With enableCheck off, holding the mouse on the splash does nothing.
        Host.mouseHeld = true;
        Page.Frames(2);
        Assert.False(lSplash.aObb.activeSelf);
        Host.mouseHeld = false;
        // The mouse is released first so the next press is a fresh click.
        lSplash.enableCheck = true;
        Host.Frame();
        Host.mouseHeld = true;
        Host.Frame();
        Assert.True(lSplash.aObb.activeSelf && !lSplash.gameObject.activeSelf);
    }
}
