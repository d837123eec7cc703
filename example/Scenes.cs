// The start's scenes: each scene's objects, tags, parts and inspector values, built in code and
// registered with the stand-in's SceneManager under the scene's name. Art, sounds, clips, materials
// and sprites are blank placeholders that carry only a name; effect prefabs are hidden objects.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Each builder registered here runs when SceneManager.LoadScene is asked for its name, so Register
/// has to run before the first load. Program calls it before loading the scene named on the command
/// line, or "scEntitlement" when none is given.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The entitlement and init scenes build no rig and call no Pointer.Clear, so whatever
        // buttons Pointer already holds are left as they were.
        SceneManager.Builders["scEntitlement"] = () => Obj("EntitlementCheck").AddComponent<AppEntitlementCheck>();
        SceneManager.Builders["scInit"] = () => Obj("Init").AddComponent<Init>();
        SceneManager.Builders["scMenu"] = BuildMenu;
        SceneManager.Builders["scLatteTest"] = BuildLatte;
        SceneManager.Builders["scEspresso"] = BuildEspresso;
    }

    /// <summary>
    /// The parent is attached before SetActive, so a child made with shown true still follows its
    /// parent's state. A Label under the hidden ModeGroup counts as inactive for Find and
    /// FindGameObjectWithTag until the group is shown.
    /// </summary>
    static GameObject Obj(string name, string tag = "Untagged", GameObject parent = null, bool shown = true, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.position = new Vector3(x, y, z);
        go.SetActive(shown);
        return go;
    }

    static Text Label(string name, GameObject parent) => Obj(name, parent: parent).AddComponent<Text>();

    /// <summary>A pointer target: shown, with a collider that is on unless said otherwise.</summary>
    static GameObject Target(string name, string tag = "Untagged", GameObject parent = null, bool colliderOn = true, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject go = Obj(name, tag, parent, true, x, y, z);
        // Pointer.Reachable passes an object that has a collider only while that collider is
        // enabled. A target built with colliderOn false therefore answers "click" or "look" with
        // "nothing there" until other code turns the collider on.
        go.AddComponent<Collider>().enabled = colliderOn;
        go.AddComponent<Animation>();
        return go;
    }

    /// <summary>
    /// Only the name is set, and the where clause needs each placeholder type to offer a public
    /// parameterless constructor.
    /// </summary>
    static T Blank<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    /// <summary>The player rig, the world-space canvas and the scene loader that every played scene has.</summary>
    static void Rig()
    {
        // Pointer.Clear comes first so that button names and the looked-at object from the scene
        // before don't carry over. Every played scene's builder starts with Rig.
        Pointer.Clear();
        Obj("Player", "Player", x: 0f, y: 4f, z: 6f);
        // Pointer.Look moves the object tagged RETICLE onto each looked item and reads its
        // transform with no null check, so any scene where "look" finds an item needs this object.
        Obj("Reticle", "RETICLE", x: 0f, y: 3f, z: 3f);
        Obj("ControllerPointer", "CTLPOINTER", x: 0.2f, y: 3.6f, z: 5.8f);
        Obj("TrackingSpace", "TRACKINGSPACE", x: 0f, y: 4f, z: 6f);
        Obj("Main Camera", "MainCamera", x: 0f, y: 4.5f, z: 6f).AddComponent<Camera>();
        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasSetting>();

        GameObject loader = Obj("SceneLoader", "SCENELOADER");
        // SceneLoader.FadeAndLoad writes fadeImage.color on every step of a fade, so the image is
        // wired in the same statement that adds the loader.
        loader.AddComponent<SceneLoader>().fadeImage = Obj("Fade", parent: loader).AddComponent<Image>();
        loader.AddComponent<DontDestroyOnNewScene>();
    }

    static void BuildMenu()
    {
        Rig();
        GameObject menuGroup = Obj("MenuGroup");
        Text menuText = Label("MenuText", menuGroup);
        GameObject latte = Target("LatteButton", parent: menuGroup);
        GameObject americano = Target("AmericanoButton", parent: menuGroup);
        // ModeGroup starts hidden, so its buttons are inactive in the hierarchy. "click learning"
        // prints "nothing there: learning" until the menu shows the group, while "click latte"
        // calls OnClickMenuBtn(1) at once.
        GameObject modeGroup = Obj("ModeGroup", shown: false);
        Text modeText = Label("ModeText", modeGroup);
        GameObject learning = Target("LearningButton", parent: modeGroup);
        GameObject testing = Target("TestingButton", parent: modeGroup);

        GameObject controller = Obj("Controller");
        controller.AddComponent<Animation>();
        Obj("GearVRModel", "GEARVR_CONTROLLER", controller);
        Obj("OculusGoModel", "OCULUS_GO_CONTROLLER", controller);

        GameObject go = Obj("LocalSceneManager");
        LocalSceneManager menu = go.AddComponent<LocalSceneManager>();
        menu.menuGroup = menuGroup;
        menu.modeGroup = modeGroup;
        menu.menuTextBody = menuText;
        menu.modeTextBody = modeText;
        menu.selectClip = Blank<AudioClip>("select");
        menu.aSource = go.AddComponent<AudioSource>();
        menu.debug_language = 0;
        menu.controller_text = Label("ControllerText", controller);
        menu.controller = controller;

        // The number passed to each handler tells a group's two buttons apart: 1 for the first
        // button made, 2 for the second.
        Pointer.Button("latte", latte, () => menu.OnClickMenuBtn(1));
        Pointer.Button("americano", americano, () => menu.OnClickMenuBtn(2));
        Pointer.Button("learning", learning, () => menu.OnClickModeBtn(1));
        Pointer.Button("testing", testing, () => menu.OnClickModeBtn(2));
    }

    /// <summary>What both drink scenes share: the object named PlayManager with its guide panel, and
    /// the buttons, effects, panels and sounds that both managers take under the same field names.</summary>
    static T BuildBar<T>() where T : MonoBehaviour, new()
    {
        Rig();
        GameObject guidePanel = Obj("GuidePanel", "GUIDE_PANEL", x: 0f, y: 5f, z: 0f);
        GameObject resultsPanel = Obj("ResultsPanel", shown: false);
        GameObject returnTag = Obj("ReturnTag", shown: false);
        // Pointer.Command finds this object by the name PlayManager for "down" and "up", so the
        // name has to stay the same whichever manager type T is.
        GameObject go = Obj("PlayManager");
        go.AddComponent<AudioSource>();
        // GuidePanelMgr sits on the same object as the manager, so a SendMessage to that object,
        // such as Pointer's OnPointDown, reaches both behaviours. The stub invokes the method on
        // each behaviour that has it.
        GuidePanelMgr guide = go.AddComponent<GuidePanelMgr>();
        guide.titleText = Label("GuideTitle", guidePanel).gameObject;
        guide.bodyText = Label("GuideBody", guidePanel).gameObject;
        guide.resultsBody = Label("ResultsBody", resultsPanel);
        guide.star_full = Blank<Sprite>("star_full");
        guide.star_empty = Blank<Sprite>("star_empty");
        // The loop writes indexes 0 through 4, so guide.star has to come with at least five slots.
        // The foreach after it then adds an Image to every entry.
        for (int i = 0; i < 5; i++) guide.star[i] = Obj("Star" + (i + 1), parent: resultsPanel);
        foreach (GameObject star in guide.star) star.AddComponent<Image>();
        guide.particles = Obj("Particles", shown: false);
        guide.return_tag = returnTag;
        guide.return_tag_text = Label("ReturnTagText", returnTag);

        T manager = go.AddComponent<T>();
        // Fields and handlers are bound through dynamic at run time, so PlayManager and
        // PlayManager2 need members with exactly these names. A missing field throws while the
        // scene is built. A missing handler throws only on click, where Engine.Run logs it.
        dynamic play = manager;
        play.resultsPanel = resultsPanel;
        // Each chained assignment also keeps the new object in a typed local for the
        // Pointer.Button calls below. The grinder, machine and steam targets start with their
        // collider off, so they can't be clicked until something enables it.
        GameObject playButton = play.playButton = Target("PlayButton", y: 2f, z: 1f);
        GameObject mainButton = play.mainButton = Target("MainButton", y: 2f, z: 1.5f);
        GameObject grinderButton = play.grinderButton = Target("GrinderButton", "GRINDER_BUTTON", colliderOn: false, x: 2f, y: 3.5f);
        // MachineButton and SteamButton go into no manager field; they are only tagged and
        // registered with Pointer.
        GameObject machineButton = Target("MachineButton", "MACHINE_BUTTON", colliderOn: false, x: -1f, y: 4f);
        GameObject steamButton = Target("SteamButton", "MACHINE_STEAM_BUTTON", colliderOn: false, x: -1.5f, y: 4f);
        play.burstEffect = Obj("BurstEffect", shown: false);
        play.steamEffect = Obj("SteamEffect", shown: false);
        play.flareEffect = Obj("FlareEffect", shown: false);
        play.coffeeFowder = Obj("CoffeePowder", shown: false);
        play.moviePanel = Obj("MoviePanel", shown: false);
        play.moviePanel.AddComponent<Animation>();
        play.moviePanel.AddComponent<VideoPlayer>();
        play.timerPanel = Obj("TimerPanel", shown: false);
        play.timerText = Label("TimerText", play.timerPanel);
        play.timerBarGrinder = Obj("TimerBarGrinder", shown: false);
        play.timerBarSteam = Obj("TimerBarSteam", shown: false);
        play.timerBarCoffee = Obj("TimerBarCoffee", shown: false);
        play.OKSfx = Blank<AudioClip>("OK");
        play.NOSfx = Blank<AudioClip>("NO");
        play.pageSfx = Blank<AudioClip>("page");
        play.grinderSfx = Blank<AudioClip>("grinder");
        play.vClip = Blank<VideoClip>("movie");

        Pointer.Button("play", playButton, () => play.OnclickToPlay());
        Pointer.Button("main", mainButton, () => play.OnclickToMain());
        Pointer.Button("grinder", grinderButton, () => play.OnGrinderButtonClick());
        Pointer.Button("machine", machineButton, () => play.OnMachineButtonClick());
        Pointer.Button("steam", steamButton, () => play.OnMachineSteamButtonClick());
        return manager;
    }

    /// <summary>
    /// "look MILK" finds the item by its tag and moves the reticle onto it. It then sends
    /// OnLookItem false to the item looked at before and true to this one.
    /// </summary>
    static void Item<T>(string name, string tag, float x) where T : MonoBehaviour, new() =>
        Target(name, tag, x: x, y: 3f).AddComponent<T>();

    static void BuildLatte()
    {
        PlayManager play = BuildBar<PlayManager>();
        // The drink-specific fields are set after BuildBar returns. The stub runs Start only from
        // Engine.Frame, so these fields are in place before the manager's Start.
        play.beansBasket = Blank<Material>("BeansFull");
        play.latteArt = Obj("LatteArt", shown: false);

        Item<LookItem>("Milk", "MILK", -3f);
        Item<LookItem>("Pitcher", "PITCHER", -2.5f);
        Item<LookItem>("Cup", "CUP", -2f);
        Item<LookItem>("Machine", "MACHINE", -1f);
        Item<LookItem>("Tamper", "TAMPER", 0f);
        Item<LookItem>("Filter", "FILTER", 0.5f);
        Item<LookItem>("Beans", "BEANS", 1f);
        Item<LookItem>("Grinder", "GRINDER", 2f);
        // BeansBasket and MilkFull get no collider, and Pointer.Reachable treats an object with no
        // collider as reachable whenever it is shown.
        Obj("BeansBasket", "BEANS_BASKET", x: 2f, y: 4f).AddComponent<MeshRenderer>();
        Obj("MilkFull", "MILK_FULL", x: -3f, y: 3f);
    }

    static void BuildEspresso()
    {
        PlayManager2 play = BuildBar<PlayManager2>();
        play.hotWater = Obj("HotWater", shown: false);
        play.grinder_powder = Obj("GrinderPowder", shown: false);
        // Six espresso objects fill indexes 0 through 5 of play.espresso, which needs six slots.
        for (int i = 0; i < 6; i++) play.espresso[i] = Obj("Espresso" + (i + 1), shown: false);
        play.crema = Obj("Crema", shown: false);

        Item<LookItem2>("Dishcloth", "DISHCLOTH", -3f);
        Item<LookItem2>("Shot1", "SHOT1", -2.5f);
        Item<LookItem2>("Shot2", "SHOT2", -2f);
        Item<LookItem2>("Machine", "MACHINE", -1f);
        Item<LookItem2>("Tamper", "TAMPER", 0f);
        Item<LookItem2>("Mug", "MUG", 0.5f);
        Item<LookItem2>("Filter", "FILTER", 1f);
        Item<LookItem2>("Grinder", "GRINDER", 2f);
    }
}
