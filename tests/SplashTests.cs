/*
 * Checks the start-up components. These are the expansion-file checker that swaps two logo objects
 * for an expansion-file object, and the splash screens that start the intro animation or show that
 * object. Also covered are small animation-event helpers that deactivate or destroy objects or
 * tabulate clip lengths. Fields are filled in before the components start, so they see their
 * references at start-up.
 */
using UnityEngine;
using Xunit;

public class SplashTests
{
    public SplashTests()
    {
        Page.Reset();
    }

    [Fact]
    public void TheCheckerSwapsTheLogosForTheExpansionFileObjectWhichStartsTheDownload()
    {
        System.IO.StringWriter lLog = Page.Log();
        GameObject lObject = Page.Make("Checker");
        AndroidObbChecker lChecker = lObject.AddComponent<AndroidObbChecker>();
        (lChecker.obb, lChecker.pdd, lChecker.ralrelia) = (Page.Make("Obb"), new GameObject("Logo"), new GameObject("Studio"));
        PermissionButton lPermission = lChecker.obb.AddComponent<PermissionButton>();
        lPermission.downloader = lChecker.obb.AddComponent<DownloadObbExample>();
        // Both logo objects start active. After one frame the checker is expected to have hidden
        // both and shown obb.
        lObject.SetActive(true);
        Host.Frame();

        Assert.True(lChecker.obb.activeSelf && !lChecker.pdd.activeSelf && !lChecker.ralrelia.activeSelf);
        // Activate on the permission button passes the request to its downloader, which logs it.
        lPermission.Activate();
        Assert.Contains("Expansion-file download asked for", lLog.ToString());
    }

    [Fact]
    public void TheSplashScreensStartTheIntroAndShowTheExpansionFileObject()
    {
        SplashScreen lSplash = new GameObject("Splash").AddComponent<SplashScreen>();
        lSplash.playdateAnim = lSplash.gameObject.AddComponent<Animator>();
        lSplash.aObb = Page.Make("Obb");
        PlaydateSplash lPlaydate = new GameObject("Playdate").AddComponent<PlaydateSplash>();
        lPlaydate.aObb = Page.Make("Other Obb");

        lSplash.PlaydateStart();
        lSplash.AndroidObbCheck();
        // PlaydateSplash also hides its own object after showing its expansion-file object.
        lPlaydate.AndroidObbCheck();
        Assert.True(lSplash.playdateAnim.GetBool("Intro") && lSplash.aObb.activeSelf);
        Assert.True(lPlaydate.aObb.activeSelf && !lPlaydate.gameObject.activeSelf);
    }

    [Fact]
    public void AnimationEventsDeactivateAndDestroy()
    {
        AnimationEventCalls lCalls = new GameObject("Leaf").AddComponent<AnimationEventCalls>();
        GameObject lOther = new GameObject("Branch");
        lCalls.DeactivateGameObject(lOther);
        lCalls.DeactivateSelf();
        Assert.False(lOther.activeSelf || lCalls.gameObject.activeSelf);
        lCalls.DestroySelf();
        // Destroy takes effect at the end of the frame. After that, Unity's equality reports the
        // destroyed component as null.
        Host.Frame();
        Assert.True(lCalls == null);

        CollisionDust lDust = new GameObject("Dust").AddComponent<CollisionDust>();
        lDust.Disable();
        Assert.False(lDust.gameObject.activeSelf);
    }

    [Fact]
    public void AnimationLengthTablesEachClipByNameAndIsEmptyWithoutAnAnimator()
    {
        GameObject lObject = Page.Make("Bunny");
        Animator lAnimator = lObject.AddComponent<Animator>();
        // Two clips are given, so the table is expected to hold just those names, with lengths 0.5
        // and 2.
        lAnimator.runtimeAnimatorController = new RuntimeAnimatorController
        {
            animationClips = new[] { new AnimationClip { name = "Hop", length = 0.5f }, new AnimationClip { name = "Nap", length = 2f } }
        };
        AnimationLength lLength = lObject.AddComponent<AnimationLength>();
        lObject.SetActive(true);

        Assert.Equal(2f, lLength.timeTable["Nap"]);
        Assert.Equal(0.5f, lLength.timeTable["Hop"]);
        // An object with no Animator yields an empty table, not null, as soon as the component is
        // added.
        Assert.Empty(new GameObject("Rock").AddComponent<AnimationLength>().timeTable);
    }
}
