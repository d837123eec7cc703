/*
 * Runs a coffee-making scene in which the player makes an americano by pressing on tagged items,
 * carrying them along the controller ray and releasing them over a target item. Start reads the
 * menu and mode from PlayerPrefs, with devMode able to override the mode, then caches every item
 * by tag and records the start poses used to put items back. OnPointDown starts a grip that Update
 * keeps moving each frame, and OnPointerUp passes the gripped and pointed tags to a checker for
 * the current mode. CheckLevelToPlay, used in learning mode, accepts only the step for the current
 * gameLevel. CheckConditionToPlay, used in testing mode, accepts any step whose isReady flags
 * allow it and counts wrong drops. Accepted steps start coroutines that animate the work, some in
 * two phases finished by a grinder, machine or steam button click, and then call LevelUpManager,
 * which in learning mode advances gameLevel, sends guide text through SendMessage and moves the
 * item highlight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Expects an AudioSource on the same GameObject, fetched in Start. Also expects a GuidePanelMgr
/// there, read when the testing results are shown.
/// </summary>
public class PlayManager2 : MonoBehaviour
{
    public enum GameMenu { ESPRESSO, LATTE, AMERICANO }
    public enum GameMode { LEARNING, TESTING }
    public enum E_LEARNINGMODE { SHOW_COFFEE_STUFF = 0 }

    /// <summary>
    /// Slot indices into ITEM_OBJ, which has nine entries. Only indices 0 through 6 also get a
    /// stored start pose in itemsPosition and itemsRotation.
    /// </summary>
    private static int ITEM_DISHCLOTH = 0;
    private static int ITEM_SHOT1 = 1;
    private static int ITEM_SHOT2 = 2;
    private static int ITEM_TAMPER = 3;
    private static int ITEM_MUG = 4;
    private static int ITEM_FILTER = 5;
    private static int ITEM_GUIDE_PANEL = 6;
    private static int ITEM_MACHINE = 7;
    private static int ITEM_GRINDER = 8;

    public GameObject playButton;
    public GameObject mainButton;
    public GameObject grinderButton;

    public GameObject burstEffect;
    public GameObject steamEffect;
    public GameObject flareEffect;

    public GameObject coffeeFowder;
    public GameObject moviePanel;
    public GameObject hotWater;
    public GameObject grinder_powder;
    /// <summary>
    /// Liquid objects switched on and off during extraction and mixing. Entries 4 and 5 show only
    /// while extraction runs, and 1 and 3 appear when it ends. In testing mode 0 and 2 are also
    /// shown when extraction starts. MakeAmericano hides 0 and 1 with the first pour and 2 and 3
    /// with the second.
    /// </summary>
    public GameObject[] espresso = new GameObject[6];
    public GameObject crema;

    public AudioClip OKSfx;
    public AudioClip NOSfx;
    public AudioClip pageSfx;
    public AudioClip grinderSfx;

    public VideoClip vClip;

    AudioSource aSource;

    [HideInInspector]
    public GameMenu gameMenu;
    [HideInInspector]
    public GameMode gameMode;
    public int gameLevel;

    /// <summary>
    /// Set by OnPointDown only once a grip really starts. While it is true, Update moves
    /// grippedGameObj every frame.
    /// </summary>
    bool isGripped;

    /// <summary>
    /// Tag of the last item pressed. OnPointDown writes it before any of its guards, so OnPointerUp
    /// can still use it for the level-0 item text even when no grip began.
    /// </summary>
    string grippedItem = string.Empty;
    /// <summary>
    /// Tag of the item under the pointer, compared with grippedItem on release. This class only
    /// reads it, so it must be written from outside before OnPointerUp runs.
    /// </summary>
    [HideInInspector]
    public string pointedItem = string.Empty;

    GameObject grippedGameObj;
    GameObject pointedGameObj;

    public GameObject reticle;
    public GameObject pointController;

    /// <summary>
    /// Pose of the gripped item when its grip began, which ResetPosition() restores after a
    /// rejected drop.
    /// </summary>
    Vector3 originalPosition;
    Quaternion originalRotation;

    /// <summary>
    /// Start poses captured once in Start and used by ResetPosition(int). The seven slots cover
    /// DISHCLOTH through GUIDE_PANEL, so MACHINE and GRINDER have none.
    /// </summary>
    Vector3[] itemsPosition = new Vector3[7];
    Quaternion[] itemsRotation = new Quaternion[7];

    /// <summary>
    /// Switches FilterToGrinder from seating the filter to grinding. It is set once the filter sits
    /// in the grinder, and nothing here clears it.
    /// </summary>
    bool isGrinderReady;
    /// <summary>
    /// Switches FillUpWater from placing the mug to dispensing water. The steam button click sets
    /// it.
    /// </summary>
    bool isHotWaterReady;
    /// <summary>
    /// Counts items placed on the machine. SetUpMachine bumps it from 3 to 4 after the third
    /// placement, and 4 is what unlocks extraction through the machine button.
    /// </summary>
    int level4ReadyCount;

    public float StartDelaySecond = 5.0f;

    /// <summary>
    /// True only in testing mode, from OnclickToPlay until MakeAmericano finishes. Pointer input in
    /// testing mode is ignored while it is false.
    /// </summary>
    bool isTimerOn;
    float startTime;
    public Text timerText;
    public GameObject timerPanel;
    public GameObject resultsPanel;
    GameObject[] ITEM_OBJ = new GameObject[9];

    /// <summary>
    /// Progress flags that gate which drops CheckConditionToPlay accepts. Learning mode checks
    /// gameLevel instead, though the step coroutines set these flags in both modes.
    /// </summary>
    bool isReadyShot1;
    bool isReadyShot2;
    bool isReadyTamping;
    bool isReadyMixing;
    bool isReadyEspresso;
    bool isReadyHotWater;
    bool isReadyGrinder;
    bool isReadyFilter;

    public GameObject timerBarGrinder;
    public GameObject timerBarSteam;
    public GameObject timerBarCoffee;

    public Image fade_image;

    /// <summary>
    /// Number of rejected drops in testing mode, reported together with the time on the results
    /// panel.
    /// </summary>
    [HideInInspector]
    public int falseCount;
    /// <summary>
    /// Seconds since the testing timer started. It keeps its last value once MakeAmericano turns
    /// the timer off.
    /// </summary>
    [HideInInspector]
    public float currentTime;

    public Text return_tag;

    /// <summary>
    /// When not 0, it replaces the mode read from PlayerPrefs in Start: 1 gives learning and 2
    /// gives testing.
    /// </summary>
    public int devMode;

    Vector3 dishcloth_scale;

    private Transform trackingSpace;

    /// <summary>
    /// The item whose highlight clip is playing and that clip's name. resetItemHighlight needs both
    /// to rewind it. In testing mode they are never set, so the highlight calls made there do
    /// nothing.
    /// </summary>
    GameObject curHighlightObj;
    string highlightedTag;

    /// <summary>
    /// Number of machine placements done in learning level 4, used to pick the next item to
    /// highlight: 0 means the filter, 1 the first shot, 2 the second shot and 3 none.
    /// </summary>
    int doneHighlightMachine = 0;

    /// <summary>
    /// Places the player at a fixed spawn point turned half a turn about Y, reads the saved choices
    /// and caches the items by tag. Every tag looked up here must exist in the scene, because the
    /// pose capture below uses each result straight away.
    /// </summary>
    void Start()
    {
        Vector3 pos = new Vector3(-0.04f, 4f, 4.9f);
        GameObject.FindGameObjectWithTag("Player").transform.position = pos;
        Quaternion rot = GameObject.FindGameObjectWithTag("Player").transform.rotation;
        // Multiplying on the right turns the player 180 degrees about its own Y axis, on top of
        // its current rotation.
        rot *= Quaternion.Euler(new Vector3(0, 180, 0));
        GameObject.FindGameObjectWithTag("Player").transform.rotation = rot;
        reticle = GameObject.FindGameObjectWithTag("RETICLE");
        pointController = GameObject.FindGameObjectWithTag("CTLPOINTER");
        trackingSpace = GameObject.FindGameObjectWithTag("TRACKINGSPACE").transform;
        aSource = GetComponent<AudioSource>();
        // Both keys default to 0 when missing. A gamemenu of 0 or above 3 keeps the enum's first
        // value, ESPRESSO. A gamemode other than 1 or 2 keeps LEARNING but sends no start text.
        int gamemenu = PlayerPrefs.GetInt("gamemenu", 0);
        int gamemode = PlayerPrefs.GetInt("gamemode", 0);
        Debug.Log("mode : " + gamemode);
        if (devMode != 0)
        {
            gamemode = devMode;
        }
        switch (gamemenu)
        {
            case 1:
                gameMenu = GameMenu.ESPRESSO;
                break;
            case 2:
                gameMenu = GameMenu.LATTE;
                break;
            case 3:
                gameMenu = GameMenu.AMERICANO;
                break;
        }
        if (gamemode == 1)
        {
            gameMode = GameMode.LEARNING;
            SendTextMessage("LEARNING");
        }
        else if (gamemode == 2)
        {
            // Testing mode hides the play button until readyForPlay shows it again three seconds
            // later.
            playButton.SetActive(false);
            gameMode = GameMode.TESTING;
            SendTextMessage("TESTING");
            StartCoroutine(readyForPlay());
        }
        Debug.Log("GameMenu : " + gameMenu.ToString() + " GameMode : " + gameMode.ToString());

        ITEM_OBJ[ITEM_DISHCLOTH] = GameObject.FindGameObjectWithTag("DISHCLOTH");
        ITEM_OBJ[ITEM_SHOT1] = GameObject.FindGameObjectWithTag("SHOT1");
        ITEM_OBJ[ITEM_SHOT2] = GameObject.FindGameObjectWithTag("SHOT2");
        ITEM_OBJ[ITEM_TAMPER] = GameObject.FindGameObjectWithTag("TAMPER");
        ITEM_OBJ[ITEM_MUG] = GameObject.FindGameObjectWithTag("MUG");
        ITEM_OBJ[ITEM_FILTER] = GameObject.FindGameObjectWithTag("FILTER");
        ITEM_OBJ[ITEM_MACHINE] = GameObject.FindGameObjectWithTag("MACHINE");
        ITEM_OBJ[ITEM_GRINDER] = GameObject.FindGameObjectWithTag("GRINDER");
        ITEM_OBJ[ITEM_GUIDE_PANEL] = GameObject.FindGameObjectWithTag("GUIDE_PANEL");

        // Positions are stored in world space and rotations as local rotations, matching how both
        // ResetPosition overloads write them back.
        itemsPosition[ITEM_DISHCLOTH] = ITEM_OBJ[ITEM_DISHCLOTH].GetComponent<Transform>().position;
        itemsPosition[ITEM_SHOT1] = ITEM_OBJ[ITEM_SHOT1].GetComponent<Transform>().position;
        itemsPosition[ITEM_SHOT2] = ITEM_OBJ[ITEM_SHOT2].GetComponent<Transform>().position;
        itemsPosition[ITEM_TAMPER] = ITEM_OBJ[ITEM_TAMPER].GetComponent<Transform>().position;
        itemsPosition[ITEM_MUG] = ITEM_OBJ[ITEM_MUG].GetComponent<Transform>().position;
        itemsPosition[ITEM_FILTER] = ITEM_OBJ[ITEM_FILTER].GetComponent<Transform>().position;
        itemsPosition[ITEM_GUIDE_PANEL] = ITEM_OBJ[ITEM_GUIDE_PANEL].GetComponent<Transform>().position;

        itemsRotation[ITEM_DISHCLOTH] = ITEM_OBJ[ITEM_DISHCLOTH].GetComponent<Transform>().localRotation;
        itemsRotation[ITEM_SHOT1] = ITEM_OBJ[ITEM_SHOT1].GetComponent<Transform>().localRotation;
        itemsRotation[ITEM_SHOT2] = ITEM_OBJ[ITEM_SHOT2].GetComponent<Transform>().localRotation;
        itemsRotation[ITEM_TAMPER] = ITEM_OBJ[ITEM_TAMPER].GetComponent<Transform>().localRotation;
        itemsRotation[ITEM_MUG] = ITEM_OBJ[ITEM_MUG].GetComponent<Transform>().localRotation;
        itemsRotation[ITEM_FILTER] = ITEM_OBJ[ITEM_FILTER].GetComponent<Transform>().localRotation;
        itemsRotation[ITEM_GUIDE_PANEL] = ITEM_OBJ[ITEM_GUIDE_PANEL].GetComponent<Transform>().localRotation;

        dishcloth_scale = ITEM_OBJ[ITEM_DISHCLOTH].GetComponent<Transform>().localScale;
    }

    /// <summary>
    /// Deletes every saved PlayerPrefs key, including the menu and mode read in Start, then loads
    /// the menu scene through the SceneLoader found by tag.
    /// </summary>
    public void OnclickToMain()
    {
        Debug.Log("click main");
        PlayerPrefs.DeleteAll();
        SceneLoader sl = GameObject.FindGameObjectWithTag("SCENELOADER").GetComponent<SceneLoader>();
        sl.LoadScene("scMenu", null, false);
    }

    /// <summary>
    /// In learning mode it puts the guide panel back at its start pose, sets gameLevel to 1, which
    /// ends the level-0 item browsing, and starts the staged intro. In testing mode it hides the
    /// guide panel and starts the clock that Update displays.
    /// </summary>
    public void OnclickToPlay()
    {
        Debug.Log("click play");
        if (gameMode == GameMode.LEARNING)
        {
            ITEM_OBJ[ITEM_GUIDE_PANEL].transform.position = itemsPosition[ITEM_GUIDE_PANEL];
            ITEM_OBJ[ITEM_GUIDE_PANEL].transform.localRotation = itemsRotation[ITEM_GUIDE_PANEL];
            playButton.SetActive(false);
            SendTextMessage("LEARNING_START");
            gameLevel = 1;
            StartCoroutine(readyForPlay());
        }
        else
        {
            ITEM_OBJ[ITEM_GUIDE_PANEL].active = false;
            timerPanel.SetActive(true);
            startTime = Time.time;
            isTimerOn = true;
        }
        aSource.PlayOneShot(OKSfx, 1.0f);
    }

    /// <summary>
    /// Learning mode waits StartDelaySecond plus 2 seconds, so with the default 5 the level-1 text
    /// and highlight come 7 seconds after the press. Testing mode waits 3 seconds and shows the
    /// play button, whose next press starts the timer.
    /// </summary>
    IEnumerator readyForPlay()
    {
        if (gameMode == GameMode.LEARNING)
        {
            yield return new WaitForSeconds(StartDelaySecond);
            SendTextMessage("LEARNING_STARTING");
            yield return new WaitForSeconds(2f);
            SendTextMessage("AMERICANO_LEARNING_LEVEL_" + gameLevel);
            SetItemHighlight(false, gameLevel);
        }
        else
        {
            yield return new WaitForSeconds(3f);
            SendTextMessage("TESTING_START");
            playButton.SetActive(true);
        }
    }

    /// <summary>
    /// Sends the text key to any OnTextChange receiver on this GameObject, with no error if there
    /// is none, and plays the page sound. Keys include mode names, level names and item tags.
    /// </summary>
    void SendTextMessage(string message)
    {
        SendMessage("OnTextChange", message, SendMessageOptions.DontRequireReceiver);
        aSource.PlayOneShot(pageSfx, 0.5f);
    }

    /// <summary>
    /// Starts a grip on the item with the given tag. Input is ignored in testing mode before the
    /// timer runs and in learning level 0. The machine and grinder are never carried.
    /// </summary>
    public void OnPointDown(string item)
    {
        grippedItem = item;
        grippedGameObj = GameObject.FindGameObjectWithTag(item);
        Debug.Log(grippedItem + " PointDown");

        if (gameMode == GameMode.TESTING && !isTimerOn)
        {
            return;
        }

        if (gameMode == GameMode.LEARNING && gameLevel == 0)
        {
            return;
        }

        if (grippedGameObj.tag.Equals("MACHINE") || grippedGameObj.tag.Equals("GRINDER"))
        {
            return;
        }

        originalPosition = grippedGameObj.GetComponent<Transform>().position;
        originalRotation = grippedGameObj.GetComponent<Transform>().localRotation;
        // The carried item's collider stays off until ResetPosition or a step coroutine turns it
        // back on, so raycasts pass through it while it moves.
        grippedGameObj.GetComponent<Collider>().enabled = false;

        isGripped = true;
        Debug.Log("isGripped true");

        // This moves the highlight only when the grabbed item is the one that is currently
        // highlighted.
        SetItemHighlight(true, gameLevel);
    }

    /// <summary>
    /// Ends a press. In learning level 0 it only shows the text for the pressed item's tag.
    /// Otherwise it hands the gripped and pointed tags to the checker for the current mode.
    /// </summary>
    public void OnPointerUp()
    {
        Debug.Log(name + " PointUp");
        if (gameMode == GameMode.LEARNING && gameLevel == 0)
        {
            SendTextMessage(grippedItem);
            return;
        }

        if (grippedGameObj.tag.Equals("MACHINE") || grippedGameObj.tag.Equals("GRINDER"))
        {
            return;
        }

        // Cleared before the checks so that Update stops moving the item. The accepted coroutine
        // or ResetPosition then decides where the item ends up.
        isGripped = false;

        pointedGameObj = GameObject.FindGameObjectWithTag(pointedItem);

        if (gameMode == GameMode.LEARNING)
        {
            CheckLevelToPlay();
        }
        else
        {
            // Matches OnPointDown, which never starts a grip while the timer is off.
            if (!isTimerOn)
            {
                return;
            }
            CheckConditionToPlay();
        }
    }

    /// <summary>
    /// Returns a rejected item to where its grip began, turns its collider back on and ends the
    /// grip. grippedItem and grippedGameObj are cleared, so nothing after this may rely on them.
    /// </summary>
    void ResetPosition()
    {
        Debug.Log("original position : "+grippedGameObj.tag+" "  + originalPosition.ToString() + " " + originalRotation.ToString());
        grippedGameObj.transform.position = originalPosition;
        grippedGameObj.transform.localRotation = originalRotation;
        grippedGameObj.GetComponent<Collider>().enabled = true;
        grippedItem = string.Empty;
        grippedGameObj = null;
    }

    /// <summary>
    /// Returns an item to the pose recorded in Start. The index must be below 7, because only those
    /// slots were captured.
    /// </summary>
    void ResetPosition(int item)
    {
        ITEM_OBJ[item].transform.position = itemsPosition[item];
        ITEM_OBJ[item].transform.localRotation = itemsRotation[item];
        ITEM_OBJ[item].GetComponent<Collider>().enabled = true;
    }

    void PlayBeepSound(int type)
    {
        if (type == 1)
        {
            aSource.PlayOneShot(OKSfx, 1.0f);
        }
        else
        {
            aSource.PlayOneShot(NOSfx, 1.0f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Carries the item along the controller ray. With a tracked remote, the item is held 3.5
        // units along the remote's facing direction, and the left remote wins when both are
        // connected. Without one, the item sits 0.5 units from the reticle toward the pointer: a
        // reticle at (0,0,5) and a pointer at the origin put it at (0,0,4.5).
        if (isGripped)
        {
            Debug.Log("gripped Update");
            OVRInput.Controller activeController = OVRInput.GetConnectedControllers() & (OVRInput.Controller.LTrackedRemote | OVRInput.Controller.RTrackedRemote);

            if (trackingSpace != null && activeController != OVRInput.Controller.None)
            {
                activeController = (activeController & OVRInput.Controller.LTrackedRemote) != 0 ? OVRInput.Controller.LTrackedRemote : OVRInput.Controller.RTrackedRemote;

                Quaternion localRotation = OVRInput.GetLocalControllerRotation(activeController);
                Vector3 localPosition = OVRInput.GetLocalControllerPosition(activeController);

                // The remote's pose is given in tracking space, so it is mapped through that
                // transform's matrix into world space.
                Matrix4x4 trackingSpaceLocalToWorldMatrix = trackingSpace.localToWorldMatrix;
                Vector3 worldSpacePosition = trackingSpaceLocalToWorldMatrix.MultiplyPoint(localPosition);
                Vector3 worldSpaceFacingDirection = trackingSpaceLocalToWorldMatrix.MultiplyVector(localRotation * Vector3.forward);

                grippedGameObj.transform.position = worldSpacePosition + worldSpaceFacingDirection * 3.5f;
            }
            else
            {
                Vector3 vecBetweenPoints = (reticle.transform.position - pointController.transform.position);
                Vector3 vecBetweenPointsNormal = vecBetweenPoints / vecBetweenPoints.magnitude;
                grippedGameObj.transform.position = reticle.transform.position - vecBetweenPointsNormal * 0.5f;
            }
        }

        if(isTimerOn && gameMode == GameMode.TESTING)
        {
            // For example, 75.456 seconds gives minutes 1 and seconds 15.46, shown as 1:15.46.
            // Seconds are not zero-padded, so 65.2 shows as 1:5.20.
            currentTime = Time.time - startTime;
            string minutes = ((int)currentTime / 60).ToString();
            string seconds = (currentTime % 60).ToString("f2");
            timerText.text = minutes + ":" + seconds;
        }
    }

    /// <summary>
    /// Once the filter is seated, a second FilterToGrinder call runs the grind. Before that, the
    /// button only plays the error beep.
    /// </summary>
    public void OnGrinderButtonClick()
    {
        Debug.Log("Grinder button clicked");
        if (isGrinderReady)
        {
            StartCoroutine(FilterToGrinder());
        }
        else
        {
            PlayBeepSound(0);
        }
    }

    /// <summary>
    /// Starts extraction only after all three items are on the machine, which makes the count 4.
    /// Before that the click does nothing.
    /// </summary>
    public void OnMachineButtonClick()
    {
        Debug.Log("Machine button clicked");
        if (level4ReadyCount == 4)
        {
            StartCoroutine(SetUpMachine());
        }
    }

    /// <summary>
    /// Sets the flag first so that FillUpWater takes its dispensing branch. The button's collider
    /// is only turned on after the mug has been placed.
    /// </summary>
    public void OnMachineSteamButtonClick()
    {
        Debug.Log("Machine steam button clicked");
        isHotWaterReady = true;
        StartCoroutine(FillUpWater());
    }

    /// <summary>
    /// Testing mode tries the checks in order, and the first one whose progress flags and
    /// gripped/pointed tags match starts its step. Any other drop adds a mistake, beeps and returns
    /// the item. Accepted drops are not reset here, so each step coroutine takes care of its item.
    /// </summary>
    void CheckConditionToPlay()
    {
        Debug.Log("CheckConditionToPlay : " + grippedItem + " " + pointedItem);


        if (!isReadyFilter && grippedItem.Equals("DISHCLOTH") && pointedItem.Equals("FILTER"))
        {
            StartCoroutine(CleanUpFilter());
        }
        else if (!isReadyGrinder && isReadyFilter && grippedItem.Equals("FILTER") && pointedItem.Equals("GRINDER"))
        {
            StartCoroutine(FilterToGrinder());
        }
        else if (!isReadyTamping && isReadyGrinder && grippedItem.Equals("TAMPER") && pointedItem.Equals("FILTER"))
        {
            StartCoroutine(Tamping());
        }
        else if (!isHotWaterReady && grippedItem.Equals("MUG") && pointedItem.Equals("MACHINE"))
        {
            StartCoroutine(FillUpWater());
        }
        else if (!isReadyShot1 && grippedItem.Equals("SHOT1") && pointedItem.Equals("MACHINE"))
        {
            StartCoroutine(SetUpMachine());
        }
        else if (!isReadyShot2 && grippedItem.Equals("SHOT2") && pointedItem.Equals("MACHINE"))
        {
            StartCoroutine(SetUpMachine());
        }
        else if (isReadyTamping && grippedItem.Equals("FILTER") && pointedItem.Equals("MACHINE"))
        {
            StartCoroutine(SetUpMachine());
        }
        else if (isReadyEspresso && isHotWaterReady && grippedItem.Equals("SHOT1") && pointedItem.Equals("MUG"))
        {
            StartCoroutine(MakeAmericano());
        }
        else if (isReadyEspresso && isHotWaterReady && grippedItem.Equals("SHOT2") && pointedItem.Equals("MUG"))
        {
            StartCoroutine(MakeAmericano());
        }
        else
        {
            falseCount++;
            PlayBeepSound(0);
            ResetPosition();
        }
    }

    /// <summary>
    /// Learning mode accepts each drop only at its own gameLevel: cloth on filter, filter in
    /// grinder, tamper on filter, three items onto the machine, mug onto the machine, then a shot
    /// into the mug. A wrong drop beeps, returns the item and highlights the level's item again,
    /// and no mistake is counted.
    /// </summary>
    void CheckLevelToPlay()
    {
        Debug.Log("CheckLevelToPlay : " + grippedItem + " " + pointedItem);


        if (gameLevel == 1 && grippedItem.Equals("DISHCLOTH") && pointedItem.Equals("FILTER"))
        {
            StartCoroutine(CleanUpFilter());
        }
        else if (gameLevel == 2 && grippedItem.Equals("FILTER") && pointedItem.Equals("GRINDER"))
        {
            // Rewinds the grinder's target highlight, since FilterToGrinder plays its own
            // highlight clip on the grinder.
            resetItemHighlight();
            StartCoroutine(FilterToGrinder());
        }
        else if (gameLevel == 3 && grippedItem.Equals("TAMPER") && pointedItem.Equals("FILTER"))
        {
            resetItemHighlight();
            StartCoroutine(Tamping());
        }
        else if (gameLevel == 4 && grippedItem.Equals("FILTER") && pointedItem.Equals("MACHINE"))
        {
            StartCoroutine(SetUpMachine());
        }
        else if (gameLevel == 4 && grippedItem.Equals("SHOT1") && pointedItem.Equals("MACHINE"))
        {
            resetItemHighlight();
            StartCoroutine(SetUpMachine());
        }
        else if (gameLevel == 4 && grippedItem.Equals("SHOT2") && pointedItem.Equals("MACHINE"))
        {
            resetItemHighlight();
            StartCoroutine(SetUpMachine());
        }
        else if (gameLevel == 5 && grippedItem.Equals("MUG") && pointedItem.Equals("MACHINE"))
        {
            resetItemHighlight();
            StartCoroutine(FillUpWater());
        }
        else if (gameLevel == 6 && grippedItem.Equals("SHOT1") && pointedItem.Equals("MUG"))
        {
            resetItemHighlight();
            StartCoroutine(MakeAmericano());
        }
        else if (gameLevel == 6 && grippedItem.Equals("SHOT2") && pointedItem.Equals("MUG"))
        {
            StartCoroutine(MakeAmericano());
        }
        else
        {
            PlayBeepSound(0);
            ResetPosition();
            SetItemHighlight(false, gameLevel);
        }
    }

    /// <summary>
    /// Pours both shots into the mug one after the other, using waits that total 5.3 seconds, and
    /// returns each shot to its start pose. Learning mode then levels up to 7, which starts
    /// GameComplete. Testing mode stops the timer and shows the results.
    /// </summary>
    IEnumerator MakeAmericano()
    {
        PlayBeepSound(1);
        ITEM_OBJ[ITEM_MUG].GetComponent<Collider>().enabled = false;
        Animation anim = ITEM_OBJ[ITEM_SHOT1].GetComponent<Animation>();
        Animation anim1 = ITEM_OBJ[ITEM_MUG].GetComponent<Animation>();
        Animation anim2 = ITEM_OBJ[ITEM_SHOT2].GetComponent<Animation>();
        anim1.Play("ame_mixingmug");
        yield return new WaitForSeconds(1.3f);

        anim.Play("ame_mixingshot");
        yield return new WaitForSeconds(2.0f);
        espresso[0].SetActive(false);
        espresso[1].SetActive(false);
        Instantiate(burstEffect, ITEM_OBJ[ITEM_SHOT1].transform.position, Quaternion.identity);
        ResetPosition(ITEM_SHOT1);
        crema.SetActive(true);
        anim2.Play("ame_mixingshot2");
        yield return new WaitForSeconds(2.0f);
        espresso[2].SetActive(false);
        espresso[3].SetActive(false);
        Instantiate(burstEffect, ITEM_OBJ[ITEM_SHOT2].transform.position, Quaternion.identity);
        ResetPosition(ITEM_SHOT2);

        if (gameMode == GameMode.LEARNING)
        {
            LevelUpManager();
        }
        else
        {
            isTimerOn = false;
            timerText.color = Color.red;
            anim1.Play("ame_complete");
            yield return new WaitForSeconds(1.6f);
            resultsPanel.SetActive(true);
            // The results use the last currentTime written by Update, which no longer changes
            // because the timer was stopped above.
            GetComponent<GuidePanelMgr>().OnTextResults(2, currentTime, falseCount);
            timerPanel.SetActive(false);
            mainButton.GetComponent<Animation>().Play("scaleupanddown");
            SendMessage("OnTextChange", "RETURNMSG", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Runs in two phases, chosen by isHotWaterReady. Before the flag is set, it moves the mug to
    /// the machine and lights up the steam button, making it clickable. After the steam button sets
    /// it, water runs for 8 seconds in learning mode or 15 seconds with a timer bar in testing
    /// mode. The mug is then made usable again and the level advances.
    /// </summary>
    IEnumerator FillUpWater()
    {
        PlayBeepSound(1);
        Animation anim = ITEM_OBJ[ITEM_MUG].GetComponent<Animation>();
        GameObject gameObj = GameObject.FindGameObjectWithTag("MACHINE_STEAM_BUTTON");
        Animation anim1 = gameObj.GetComponent<Animation>();
        if (!isHotWaterReady)
        {
            anim.Play("ame_setupmug");
            yield return new WaitForSeconds(1.3f);
            anim1.Play("ame_waterbuttonhighlight");
            gameObj.GetComponent<Collider>().enabled = true;
        }
        else
        {
            // If the espresso is already made, water is the last machine step, so the machine's
            // collider is turned off.
            if (isReadyEspresso)
            {
                ITEM_OBJ[ITEM_MACHINE].GetComponent<Collider>().enabled = false;
            }
            // Rewinding to time 0, sampling and then disabling the state leaves the button in the
            // clip's first-frame pose instead of wherever the highlight stopped.
            anim1["ame_waterbuttonhighlight"].time = 0f;
            anim1.Sample();
            anim1["ame_waterbuttonhighlight"].enabled = false;
            gameObj.GetComponent<Collider>().enabled = false;
            hotWater.SetActive(true);
            Instantiate(steamEffect, ITEM_OBJ[ITEM_MUG].transform.position, Quaternion.identity);
            if (gameMode == GameMode.LEARNING)
            {
                yield return new WaitForSeconds(8.0f);
            }
            else
            {
                timerBarSteam.SetActive(true);
                yield return new WaitForSeconds(15.0f);
                timerBarSteam.SetActive(false);
                isHotWaterReady = true;
            }
            hotWater.SetActive(false);
            Instantiate(burstEffect, ITEM_OBJ[ITEM_MUG].transform.position, Quaternion.identity);
            gameObj.GetComponent<Collider>().enabled = false;
            // Restores the collider that OnPointDown turned off when the mug was gripped.
            ITEM_OBJ[ITEM_MUG].GetComponent<Collider>().enabled = true;
            LevelUpManager();
        }
    }

    /// <summary>
    /// Wipes the filter. After the 1.8-second cloth animation the level advances in learning mode,
    /// the cloth goes back to its start pose, and isReadyFilter unlocks the grinder step for
    /// testing mode.
    /// </summary>
    IEnumerator CleanUpFilter()
    {
        PlayBeepSound(1);
        Animation anim = ITEM_OBJ[ITEM_DISHCLOTH].GetComponent<Animation>();
        anim.Play("cleanupfilter");
        yield return new WaitForSeconds(1.8f);
        Instantiate(burstEffect, ITEM_OBJ[ITEM_FILTER].transform.position, Quaternion.identity);
        LevelUpManager();
        ResetPosition(ITEM_DISHCLOTH);
        isReadyFilter = true;
    }

    /// <summary>
    /// Runs in two phases, chosen by isGrinderReady. The first call seats the filter, turns off the
    /// grinder's collider and lights up the grinder button. The second call, made from that button,
    /// grinds for 1.8 seconds in learning mode or 10 seconds with a timer bar in testing mode,
    /// fills the filter with powder and brings it back.
    /// </summary>
    IEnumerator FilterToGrinder()
    {
        PlayBeepSound(1);
        Animation anim = ITEM_OBJ[ITEM_FILTER].GetComponent<Animation>();
        Animation anim1 = ITEM_OBJ[ITEM_GRINDER].GetComponent<Animation>();
        if (!isGrinderReady)
        {
            anim.Play("ame_filtertogrinder");
            yield return new WaitForSeconds(1.4f);
            isGrinderReady = true;
            ITEM_OBJ[ITEM_GRINDER].GetComponent<Collider>().enabled = false;
            anim1.Play("ame_highlight");
            grinderButton.SetActive(true);
            grinderButton.GetComponent<Collider>().enabled = true;
        }
        else
        {
            // Same rewind-and-disable as for the steam button, leaving the grinder at its
            // highlight clip's first frame.
            anim1["ame_highlight"].time = 0f;
            anim1.Sample();
            anim1["ame_highlight"].enabled = false;
            GameObject.FindGameObjectWithTag("GRINDER_BUTTON").GetComponent<Collider>().enabled = false;
            grinder_powder.SetActive(true);
            aSource.PlayOneShot(grinderSfx, 0.8f);
            if(gameMode == GameMode.LEARNING)
            {
                yield return new WaitForSeconds(1.8f);
            }
            else
            {
                timerBarGrinder.SetActive(true);
                yield return new WaitForSeconds(10f);
                timerBarGrinder.SetActive(false);
            }
            Instantiate(burstEffect, ITEM_OBJ[ITEM_FILTER].transform.position, Quaternion.identity);
            grinder_powder.SetActive(false);
            coffeeFowder.SetActive(true);
            anim.Play("ame_donefilter");
            // Turns the filter's collider back on, since OnPointDown turned it off when the filter
            // was gripped.
            ITEM_OBJ[ITEM_FILTER].GetComponent<Collider>().enabled = true;
            grinderButton.SetActive(false);
            isReadyGrinder = true;
            LevelUpManager();
        }
    }

    /// <summary>
    /// Learning mode shows the movie panel for 9 seconds with whatever clip its VideoPlayer holds,
    /// because vClip is only assigned later, for extraction. Testing mode plays the tamper
    /// animation for 1.6 seconds. In both modes the step then marks tamping done and returns the
    /// tamper to its start pose.
    /// </summary>
    IEnumerator Tamping()
    {
        PlayBeepSound(1);
        Animation anim = ITEM_OBJ[ITEM_TAMPER].GetComponent<Animation>();
        if (gameMode == GameMode.LEARNING)
        {
            moviePanel.SetActive(true);
            moviePanel.GetComponent<Animation>().Play("ame_moviepanelon");
            yield return new WaitForSeconds(9.0f);
            moviePanel.GetComponent<Animation>().Play("ame_moviepaneloff");
            yield return new WaitForSeconds(0.2f);
            moviePanel.SetActive(false);
        }
        else
        {
            anim.Play("ame_tamping");
            yield return new WaitForSeconds(1.6f);
        }
        Instantiate(burstEffect, ITEM_OBJ[ITEM_FILTER].transform.position, Quaternion.identity);
        LevelUpManager();
        isReadyTamping = true;
        ResetPosition(ITEM_TAMPER);
    }

    /// <summary>
    /// Handles all three machine drops and the machine button. While level4ReadyCount is not 4, it
    /// plays the gripped item's placement clip and counts it. When the count reaches 3, it lights
    /// up the machine button and bumps the count to 4, so the next call runs extraction. The
    /// filter, SHOT1 and SHOT2, in any order, give counts 1, 2 and 3, then 4.
    /// </summary>
    IEnumerator SetUpMachine()
    {
        PlayBeepSound(1);
        GameObject buttonGameObj = GameObject.FindGameObjectWithTag("MACHINE_BUTTON");
        Animation anim1 = buttonGameObj.GetComponent<Animation>();
        if (level4ReadyCount != 4)
        {
            // Relies on grippedGameObj still being set from the drop just accepted in OnPointerUp.
            Animation anim = grippedGameObj.GetComponent<Animation>();
            if (grippedItem.Equals("SHOT1"))
            {
                anim.Play("ame_shot1_onmachine");
                yield return new WaitForSeconds(1.4f);
                level4ReadyCount++;
                isReadyShot1 = true;
                if (gameMode == GameMode.LEARNING)
                {
                    doneHighlightMachine++;
                    SetItemHighlight(false, 4);
                }
            }
            else if (grippedItem.Equals("SHOT2"))
            {
                anim.Play("ame_shot2_onmachine");
                yield return new WaitForSeconds(1.4f);
                level4ReadyCount++;
                isReadyShot2 = true;
                if (gameMode == GameMode.LEARNING)
                {
                    doneHighlightMachine++;
                    SetItemHighlight(false, 4);
                }
            }
            else
            {
                // Anything other than a shot is treated as the filter, whose collider is turned
                // off as it goes onto the machine.
                ITEM_OBJ[ITEM_FILTER].GetComponent<Collider>().enabled = false;
                anim.Play("ame_onmachinetofilter");
                yield return new WaitForSeconds(1.4f);
                level4ReadyCount++;
                if (gameMode == GameMode.LEARNING)
                {
                    doneHighlightMachine++;
                    SetItemHighlight(false, 4);
                }
            }

            // After the third placement the count is 3. Adding one here makes it 4 without another
            // drop, which is the value OnMachineButtonClick waits for.
            if (level4ReadyCount == 3)
            {
                Debug.Log("machine button highlight");
                anim1.Play("ame_machinebuttonhighlight");
                buttonGameObj.GetComponent<Collider>().enabled = true;
                level4ReadyCount++;
            }
        }
        else
        {
            // If the water has already been dispensed, espresso is the last machine step, so the
            // machine's collider is turned off.
            if (isHotWaterReady)
            {
                ITEM_OBJ[ITEM_MACHINE].GetComponent<Collider>().enabled = false;
            }
            anim1["ame_machinebuttonhighlight"].time = 0f;
            anim1.Sample();
            anim1["ame_machinebuttonhighlight"].enabled = false;
            GameObject.FindGameObjectWithTag("MACHINE_BUTTON").GetComponent<Collider>().enabled = false;
            espresso[4].SetActive(true);
            espresso[5].SetActive(true);
            Instantiate(steamEffect, ITEM_OBJ[ITEM_SHOT2].transform.position, Quaternion.identity);

            if (gameMode == GameMode.LEARNING)
            {
                Debug.Log("espresso extraction video clip start");
                // Assigns vClip before showing the panel, so the 15-second extraction video plays
                // vClip.
                moviePanel.GetComponent<VideoPlayer>().clip = vClip;
                moviePanel.SetActive(true);
                moviePanel.GetComponent<Animation>().Play("ame_moviepanelon");
                yield return new WaitForSeconds(15.0f);
                moviePanel.GetComponent<Animation>().Play("ame_moviepaneloff");
                yield return new WaitForSeconds(0.2f);
                moviePanel.SetActive(false);
            }
            else
            {
                // Testing mode shows the shots filling and waits 27 seconds with a timer bar.
                timerBarCoffee.SetActive(true);
                espresso[0].SetActive(true);
                ITEM_OBJ[ITEM_SHOT1].GetComponent<Animation>().Play("ame_full");
                espresso[2].SetActive(true);
                ITEM_OBJ[ITEM_SHOT2].GetComponent<Animation>().Play("ame_full2");
                yield return new WaitForSeconds(27f);
                timerBarCoffee.SetActive(false);
            }
            espresso[4].SetActive(false);
            espresso[5].SetActive(false);
            espresso[1].SetActive(true);
            espresso[3].SetActive(true);
            Instantiate(burstEffect, ITEM_OBJ[ITEM_SHOT2].transform.position, Quaternion.identity);
            isReadyEspresso = true;
            // The shot colliders were turned off when the shots were gripped onto the machine.
            // Turning them back on lets the shots be gripped for mixing.
            ITEM_OBJ[ITEM_SHOT1].GetComponent<Collider>().enabled = true;
            ITEM_OBJ[ITEM_SHOT2].GetComponent<Collider>().enabled = true;
            buttonGameObj.GetComponent<Collider>().enabled = false;
            LevelUpManager();
        }
    }

    /// <summary>
    /// The learning-mode finish, started by LevelUpManager at level 7. It shows the crema, plays
    /// the mug's completion clip and, after 1.6 seconds, animates the main button and sends the
    /// return text.
    /// </summary>
    IEnumerator GameComplete()
    {
        crema.SetActive(true);
        Animation anim = ITEM_OBJ[ITEM_MUG].GetComponent<Animation>();
        anim.Play("ame_complete");
        yield return new WaitForSeconds(1.6f);
        mainButton.GetComponentInChildren<Animation>().Play("scaleupanddown");
        SendMessage("OnTextChange", "RETURNMSG", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Testing mode never advances gameLevel. Learning mode moves to the next level, sends its text
    /// and highlights its first item. For example, level 6 becomes 7, sends
    /// AMERICANO_LEARNING_LEVEL_7, finds no highlight case and starts GameComplete.
    /// </summary>
    void LevelUpManager()
    {
        if(gameMode == GameMode.TESTING)
        {
            return;
        }
        gameLevel++;
        SendTextMessage("AMERICANO_LEARNING_LEVEL_" + gameLevel);
        SetItemHighlight(false, gameLevel);
        if (gameLevel == 7)
        {
            StartCoroutine(GameComplete());
        }
    }

    /// <summary>
    /// With isCatch false, highlights the item to pick up at the given level. With isCatch true, if
    /// the grabbed item is the highlighted one, it moves the highlight to the drop target chosen by
    /// gameLevel. Every call first rewinds the previous highlight, and levels without a case leave
    /// nothing lit.
    /// </summary>
    void SetItemHighlight(bool isCatch, int level)
    {
        Debug.Log(isCatch + ", " + level);
        resetItemHighlight();
        if (!isCatch)
        {
            switch (level)
            {
                case 1:
                    curHighlightObj = ITEM_OBJ[ITEM_DISHCLOTH];
                    highlightedTag = "ame_highlight_DISHCLOTH";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;
                case 2:
                    curHighlightObj = ITEM_OBJ[ITEM_FILTER];
                    highlightedTag = "ame_highlight_FILTER";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;
                case 3:
                    curHighlightObj = ITEM_OBJ[ITEM_TAMPER];
                    highlightedTag = "ame_highlight_TAMPER";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;
                case 4:
                    // Level 4 has three items to place, so doneHighlightMachine picks the next
                    // one. At 3 nothing is lit.
                    if (doneHighlightMachine == 0)
                    {
                        curHighlightObj = ITEM_OBJ[ITEM_FILTER];
                        highlightedTag = "ame_highlight_FILTER";
                        curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    }
                    else if (doneHighlightMachine == 1)
                    {
                        curHighlightObj = ITEM_OBJ[ITEM_SHOT1];
                        highlightedTag = "ame_highlight_SHOT1";
                        curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    }
                    else if (doneHighlightMachine == 2)
                    {
                        curHighlightObj = ITEM_OBJ[ITEM_SHOT2];
                        highlightedTag = "ame_highlight_SHOT2";
                        curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    }
                    break;
                case 5:
                    curHighlightObj = ITEM_OBJ[ITEM_MUG];
                    highlightedTag = "ame_highlight_MUG";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;
                case 6:
                    curHighlightObj = ITEM_OBJ[ITEM_SHOT1];
                    highlightedTag = "ame_highlight_SHOT1";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;
            }
        }
        else
        {
            // Grabbing any item other than the highlighted one leaves nothing lit, since the old
            // highlight has already been rewound above.
            if (curHighlightObj == null || !grippedGameObj.tag.Equals(curHighlightObj.tag))
            {
                return;
            }
            switch (gameLevel)
            {
                case 1:
                    curHighlightObj = ITEM_OBJ[ITEM_FILTER];
                    highlightedTag = "ame_highlight_FILTER";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;
                case 2:
                    curHighlightObj = ITEM_OBJ[ITEM_GRINDER];
                    highlightedTag = "ame_highlight_GRINDER";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;
                case 3:
                    curHighlightObj = ITEM_OBJ[ITEM_FILTER];
                    highlightedTag = "ame_highlight_FILTER";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;
                case 4:
                    if (grippedGameObj.tag.Equals("FILTER"))
                    {
                        curHighlightObj = ITEM_OBJ[ITEM_MACHINE];
                        highlightedTag = "ame_highlight_MACHINE";
                        curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    }
                    else if (grippedGameObj.tag.Equals("SHOT1"))
                    {
                        curHighlightObj = ITEM_OBJ[ITEM_MACHINE];
                        highlightedTag = "ame_highlight_MACHINE3";
                        curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    }
                    else if (grippedGameObj.tag.Equals("SHOT2"))
                    {
                        curHighlightObj = ITEM_OBJ[ITEM_MACHINE];
                        highlightedTag = "ame_highlight_MACHINE3";
                        curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    }
                    break;
                case 5:
                    curHighlightObj = ITEM_OBJ[ITEM_MACHINE];
                    highlightedTag = "ame_highlight_MACHINE2";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;
                case 6:
                    curHighlightObj = ITEM_OBJ[ITEM_MUG];
                    highlightedTag = "ame_highlight_MUG";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;
            }
        }
    }

    /// <summary>
    /// Rewinds the current highlight clip to its first frame and disables it. curHighlightObj and
    /// highlightedTag are left unchanged.
    /// </summary>
    void resetItemHighlight()
    {
        if(curHighlightObj == null)
        {
            return;
        }
        Animation anim = curHighlightObj.GetComponent<Animation>();
        anim[highlightedTag].time = 0f;
        anim.Sample();
        anim[highlightedTag].enabled = false;
    }
}
