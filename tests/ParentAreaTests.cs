using DalreLia.StoryTime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test gets a fresh instance, so the constructor resets the scene and then builds the
/// settings panels and the age gate again.
/// </summary>
public class ParentAreaTests
{
    readonly Settings settings;
    readonly AgeGate gate;

    public ParentAreaTests()
    {
        Page.Reset();
        settings = new GameObject("Settings").AddComponent<Settings>();
        settings.settingsCanvas = Page.Make("Settings Canvas");
        settings.giveFeedbackCanvas = Page.Make("Feedback");
        settings.privacyPolicyCanvas = Page.Make("Privacy");
        settings.creditsCanvas = Page.Make("Credits");
        settings.creditsCanvas.AddComponent<Credits>();
        settings.ageGateCanvas = Page.Make("Age Gate");
        gate = settings.ageGateCanvas.AddComponent<AgeGate>();
        gate.inputYear = new GameObject("Year").AddComponent<Text>();
        // Enter waits two frames of 0.6 s, 1.2 s in all, which must stay above this one-second
        // delay.
        gate.verifyDelay = 1f;
        // A pass made from the settings reopens these settings.
        gate.settings = settings;
    }

    /// <summary>Types the year, checks it and waits out the delay.</summary>
    void Enter(int aYear)
    {
        // Digits go in one at a time, as from the keypad, so 1990 sends "1", "9", "9", "0".
        foreach (char lDigit in aYear.ToString())
        {
            gate.AppendNumber(lDigit.ToString());
        }
        gate.ActivateAgeCheck();
        Page.Frames(2, 0.6f);
    }

    [Fact]
    public void PassingTheGateFromSettingsOpensThemAndLogsThePass()
    {
        System.IO.StringWriter lLog = Page.Log();
        settings.OpenAgeGate();
        Enter(1990);

        Assert.True(settings.settingsCanvas.activeSelf);
        Assert.False(gate.gameObject.activeSelf);
        Assert.Contains("Age gate passed", lLog.ToString());
    }

    [Fact]
    public void APassRunsTheCallersActionOrOpensTheStorePageAndAFailRunsTheFailAction()
    {
        string lRan = "";
        settings.OpenAgeGateMoreApps();
        gate.isMoreApps = true;
        // The close action runs before the pass action, so the record reads "close;pass".
        gate.Activate(() => lRan += "pass", () => lRan += "fail", () => lRan += "close;");
        Enter(1990);
        Assert.Equal("close;pass", lRan);
        System.IO.StringWriter lLog = Page.Log();
        // With no actions given, a pass is only logged.
        gate.Activate();
        Enter(1990);
        Assert.Contains("Age gate passed", lLog.ToString());

        gate.isMoreApps = false;
        // With isMoreApps off and no pass action, a pass opens the store page.
        gate.Activate(null, () => lRan += "fail", null);
        Enter(1990);
        Assert.Equal(new[] { "http://www.kidsapps-store.example/moreapps/google.html" }, Host.openedURLs);
        // This assigns rather than appends, so the assert sees only this failure.
        gate.Activate(null, () => lRan = "fail", null);
        Enter(System.DateTime.Now.Year - 5);
        Assert.Equal("fail", lRan);

        // A check with no digits typed leaves the gate open and runs no action. Only Deactivate
        // runs the close action.
        gate.Activate(null, null, () => lRan = "closed");
        gate.ActivateAgeCheck();
        Page.Frames(2, 0.6f);
        Assert.True(gate.gameObject.activeSelf);
        gate.Deactivate();
        Assert.Equal("closed", lRan);
        Assert.False(gate.gameObject.activeSelf);
    }

    /// <summary>
    /// The year is counted from the current one, so the boundary holds whenever the test runs: 13
    /// years back passes and 12 fails.
    /// </summary>
    [Theory]
    [InlineData(13, true)]
    [InlineData(12, false)]
    public void TheEnteredYearMustBeThirteenYearsBack(int aYearsBack, bool aPasses)
    {
        settings.OpenAgeGate();
        Enter(System.DateTime.Now.Year - aYearsBack);
        Assert.Equal(aPasses, settings.settingsCanvas.activeSelf);
    }

