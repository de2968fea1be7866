using DalreLia.StoryTime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PageTests
{
    readonly GameController game;

    public PageTests()
    {
        Page.Reset();
        game = new GameObject("Game").AddComponent<GameController>();
        GameObject lAudio = new GameObject("Audio");
        lAudio.AddComponent<AudioSource>();
        lAudio.AddComponent<AudioController>();
        new GameObject("Info") { tag = "CInfo" }.AddComponent<CarouselInformation>().sceneIndex = 2;
        StoryTimeSoundManager.GetInstance().PlaySound(Page.Clip("song", 9f), "mus", true);
    }

    static TrackingController Tracking()
    {
        GameObject lObject = Page.Make("Tracking");
        TrackingController lTracking = lObject.AddComponent<TrackingController>();
        (lTracking.buttonLeft, lTracking.buttonRight) = (new GameObject("Left"), new GameObject("Right"));
        lTracking.TouchSparkle = lObject.AddComponent<ParticleSystem>();
        lObject.SetActive(true);
        return lTracking;
    }

    [Fact]
    public void TheNavigationLogsTheVisitOpensOnceAndMovesOn()
    {
        System.IO.StringWriter lLog = Page.Log();
        CarouselInformation lInfo = GameObject.FindWithTag("CInfo").GetComponent<CarouselInformation>();
        (lInfo.sceneName, lInfo.nextName, lInfo.prevName) = ("Meadow", "River", "Hill");
        PageNavigationButton lNavigation = new GameObject("Navigation").AddComponent<PageNavigationButton>();
        lNavigation.sceneSelectionCanvas = new GameObject("Menu");
        Host.Frame();

        Assert.Contains("Meadow visited", lLog.ToString());
        lNavigation.OpenNavigation();
        lNavigation.OpenNavigation();
        Assert.True(PageNavigationButton.isNavOpen);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.gameObject.name == "Menu(Clone)");
        lNavigation.MoveToPrevious();
        Host.Frame();
        Assert.Equal("Hill", SceneManager.GetActiveScene().name);
        Assert.False(Page.Channel("mus").isPlaying);
    }

    [Fact]
    public void SceneSelectionPausesHighlightsTheCurrentPageAndTransitions()
    {
        SceneSelection lSelection = new GameObject("Selection").AddComponent<SceneSelection>();
        lSelection.sceneSelectionObj = Page.Make("Overlay", "SelectionCanvas");
        SceneSelectionMenu lMenu = lSelection.sceneSelectionObj.AddComponent<SceneSelectionMenu>();
        lMenu.highlight = new[] { new GameObject("One"), new GameObject("Two") };
        lMenu.highlight[1].SetActive(false);
        lSelection.sceneSelectionObj.SetActive(true);
        Assert.True(lMenu.highlight[1].activeSelf);

        lSelection.PressSceneButton();
        Assert.Equal((0f, true), (Time.timeScale, AudioListener.pause));
        Assert.NotNull(GameObject.Find("Overlay(Clone)"));
        lSelection.CloseSceneSelection();
        Host.Frame();
        Assert.Null(GameObject.Find("Overlay(Clone)"));

        PageNavigationButton.isNavOpen = true;
        lMenu.DisableMenu();
        Host.Frame();
        Assert.Null(GameObject.Find("Overlay"));
        Assert.False(PageNavigationButton.isNavOpen);
        PageNavigationButton.isNavOpen = true;
        lMenu.TransitionToScene("Pond");
        Host.Frame();
        Assert.Equal("Pond", SceneManager.GetActiveScene().name);
        Assert.False(Page.Channel("mus").isPlaying || PageNavigationButton.isNavOpen);
        new GameObject("Switcher").AddComponent<SceneSwitcher>().BasicTransition("Title");
        Host.Frame();
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(true, 0, 2)]
    [InlineData(false, 0, 1)]
    [InlineData(true, 1, 1)]
    public void TheGyroModeFollowsTheDeviceOnTheFirstRunAndTheSavedValueLater(bool aGyroscope, int aSaved, int aMode)
    {
        Host.supportsGyroscope = aGyroscope;
        PlayerPrefs.SetInt(PlayerPrefKeys.gyroKey, aSaved);
        GameObject lModeButton = new GameObject("Mode Button");
        TrackingController lTracking = Tracking();
        new GameObject("Camera").AddComponent<GyroHandler>();
        Host.Frame();

        Assert.Equal(aMode, PlayerPrefs.GetInt(PlayerPrefKeys.gyroKey));
        Assert.Equal(aMode == 2, TrackingController.IsGyroEnabled);
        Assert.Equal(aMode == 1, lTracking.buttonLeft.activeSelf && lTracking.buttonRight.activeSelf);
        Assert.Equal(aGyroscope, lModeButton.activeSelf);
    }

    [Fact]
    public void TheGyroTurnsTheCameraAfterTheIntroBeyondItsDeadZone()
    {
        Host.supportsGyroscope = true;
        TrackingController lTracking = Tracking();
        GyroHandler lGyro = new GameObject("Camera").AddComponent<GyroHandler>();
        (lGyro.gyroDeadZone, lGyro.gyroSensitivity) = (0.5f, 10f);
        (lGyro.gyroDeadZoneText, lGyro.gyroSensitivityText) = (new GameObject("Dead").AddComponent<Text>(), new GameObject("Sense").AddComponent<Text>());
        Host.gyroRotationRate = new Vector3(0f, 2f, 0f);
        Host.Frame(0.1f);
        Assert.Equal(0f, lGyro.transform.eulerAngles.y);
        Assert.Equal(0f, lTracking.TouchSparkle.emission.rateOverTime);

        game.ToggleIntro(true);
        Host.Frame(0.1f);
        Assert.Equal(358f, lGyro.transform.eulerAngles.y, 3);
        Host.gyroRotationRate = new Vector3(0f, 0.4f, 0f);
        Host.Frame(0.1f);
        Assert.Equal(358f, lGyro.transform.eulerAngles.y, 3);
        lGyro.RecenterGyro();
        Assert.Equal(0f, lGyro.transform.eulerAngles.y);

        lGyro.IncreaseDeadZone();
        lGyro.DecreaseSensitivity();
        Assert.Equal(("Deadzone = 0.6", "Sensitivity = 9.9"), (lGyro.gyroDeadZoneText.text, lGyro.gyroSensitivityText.text));
        lGyro.DecreaseDeadZone();
        lGyro.IncreaseSensitivity();
        Assert.Equal(0.5f, lGyro.gyroDeadZone, 3);
        Assert.Equal(10f, lGyro.gyroSensitivity, 3);
    }

    [Fact]
    public void ATapPlaysAnActorOnlyAfterTheIntroAndWithNoTurnButtonHeld()
    {
        Page.Camera(false);
        GameObject lCube = new GameObject("Bear");
        lCube.AddComponent<BoxCollider>();
        lCube.AddComponent<ClickableActor>().triggerName = "Dance";
        Animator lAnimator = lCube.AddComponent<Animator>();
        new GameObject("Input").AddComponent<PlayerInput>();
        ButtonRotation lTurn = Camera.main.gameObject.AddComponent<ButtonRotation>();
        lTurn.buttonPressedRotation = 5f;
        Host.mousePosition = new Vector3(512f, 384f, 0f);
        void Tap()
        {
            Host.mouseHeld = true;
            Host.Frame();
            Host.mouseHeld = false;
            Host.Frame();
        }

        Tap();
        Assert.False(lAnimator.GetBool("Dance"));
        game.ToggleIntro(true);
        lTurn.OnPointerDownLeftButton();
        Tap();
        Assert.False(lAnimator.GetBool("Dance"));
        Assert.Equal(350f, lTurn.transform.eulerAngles.y, 3);
        lTurn.OnPointerUpLeftButton();
        lTurn.transform.rotation = Quaternion.identity;
        Tap();
        Assert.True(lAnimator.GetBool("Dance"));
    }

    [Fact]
    public void CompletingTheIntroActivatesEveryAccessorsSparkles()
    {
        new GameObject("Accessor").AddComponent<StorytimeAccessor>().targetController = Page.Await("introComplete");
        Host.Frame();

        game.ToggleIntro(false);
        Host.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("introComplete"));
        game.ToggleIntro(true);
        Host.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("introComplete"));
    }

    [Fact]
    public void LockRotationKeepsTheWorldRotationAtIdentity()
    {
        GameObject lParent = new GameObject("Boat");
        GameObject lFlag = new GameObject("Flag");
        lFlag.transform.SetParent(lParent.transform, false);
        lFlag.AddComponent<LockRotation>();
        lParent.transform.Rotate(0f, 0f, 30f);
        Host.Frame();

        Assert.Equal(Vector3.zero, lFlag.transform.eulerAngles);
    }
}
