using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>One test a job, through the scenes as the start builds them.</summary>
public class JobTests
{
    /// <summary>
    /// Runs the whole latte lesson in order: beans and filter to the grinder, then tamping, then
    /// filter and cup onto the machine, then milk into the pitcher, steaming, and pouring into the
    /// cup. The array is internal because RuleTests cuts it at "down CUP" and replays the steps
    /// before that point.
    /// </summary>
    internal static readonly string[] LatteLearning =
    {
        "click play", "wait 7",
        "down BEANS", "look GRINDER", "up", "wait 1.5",
        "down FILTER", "look GRINDER", "up", "wait 1.5", "click grinder", "wait 2",
        "down TAMPER", "look FILTER", "up", "wait 9.5",
        "down FILTER", "look MACHINE", "up", "wait 1.5",
        "down CUP", "look MACHINE", "up", "wait 1.5", "click machine", "wait 8.5",
        "down MILK", "look PITCHER", "up", "wait 2",
        "down PITCHER", "look MACHINE", "up", "wait 2", "click steam", "wait 8.5",
        "down PITCHER", "look CUP", "up", "wait 11.5",
    };

    /// <summary>
    /// In the americano lesson the dishcloth wipes the filter first. Two shot glasses go on the
    /// machine, the mug is steamed, and a shot is poured into the mug. RuleTests replays this up to
    /// "down SHOT2".
    /// </summary>
    internal static readonly string[] AmericanoLearning =
    {
        "click play", "wait 7",
        "down DISHCLOTH", "look FILTER", "up", "wait 2",
        "down FILTER", "look GRINDER", "up", "wait 1.5", "click grinder", "wait 2",
        "down TAMPER", "look FILTER", "up", "wait 9.5",
        "down FILTER", "look MACHINE", "up", "wait 1.5",
        "down SHOT1", "look MACHINE", "up", "wait 1.5",
        "down SHOT2", "look MACHINE", "up", "wait 1.5", "click machine", "wait 15.5",
        "down MUG", "look MACHINE", "up", "wait 1.5", "click steam", "wait 8.5",
        "down SHOT1", "look MUG", "up", "wait 7.5",
    };

    /// <summary>
    /// Both latte testing runs open with these steps, from beans to a tamped filter. The grinder
    /// wait is 10 seconds here, against 2 in the learning script.
    /// </summary>
    static readonly string[] LatteTestingTamped =
    {
        "down BEANS", "look GRINDER", "up", "wait 1.5",
        "down FILTER", "look GRINDER", "up", "wait 1.5", "click grinder", "wait 10",
        "down TAMPER", "look FILTER", "up", "wait 2",
    };

    [Fact]
    public void LicenceStartRefusesAndQuits()
    {
        // The scEntitlement scene is expected to log the refusal and quit, and to load nothing
        // after itself, so exactly one "scene loaded" line appears.
        Load("scEntitlement");

        Assert.Contains("Error: You are NOT entitled to use this app.", Engine.Log);
        Assert.True(Engine.HasQuit);
        Assert.Equal(1, Engine.Log.Count(l => l.StartsWith("scene loaded")));
    }

    [Fact]
    public void PlainBootLoadsTheMenu()
    {
        // Within the single frame that Load runs, the boot scene has already handed over to
        // scMenu.
        Load("scInit");

        Assert.Equal("scMenu", Engine.Scene);
    }

    [Fact]
    public void StartMenuFixesLanguageAndController()
    {
        // A ko-KR culture makes Application.systemLanguage Korean, so the menu stores language 1
        // and shows Korean text.
        Load("scMenu", culture: "ko-KR");
        Assert.Equal(1, PlayerPrefs.GetInt("language", -1));
        Assert.StartsWith("커피를", Text("MenuText"));

        // With start: false, Load skips its first frame, so debug_language can be set before the
        // menu's first update. The value 2 is expected to force English, stored as 0, even though
        // the culture is Korean.
        Load("scMenu", culture: "ko-KR", start: false);
        Get<LocalSceneManager>("LocalSceneManager").debug_language = 2;
        Engine.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("language", -1));
        Assert.StartsWith("Let's make", Text("MenuText"));

        // The controller name goes to Pointer.Connect. With "go", the Oculus Go clip plays once
        // and only the Go model is still found.
        Load("scMenu", controller: "go");
        Assert.Equal(1, Count("Controller plays oculusgo_controller"));
        Assert.False(Shown("GearVRModel"));
        Assert.True(Shown("OculusGoModel"));

        Load("scMenu", controller: "gearvr");
        Assert.Equal(1, Count("Controller plays gearvr_controller"));
        Assert.Equal(0, Count("Controller plays oculusgo_controller"));

