/*
 * Single rules of the games are checked against loaded scenes: the results star rating, how guide
 * text keys are looked up, what a wrong drop does in each mode, that the machine button holds off
 * until everything is placed, and that the scene loader fades before it switches scenes. Some
 * cases call manager methods or SendMessage directly instead of typed commands.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void ResultsRateTimeWithPenaltyAndRedrawStars()
    {
        Load("scLatteTest", menu: 1, mode: 2);
        GuidePanelMgr guide = GameObject.Find("PlayManager").GetComponent<GuidePanelMgr>();
        // Counts the star images that show the full sprite.
        int Stars() => guide.star.Count(s => s.GetComponent<Image>().sprite == guide.star_full);

        // Worked cases with a first argument of 1 and no malfunctions: 59.99 seconds gives four
        // stars and 60 seconds gives three, so 60 is a boundary. With a first argument of 2, 60
        // seconds still gives four.
        guide.OnTextResults(1, 59.99f, 0);
        Assert.Equal(4, Stars());
        guide.OnTextResults(1, 60f, 0);
        Assert.Equal(3, Stars());
        guide.OnTextResults(2, 60f, 0);
        Assert.Equal(4, Stars());
        Assert.False(guide.particles.activeSelf);

        // 45 seconds with one malfunction gives four stars, and the body prints the time to two
        // decimals.
        guide.OnTextResults(1, 45f, 1);
        Assert.Equal(4, Stars());
        Assert.Contains("45.00seconds", guide.resultsBody.text);

        // 10 seconds gives five stars and turns the particles on. 85 seconds gives one, and that
        // one is the first star, checked by sprite identity.
        guide.OnTextResults(1, 10f, 0);
        Assert.Equal(5, Stars());
        Assert.True(guide.particles.activeSelf);
        guide.OnTextResults(1, 85f, 0);
        Assert.Equal(1, Stars());
        Assert.Same(guide.star_full, guide.star[0].GetComponent<Image>().sprite);
    }

    [Fact]
    public void GuideTextFoldsShotsAndKeepsUnknownKeys()
    {
        Load("scEspresso", menu: 2, mode: 1);
        GameObject manager = GameObject.Find("PlayManager");

        // SHOT1 and SHOT2 produce the same guide body, and MUG in between shows that the body
        // really is rewritten. An unknown key leaves both title and body as they were.
        manager.SendMessage("OnTextChange", "SHOT1");
        string body = Text("GuideBody");
        manager.SendMessage("OnTextChange", "MUG");
        manager.SendMessage("OnTextChange", "SHOT2");
        Assert.Equal(body, Text("GuideBody"));

        manager.SendMessage("OnTextChange", "NO_SUCH_KEY");
        Assert.Equal("Shot glass", Text("GuideTitle"));
        Assert.Equal(body, Text("GuideBody"));
    }

    [Fact]
    public void WrongMovesResetInLearningAndCountInTesting()
    {
        // In learning, milk dropped on the cup keeps level 1, sends the milk back to its start
        // point and plays the NO sound once. Americano does the same for the mug dropped on the
        // filter.
        Load("scLatteTest", menu: 1, mode: 1);
        Do("click play", "wait 7", "down MILK", "look CUP", "up", "wait 2");
        Assert.Equal(1, Get<PlayManager>("PlayManager").gameLevel);
        Assert.Equal(new Vector3(-3f, 3f, 0f).ToString(), GameObject.Find("Milk").transform.position.ToString());
        Assert.Equal(1, Count("sound: NO"));

        Load("scEspresso", menu: 2, mode: 1);
        Do("click play", "wait 7", "down MUG", "look FILTER", "up", "wait 2");
        Assert.Equal(1, Get<PlayManager2>("PlayManager").gameLevel);
        Assert.Equal(new Vector3(0.5f, 3f, 0f).ToString(), GameObject.Find("Mug").transform.position.ToString());

        // In testing, beans dropped on the grinder before play is clicked return without pouring.
        // After play is clicked, a wrong drop adds one to falseCount.
        Load("scLatteTest", menu: 1, mode: 2);
        Do("down BEANS", "look GRINDER", "up", "wait 2");
        Assert.Equal(new Vector3(1f, 3f, 0f).ToString(), GameObject.Find("Beans").transform.position.ToString());
        Assert.Equal(0, Count("Beans plays pourinto"));
        Do("wait 1", "click play", "down MILK", "look CUP", "up");
        Assert.Equal(1, Get<PlayManager>("PlayManager").falseCount);

        Load("scEspresso", menu: 2, mode: 2);
        Do("wait 3", "click play", "down MUG", "look FILTER", "up");
        Assert.Equal(1, Get<PlayManager2>("PlayManager").falseCount);
    }

    [Fact]
    public void MachineButtonWaitsForEverythingOnTheMachine()
    {
        // The replay stops before the cup step, so the machine has the filter but no cup. A typed
        // click plus a direct call leave exactly one "nothing there: machine" line, and the level
        // stays at 4.
        Load("scLatteTest", menu: 1, mode: 1);
        Do(JobTests.LatteLearning.Take(Array.IndexOf(JobTests.LatteLearning, "down CUP")).ToArray());
        PlayManager latte = Get<PlayManager>("PlayManager");
        Do("click machine");
        latte.OnMachineButtonClick();
        Do("wait 10");
        Assert.Equal(1, Count("nothing there: machine"));
        Assert.Equal(4, latte.gameLevel);

        Load("scEspresso", menu: 2, mode: 1);
        // Here the replay stops before the second shot glass.
        Do(JobTests.AmericanoLearning.Take(Array.IndexOf(JobTests.AmericanoLearning, "down SHOT2")).ToArray());
        PlayManager2 americano = Get<PlayManager2>("PlayManager");
        Do("click machine");
        americano.OnMachineButtonClick();
        Do("wait 16");
        Assert.Equal(1, Count("nothing there: machine"));
        Assert.Equal(4, americano.gameLevel);
    }

    [Fact]
    public void SceneLoaderFadesBeforeLoading()
    {
        Load("scMenu");
        SceneLoader loader = GameObject.FindGameObjectWithTag("SCENELOADER").GetComponent<SceneLoader>();
        float alphaAtLoad = -1f;

        // The callback records the fade alpha at the moment of loading. The scene is still scMenu
        // after 0.4 seconds and scLatteTest by 0.7 seconds. Alpha is 1 at load and back to 0
        // afterwards.
        loader.LoadScene("scLatteTest", () => alphaAtLoad = loader.fadeImage.color.a);
        Do("wait 0.4");
        Assert.Equal("scMenu", Engine.Scene);

        Do("wait 0.3");
        Assert.Equal("scLatteTest", Engine.Scene);
        Assert.Equal(1f, alphaAtLoad);
        Assert.Equal(0f, loader.fadeImage.color.a);
    }
}