    /// <summary>
    /// 1800 is the earliest year accepted.
    /// </summary>
    [Theory]
    [InlineData(1800, true)]
    [InlineData(1799, false)]
    public void YearsBeforeEighteenHundredFail(int aYear, bool aPasses)
    {
        settings.OpenAgeGate();
        Enter(aYear);
        Assert.Equal(aPasses, settings.settingsCanvas.activeSelf);
    }

    [Fact]
    public void AtMostFourDigitsAreTypedAndNoneWhileChecking()
    {
        settings.OpenAgeGate();
        // The fifth digit is dropped, and digits typed while a check is running are ignored.
        foreach (string lDigit in new[] { "1", "9", "9", "0", "5" })
        {
            gate.AppendNumber(lDigit);
        }
        Assert.Equal("1990", gate.inputYear.text);
        gate.ActivateAgeCheck();
        gate.AppendNumber("1");
        Assert.Equal("1990", gate.inputYear.text);
    }

    [Fact]
    public void SettingsOpenTheirPanelsAndLinks()
    {
        settings.Open();
        settings.GiveFeedback();
        settings.PrivacyPolicy();
        settings.StartCredits();
        // The feedback and privacy panels open over the settings rather than replacing them.
        Assert.True(settings.settingsCanvas.activeSelf && settings.giveFeedbackCanvas.activeSelf && settings.privacyPolicyCanvas.activeSelf);
        settings.creditsCanvas.GetComponent<Credits>().EndCredits();
        settings.Close();
        Assert.False(settings.creditsCanvas.activeSelf || settings.settingsCanvas.activeSelf);

        settings.KeepInTouch();
        settings.MoreApps();
        settings.FaceBook();
        // Links are recorded in the order they were opened.
        Assert.Equal(new[] { "http://www.studio.example/contact-us", "http://www.studio.example/moreapps/google.html", "https://www.facebook.com/pages/Example-Studio/000000000000000" }, Host.openedURLs);
    }

    [Fact]
    public void EscapeClosesTheGateThenSettingsThenOpensTheNavigationThenGoesToTheTitle()
    {
        new GameObject("Info") { tag = "CInfo" }.AddComponent<CarouselInformation>();
        GameObject lAudio = new GameObject("Audio");
        lAudio.AddComponent<AudioSource>();
        lAudio.AddComponent<AudioController>();
        PageNavigationButton lNavigation = new GameObject("Navigation").AddComponent<PageNavigationButton>();
        lNavigation.sceneSelectionCanvas = Page.Make("Scene Selection");
        BackButtonController lBack = new GameObject("Back").AddComponent<BackButtonController>();
        (lBack.ageGateObject, lBack.settingsObject, lBack.privacyObject) = (gate.gameObject, settings.settingsCanvas, settings.privacyPolicyCanvas);
        (lBack.feedbackObject, lBack.creditsObject, lBack.tutorialObject) = (settings.giveFeedbackCanvas, settings.creditsCanvas, new GameObject("Tutorial"));
        (lBack.isInPage, lBack.pScript) = (true, lNavigation);
        // Music is started so the last escape can be seen to stop it.
        StoryTimeSoundManager.GetInstance().PlaySound(Page.Clip("song", 9f), "mus", true);
        void Escape()
        {
            Host.PressKey(KeyCode.Escape);
            // One frame lets the key press be read.
            Host.Frame();
        }
        settings.Open();
        settings.StartCredits();
        settings.OpenAgeGate();

        // Each escape closes only the top layer. First the gate goes, then settings with credits
        // and tutorial. Next escape opens the navigation, and the last goes to the title.
        Escape();
        Assert.False(gate.gameObject.activeSelf);
        Assert.True(settings.settingsCanvas.activeSelf);
        Escape();
        Assert.False(settings.settingsCanvas.activeSelf || settings.creditsCanvas.activeSelf || lBack.tutorialObject.activeSelf);
        Escape();
        Assert.True(PageNavigationButton.isNavOpen);
        Assert.NotNull(GameObject.Find("Scene Selection(Clone)"));
        Escape();
        Assert.False(Page.Channel("mus").isPlaying);
        Assert.Equal("Title", SceneManager.GetActiveScene().name);

        // In the title scene, a controller with exitGame set quits on escape.
        BackButtonController lTitle = new GameObject("Back").AddComponent<BackButtonController>();
        lTitle.exitGame = true;
        Escape();
        Assert.True(Host.quitCalled);
    }
}