        // The default "none" controller plays no controller clip at all.
        Load("scMenu");
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Controller plays"));
    }

    [Fact]
    public void DrinkChoiceStoresMenuThenShowsModes()
    {
        // Choosing latte stores 1 in gamemenu at once. The menu group is only replaced by the mode
        // prompt after a short wait.
        Load("scMenu");
        Do("click latte");
        Assert.Equal(1, PlayerPrefs.GetInt("gamemenu", 0));
        Assert.True(Shown("MenuGroup"));
        Assert.False(Shown("ModeGroup"));

        Do("wait 0.1");
        Assert.False(Shown("MenuGroup"));
        Assert.StartsWith("Please select a mode.", Text("ModeText"));
    }

    [Fact]
    public void ModeChoiceLoadsTheDrinkScene()
    {
        // Learning is stored as mode 1. Latte loads scLatteTest and americano loads scEspresso,
        // once the waits cover the loader's fade.
        Load("scMenu");
        Do("click latte", "wait 0.2", "click learning", "wait 0.6");
        Assert.Equal(1, PlayerPrefs.GetInt("gamemode", 0));
        Assert.Equal("scLatteTest", Engine.Scene);

        Load("scMenu");
        Do("click americano", "wait 0.2", "click testing", "wait 0.6");
        Assert.Equal("scEspresso", Engine.Scene);
    }

    [Fact]
    public void SceneLoaderLivesOnAndLaterCopiesGo()
    {
        // A direct SceneManager.LoadScene destroys every object that isn't kept. The loader found
        // by tag must still be the same object afterwards, and it must be the only object with
        // that tag, so the new scene's copy is gone.
        Load("scMenu");
        GameObject loader = GameObject.FindGameObjectWithTag("SCENELOADER");

        UnityEngine.SceneManagement.SceneManager.LoadScene("scLatteTest");

        Assert.Same(loader, GameObject.FindGameObjectWithTag("SCENELOADER"));
        Assert.Single(Engine.objects, o => o.tag == "SCENELOADER");
    }

    [Fact]
    public void CanvasGetsTheMainCamera()
    {
        // Camera.main looks up the MainCamera tag, and the canvas must have been handed that same
        // component.
        Load("scMenu");

        Assert.NotNull(Camera.main);
        Assert.Same(Camera.main, Get<Canvas>("Canvas").worldCamera);
    }

    [Fact]
    public void EquipmentIntroductionScalesAndDescribesItems()
    {
        // Menu 1 with mode 1 is latte learning. Looking at, gripping, releasing and looking away
        // from the beans plays scaleup and scaledown once each. The guide names the beans, and its
        // panel moves to x 1 and is turned 195 degrees about y.
        Load("scLatteTest", menu: 1, mode: 1);
        Do("look BEANS", "down BEANS", "up", "look GRINDER");
        Assert.Equal(1, Count("Beans plays scaleup"));
        Assert.Equal(1, Count("Beans plays scaledown"));
        Assert.Equal("Coffee beans", Text("GuideTitle"));
        Transform panel = GameObject.FindGameObjectWithTag("GUIDE_PANEL").transform;
        Assert.Equal(1f, panel.position.x);
        Assert.Equal(Quaternion.Euler(new Vector3(0, 195, 0)), panel.localRotation);

        // Menu 2 runs the same check on the second shot glass.
        Load("scEspresso", menu: 2, mode: 1);
        Do("look SHOT2", "down SHOT2", "up", "look MUG");
        Assert.Equal(1, Count("Shot2 plays scaledown"));
        Assert.Equal("Shot glass", Text("GuideTitle"));
    }

    [Fact]
    public void GrippedItemFollowsReticleOrRemote()
    {
        // With no controller, the gripped beans sit half a unit from the reticle along the line
        // toward the pointer. Vectors are compared by their printed form.
        Load("scLatteTest", menu: 1, mode: 1);
        Do("click play", "wait 7", "down BEANS", "look GRINDER");
        Vector3 reticle = GameObject.FindGameObjectWithTag("RETICLE").transform.position;
        Vector3 pointer = GameObject.FindGameObjectWithTag("CTLPOINTER").transform.position;
        Vector3 toPointer = pointer - reticle;
        Vector3 expected = reticle + toPointer / toPointer.magnitude * 0.5f;
        Assert.Equal(expected.ToString(), GameObject.Find("Beans").transform.position.ToString());

        // A tracked remote turned 90 degrees about y puts the beans 4.5 units along x from the
        // tracking space. The rotation is put back afterwards because OVRInput's fields are
        // static.
        OVRInput.connected = OVRInput.Controller.RTrackedRemote;
        OVRInput.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
        Do("wait 0.1");
        Vector3 space = GameObject.FindGameObjectWithTag("TRACKINGSPACE").transform.position;
        Assert.Equal((space + new Vector3(4.5f, 0, 0)).ToString(), GameObject.Find("Beans").transform.position.ToString());
        OVRInput.localRotation = Quaternion.identity;
    }

    [Fact]
    public void LatteLearningReachesCompletion()
    {
        // The full lesson reaches LEARNING_LEVEL_8 exactly once and then offers the return to the
        // start menu.
        Load("scLatteTest", menu: 1, mode: 1);
        Do(LatteLearning);

        Assert.Equal(1, Count("OnTextChange : LEARNING_LEVEL_8"));
        Assert.Equal("Go to start menu", Text("ReturnTagText"));
    }

    [Fact]
    public void AmericanoLearningReachesCompletion()
    {
        Load("scEspresso", menu: 2, mode: 1);
        Do(AmericanoLearning);

        Assert.Equal(1, Count("OnTextChange : AMERICANO_LEARNING_LEVEL_7"));
        Assert.Equal("Go to start menu", Text("ReturnTagText"));
    }

    [Fact]
    public void LatteTestingEndsInResults()
    {
        // Mode 2 is testing. The milk dropped on the cup at the start is the single malfunction
        // that the results report. Steaming waits 20.5 seconds here, against 8.5 in learning.
        Load("scLatteTest", menu: 1, mode: 2);
        Do("wait 3", "click play", "down MILK", "look CUP", "up");
        Do(LatteTestingTamped);
        Do("down FILTER", "look MACHINE", "up", "wait 1.5",
            "down CUP", "look MACHINE", "up", "wait 1.5", "click machine", "wait 8.5",
            "down MILK", "look PITCHER", "up", "wait 2",
            "down PITCHER", "look MACHINE", "up", "wait 2", "click steam", "wait 20.5",
            "down PITCHER", "look CUP", "up", "wait 11.5");

        Assert.Contains("The number of malfunctions is 1", Text("ResultsBody"));
        Assert.True(Shown("ResultsPanel"));
        Assert.Equal("Go to start menu", Text("ReturnTagText"));

        // Cup first: the machine button waits for the filter; a wrong drop then still leaves it brewing.
        Load("scLatteTest", menu: 1, mode: 2);
        Do("wait 3", "click play");
        Do(LatteTestingTamped);
        // The click logs no button press while only the cup is on the machine.
        Do("down CUP", "look MACHINE", "up", "wait 1.5", "click machine");
        Assert.Equal(0, Count("Machine button clicked"));
        Do("down FILTER", "look MACHINE", "up", "wait 1.5",
            "down MILK", "look TAMPER", "up", "click machine", "wait 8.5");
        // One "hidden: TimerBarCoffee" line shows that brewing ran to its end.
        Assert.Equal(1, Count("hidden: TimerBarCoffee"));
    }

    [Fact]
    public void AmericanoTestingEndsInResults()
    {
        // The mug dropped on the tamper partway through setup is the one malfunction here. The
        // machine and steam waits are longer than in learning.
        Load("scEspresso", menu: 2, mode: 2);
        Do("wait 3", "click play",
            "down DISHCLOTH", "look FILTER", "up", "wait 2",
            "down FILTER", "look GRINDER", "up", "wait 1.5", "click grinder", "wait 10.5",
            "down TAMPER", "look FILTER", "up", "wait 2",
            "down FILTER", "look MACHINE", "up", "wait 1.5",
            "down SHOT1", "look MACHINE", "up", "wait 1.5",
            "down MUG", "look TAMPER", "up",
            "down SHOT2", "look MACHINE", "up", "wait 1.5", "click machine", "wait 27.5",
            "down MUG", "look MACHINE", "up", "wait 1.5", "click steam", "wait 15.5",
            "down SHOT1", "look MUG", "up", "wait 7.5");

        Assert.Contains("The number of malfunctions is 1", Text("ResultsBody"));
        Assert.True(Shown("ResultsPanel"));
        Assert.Equal("Go to start menu", Text("ReturnTagText"));
    }

    [Fact]
    public void MainReturnsToMenuAtOnce()
    {
        // "click main" clears gamemenu to 0 and brings back scMenu with no wait.
        Load("scEspresso", menu: 2, mode: 1);
        Do("click main");

        Assert.Equal(0, PlayerPrefs.GetInt("gamemenu", 0));
        Assert.Equal("scMenu", Engine.Scene);
    }
}
