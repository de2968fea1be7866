/*
 * Tests the story sound manager's named channels. They cover looped and one-off clips with a
 * volume and an optional start and end time, and stopping, swapping, muting, looping ranges and
 * priorities. They also cover closed captions timed from an XML strings resource, and the
 * components that play one-shot sounds. The constructor calls Page.Reset before each test, and
 * every sound call goes through the shared instance from GetInstance.
 */
using DalreLia.StoryTime;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundTests
{
    /// <summary>
    /// Caption resource with two strings. The intro string has three lines and a timings attribute.
    /// The outro string has one line and no timings.
    /// </summary>
    const string Strings = "<resources>\n<string id=\"intro\" timings=\"1.0 2\">first\nsecond\nthird</string>\n<string id=\"outro\">bye</string>\n</resources>";

    public SoundTests()
    {
        Page.Reset();
    }

    /// <summary>
    /// Fetched through GetInstance at each use rather than cached, so each test uses whatever
    /// instance exists after its reset.
    /// </summary>
    static StoryTimeSoundManager sound => StoryTimeSoundManager.GetInstance();

    [Fact]
    public void ChannelsPlayStopSwapAndReportTheirVolume()
    {
        System.IO.StringWriter lLog = Page.Log();
        AudioClip lMusic = Page.Clip("music", 5f);
        sound.PlaySound(lMusic, "mus", true, 0.8f);
        // A 0.5-second clip that does not loop. After the six 0.1-second frames below (0.6 s) it
        // is expected to have stopped, while the looped 5-second music still plays.
        sound.PlaySound(Page.Clip("pop", 0.5f), "sfx", false);
        AudioSource lMus = Page.Channel("mus");
        AudioSource lSfx = Page.Channel("sfx");
        Page.Frames(6, 0.1f);

        Assert.True(lMus.isPlaying && lMus.loop && lMus.clip == lMusic);
        Assert.False(lSfx.isPlaying);
        // An unknown channel reports -1 instead of a volume.
        Assert.Equal((0.8f, -1f), (sound.GetChannelVolume("mus"), sound.GetChannelVolume("none")));
        sound.SetChannelVolume("mus", 0.4f);
        Assert.Equal(0.4f, sound.GetChannelVolume("mus"));
        // Stopping a channel that does not exist only logs a message naming it.
        sound.StopSoundEffect("none");
        Assert.Contains("No audio channel named: none", lLog.ToString());
        sound.StopSoundEffect("mus");
        Assert.False(lMus.isPlaying);
        // Swapping exchanges the AudioSource objects behind the two names, so each name now
        // reaches the other source.
        sound.SwapAudioChannels("mus", "sfx");
        Assert.Equal((lSfx, lMus), (Page.Channel("mus"), Page.Channel("sfx")));
        // Setting the priority of a channel that was never played still leaves a 'vo' source with
        // that priority.
        sound.SetChannelPriority("vo", 3);
        Assert.Equal(3, Page.Channel("vo").priority);
    }

    [Fact]
    public void ALoopedRangeRewindsUntilStopLoopingNamesItsChannel()
    {
        // This clip plays from 0.5 s and, because looping is on, rewinds on reaching 1 s. The
        // 'once' channel plays from 0 to 0.5 s and then stops.
        sound.PlaySound(Page.Clip("song", 3f), "loop", true, 0.5f, 1f);
        sound.PlaySound(Page.Clip("song", 3f), "once", false, 0f, 0.5f);
        AudioSource lLoop = Page.Channel("loop");
        Assert.Equal(0.5f, lLoop.time);

        Page.Frames(6, 0.1f);
        // Without the range the source would be at 1.1 s after 0.6 s, so a time below 1 shows that
        // it rewound.
        Assert.True(lLoop.time < 1f);
        Assert.False(Page.Channel("once").isPlaying);
        // Stopping a different channel must leave this range looping.
        sound.StopLooping("other");
        Page.Frames(10, 0.1f);
        Assert.True(lLoop.time < 1f);
        sound.StopLooping("loop");
        // Once looping stops, the source runs on toward the clip's 3-second end and is expected to
        // have stopped within these 3 seconds.
        Page.Frames(30, 0.1f);
        Assert.False(lLoop.isPlaying);

        sound.PlaySound(Page.Clip("song", 3f), "loop", true, 0.5f, 1f);
        sound.PlaySound(Page.Clip("song", 3f), "loop", true, 0f, 0.5f);
        // A plain PlaySound after two ranged ones on the same channel is expected to drop the
        // range, so after 1 s the time passes 0.9 without a rewind.
        sound.PlaySound(Page.Clip("tune", 3f), "loop", true);
        Page.Frames(10, 0.1f);
        Assert.True(lLoop.time > 0.9f);
    }

    [Fact]
    public void AMutedChannelPlaysSilentlyAndGetsItsVolumeBack()
    {
        sound.PlaySound(Page.Clip("voice", 5f), "vo", true, 0.7f);
        sound.MuteChannel("vo");
        // Muting twice must not store the muted 0 as the volume to restore, or unmuting would stay
        // silent.
        sound.MuteChannel("vo");
        Assert.Equal(0f, sound.GetChannelVolume("vo"));
        sound.UnmuteChannel("vo");
        Assert.Equal(0.7f, sound.GetChannelVolume("vo"));

        // Muting a channel that has no sound yet is remembered. The later PlaySound at 0.6 then
        // plays silently until UnmuteChannel restores 0.6.
        sound.MuteChannel("new");
        sound.PlaySound(Page.Clip("voice", 5f), "new", true, 0.6f);
        Assert.True(Page.Channel("new").isPlaying);
        Assert.Equal(0f, sound.GetChannelVolume("new"));
        sound.UnmuteChannel("new");
        Assert.Equal(0.6f, sound.GetChannelVolume("new"));
    }

    [Fact]
    public void CaptionsShowEachLineAtItsTimeUntilANewCaptionedClip()
    {
        // German culture writes decimals with a comma. The test expects the '1.0' timing to work
        // anyway: 'first' shows at 0.5 s and 'second' at 1.1 s.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        Host.AddResource("Strings", new TextAsset(Strings));
        // Captions are written to the Text whose object carries the ClosedCaptioning tag.
        Text lCaption = new GameObject("Captions") { tag = "ClosedCaptioning" }.AddComponent<Text>();

        sound.PlaySound(Page.Clip("intro", 5f), "vo", false);
        Host.Frame(0.5f);
        Assert.Equal("first", lCaption.text);
        Host.Frame(0.6f);
        Assert.Equal("second", lCaption.text);
        // A new captioned clip on the channel replaces the intro captions, so its single line
        // shows instead of intro's third line.
        sound.PlaySound(Page.Clip("outro", 5f), "vo", false);
        Page.Frames(4, 0.5f);
        Assert.Equal("bye", lCaption.text);
    }

    [Fact]
    public void TheCaptionHandlerShowsTheSameLinesOnItsOwn()
    {
        Host.AddResource("Strings", new TextAsset(Strings));
        Text lCaption = new GameObject("Captions") { tag = "ClosedCaptioning" }.AddComponent<Text>();
        ClosedCaptioningHandler lHandler = new GameObject("Handler").AddComponent<ClosedCaptioningHandler>();

        // The handler loads the caption text before captioning starts. After 2.5 seconds the last
        // intro line shows.
        lHandler.GetClosedCaptioningText();
        lHandler.InitiateClosedCaptioning("intro");
        Page.Frames(5, 0.5f);
        Assert.Equal("third", lCaption.text);
    }

    [Fact]
    public void OneShotSoundsPlay()
    {
        AudioClip lClick = Page.Clip("click", 1f);
        GameObject lObject = Page.Make("Audio");
        AudioSource lSource = lObject.AddComponent<AudioSource>();
        lObject.AddComponent<AudioController>();
        lObject.AddComponent<ButtonAction>().buttonSFX = lClick;
        lObject.AddComponent<TestAudio>().testSound = lClick;
        // The components are added while the object is inactive, so their fields are set before
        // activation starts them.
        lObject.SetActive(true);
        Host.Frame();

        // TestAudio is expected to have played its sound on the sfx channel by the first frame.
        Assert.True(Page.Channel("sfx").isPlaying);
        AudioController.instance.PlaySoundOneShot(lClick);
        Assert.True(lSource.isPlaying);
        lSource.Stop();
        // After the source is stopped, ButtonAction's click plays again through the same
        // AudioController source.
        lObject.GetComponent<ButtonAction>().PlayButtonSFX();
        Assert.True(lSource.isPlaying);
    }
}
