using DalreLia.StoryTime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EngineTests
{
    public EngineTests()
    {
        Page.Reset();
    }

    [Fact]
    public void APageWaitsForItsStringThenSetsTheTextAndLoadsTheNextScene()
    {
        Text lText = new GameObject("Caption").AddComponent<Text>();
        lText.text = "before";
        Timeline lTimeline = new Timeline();
        lTimeline.Add<WaitForString>(e => e.stringToWaitFor = "go");
        lTimeline.Add<SetTextUI>(e => e.value = "after", ("text", lText));
        lTimeline.Run("Page2");

        Page.Frames(5);
        Assert.Equal("before", lText.text);

        StoryTimeDispatch.GetInstance().Trigger("go");
        Host.Frame();
        Assert.Equal("after", lText.text);
        Assert.Equal("Page2", SceneManager.GetActiveScene().name);
    }
}
