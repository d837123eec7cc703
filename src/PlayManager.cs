/*
 * Runs a barista training scene in two modes: a guided learning run that steps gameLevel from 1 to
 * 8, and a timed testing run where readiness flags decide which step is allowed next. Pointer
 * input arrives through OnPointDown and OnPointerUp. A press grabs the tagged item, Update keeps
 * it floating in front of the controller or reticle, and the release hands grippedItem and
 * pointedItem to CheckLevelToPlay or CheckConditionToPlay. Those checks start coroutines that play
 * animations, wait, set flags and, in learning mode, call LevelUpManager, which raises the level
 * and moves the highlight through SetItemHighlight. Start must run first, because it fills
 * ITEM_OBJ and the saved home transforms that later steps read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class PlayManager : MonoBehaviour
{    
    /// <summary>
    /// Indices into ITEM_OBJ. The values 0 to 6 also index itemsPosition and itemsRotation, which
    /// have only seven slots.
    /// </summary>
    private static int ITEM_MILK = 0;
    private static int ITEM_PITCHER = 1;
    private static int ITEM_CUP = 2;
    private static int ITEM_TAMPER = 3;
    private static int ITEM_FILTER = 4;
    private static int ITEM_BEANS = 5;
    private static int ITEM_GUIDE_PANEL = 6;

    /// <summary>
    /// Machine and grinder are never lifted or sent home, so indices 7 and 8 exist only in ITEM_OBJ
    /// and not in the saved-transform arrays.
    /// </summary>
    private static int ITEM_MACHINE = 7;
    private static int ITEM_GRINDER = 8;

    public GameObject playButton;
    public GameObject mainButton;
    public GameObject grinderButton;
    /// <summary>
    /// Material put on the BEANS_BASKET mesh once FillUpBeans has poured the beans.
    /// </summary>
    public Material beansBasket;
    public GameObject burstEffect;
    public GameObject steamEffect;
    public GameObject flareEffect;
    /// <summary>
    /// Ground-coffee object made visible when grinding finishes, in both StartGrinder and
    /// FilterToGrinder.
    /// </summary>
    public GameObject coffeeFowder;
    public GameObject moviePanel;
    public GameObject latteArt;
    public AudioClip OKSfx;
    public AudioClip NOSfx;
    public AudioClip pageSfx;
    public AudioClip grinderSfx;
    /// <summary>
    /// LatteArt puts this clip on the movie panel's VideoPlayer before showing it. Tamping shows
    /// the same panel without touching the clip.
    /// </summary>
    public VideoClip vClip;

    private AudioSource aSource;

    /// <summary>
    /// Stays at its default ESPRESSO when the stored menu value is not 1, 2 or 3.
    /// </summary>
    [HideInInspector] public GameMenu gameMenu;
    /// <summary>
    /// Defaults to LEARNING, so any stored mode other than 2 behaves as learning in the checks,
    /// though only mode 1 sends the LEARNING text.
    /// </summary>
    [HideInInspector] public GameMode gameMode;
    /// <summary>
    /// Learning-mode step counter. 0 means not started, and a release then only describes the item.
    /// 1 to 7 select the expected drop, and 8 starts GameComplete.
    /// </summary>
    public int gameLevel;

    /// <summary>
    /// True while Update carries an item. A successful press sets it and a release of a liftable
    /// item clears it.
    /// </summary>
    private bool isGripped;
    /// <summary>
    /// Tag of the item pressed last. It is stored even when no grip follows, so a release at level
    /// 0 can describe it.
    /// </summary>
    private string grippedItem = string.Empty;
    private GameObject grippedGameObj;
    /// <summary>
    /// Tag of the object under the pointer at release. It is written from outside this class, and
    /// OnPointerUp resolves it to pointedGameObj.
    /// </summary>
    [HideInInspector] public string pointedItem = string.Empty;
    private GameObject pointedGameObj;

    /// <summary>
    /// Scene objects found by tag in Start and indexed by the ITEM_ constants.
    /// </summary>
    private GameObject[] ITEM_OBJ = new GameObject[9];
    /// <summary>
    /// Home transforms captured in Start. ResetPosition(int) uses them to send an item back after a
    /// completed step.
    /// </summary>
    private Vector3[] itemsPosition = new Vector3[7];
    private Quaternion[] itemsRotation = new Quaternion[7];

    private GameObject reticle;
    private GameObject pointController;

    /// <summary>
    /// Transform of the held item at press time. The parameterless ResetPosition restores it after
    /// a wrong drop.
    /// </summary>
    private Vector3 originalPosition;
    private Quaternion originalRotation;

    /// <summary>
    /// Set once the filter is seated in the grinder. In learning mode, the grinder button uses it
    /// to choose between seating and grinding.
    /// </summary>
    private bool isGrinderReady;
    private bool isSteamReady;
    /// <summary>
    /// Counts how many of cup and filter are on the machine. The value 3 means the machine button
    /// is armed and the next SetUpMachine brews.
    /// </summary>
    private int level4ReadyCount;

    /// <summary>
    /// Testing-mode clock switch. OnclickToPlay sets it and LatteArt clears it. Grabbing and
    /// dropping in testing are allowed only while it is true.
    /// </summary>
    private bool isTimerOn;
    private float startTime;
    public Text timerText;
    public GameObject timerPanel;
    public GameObject resultsPanel;

    /// <summary>
    /// Testing-mode progress flags. CheckConditionToPlay reads them to decide whether a drop is
    /// valid, so each finished step unlocks the next one.
    /// </summary>
    private bool isReadyBeans;
    private bool isReadyMilk;
    private bool isReadyCup;
    private bool isReadyTamping;
    private bool isReadyLatteArt;
    private bool isReadyMachine;
    private bool isReadyEspresso;
    private bool isDoneTamping;

    private bool isSetFilterToGrinder;

    public GameObject timerBarGrinder;
    public GameObject timerBarSteam;
    public GameObject timerBarCoffee;
    public Image fade_image;

    /// <summary>
    /// Count of wrong drops in testing mode, handed to the results text together with currentTime.
    /// </summary>
    [HideInInspector] public int falseCount;
    /// <summary>
    /// Seconds since startTime, refreshed each frame while the testing timer runs.
    /// </summary>
    [HideInInspector] public float currentTime;

    public GameObject return_tag;

    /// <summary>
    /// When nonzero, replaces the mode read from PlayerPrefs. The values 1 and 2 select learning
    /// and testing the same way the stored value would.
    /// </summary>
    public int devMode;

    // Start is called before the first frame update
    #region Unity Methods
    void Start()
    {
        // Moves the player to a fixed start point and turns it half a turn about the vertical
        // axis, on top of its current rotation.
        Vector3 playerPos = new Vector3(0.0f, 4.0f, 6.09f);
        GameObject.FindGameObjectWithTag("Player").transform.position = playerPos;
        Quaternion rot = GameObject.FindGameObjectWithTag("Player").transform.rotation;
        rot *= Quaternion.Euler(new Vector3(0, 180, 0));
        GameObject.FindGameObjectWithTag("Player").transform.rotation = rot;

        // Update's fallback placement of a held item uses the reticle and the pointer controller.
        reticle = GameObject.FindGameObjectWithTag("RETICLE");
        pointController = GameObject.FindGameObjectWithTag("CTLPOINTER");

        // Update needs this transform to turn controller-local poses into world space.
        trackingSpace = GameObject.FindGameObjectWithTag("TRACKINGSPACE").transform;

        aSource = GetComponent<AudioSource>();

        // Both keys read 0 when absent. Menu 0 leaves gameMenu at ESPRESSO, and mode 0 leaves
        // gameMode at LEARNING without the intro text.
        int inputIntMenu = PlayerPrefs.GetInt("gamemenu", 0);
        int inputIntMode = PlayerPrefs.GetInt("gamemode", 0);

        Debug.Log("mode : " + inputIntMode);

        if (devMode != 0)
        {
            inputIntMode = devMode;
        }

        switch (inputIntMenu)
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

        // Learning keeps the play button, and gameLevel stays 0 until it is clicked. Testing hides
        // the button, and readyForPlay shows it again after 3 s, so the timer cannot start before
        // the intro message.
        if (inputIntMode == 1)
        {
            gameMode = GameMode.LEARNING;
            SendTextMessage("LEARNING");
        }
        else if (inputIntMode == 2)
        {
            playButton.SetActive(false);
            gameMode = GameMode.TESTING;
            SendTextMessage("TESTING");
            StartCoroutine(readyForPlay());
        }

        Debug.Log("GameMenu : " + gameMenu.ToString() + " GameMode : " + gameMode.ToString());

        // Every tag here must match an object in the scene, because the lines below read each
        // result's transform directly.
        ITEM_OBJ[ITEM_MILK] = GameObject.FindGameObjectWithTag("MILK");
        ITEM_OBJ[ITEM_PITCHER] = GameObject.FindGameObjectWithTag("PITCHER");
        ITEM_OBJ[ITEM_CUP] = GameObject.FindGameObjectWithTag("CUP");
        ITEM_OBJ[ITEM_TAMPER] = GameObject.FindGameObjectWithTag("TAMPER");
        ITEM_OBJ[ITEM_FILTER] = GameObject.FindGameObjectWithTag("FILTER");
        ITEM_OBJ[ITEM_BEANS] = GameObject.FindGameObjectWithTag("BEANS");
        ITEM_OBJ[ITEM_MACHINE] = GameObject.FindGameObjectWithTag("MACHINE");
        ITEM_OBJ[ITEM_GRINDER] = GameObject.FindGameObjectWithTag("GRINDER");
        ITEM_OBJ[ITEM_GUIDE_PANEL] = GameObject.FindGameObjectWithTag("GUIDE_PANEL");

        // Positions are saved in world space but rotations in local space. ResetPosition(int)
        // writes them back the same way.
        itemsPosition[ITEM_MILK] = ITEM_OBJ[ITEM_MILK].GetComponent<Transform>().position;
        itemsPosition[ITEM_PITCHER] = ITEM_OBJ[ITEM_PITCHER].GetComponent<Transform>().position;
        itemsPosition[ITEM_CUP] = ITEM_OBJ[ITEM_CUP].GetComponent<Transform>().position;
        itemsPosition[ITEM_TAMPER] = ITEM_OBJ[ITEM_TAMPER].GetComponent<Transform>().position;
        itemsPosition[ITEM_FILTER] = ITEM_OBJ[ITEM_FILTER].GetComponent<Transform>().position;
        itemsPosition[ITEM_BEANS] = ITEM_OBJ[ITEM_BEANS].GetComponent<Transform>().position;
        itemsPosition[ITEM_GUIDE_PANEL] = ITEM_OBJ[ITEM_GUIDE_PANEL].GetComponent<Transform>().position;

        itemsRotation[ITEM_MILK] = ITEM_OBJ[ITEM_MILK].GetComponent<Transform>().localRotation;
        itemsRotation[ITEM_PITCHER] = ITEM_OBJ[ITEM_PITCHER].GetComponent<Transform>().localRotation;
        itemsRotation[ITEM_CUP] = ITEM_OBJ[ITEM_CUP].GetComponent<Transform>().localRotation;
        itemsRotation[ITEM_TAMPER] = ITEM_OBJ[ITEM_TAMPER].GetComponent<Transform>().localRotation;
        itemsRotation[ITEM_FILTER] = ITEM_OBJ[ITEM_FILTER].GetComponent<Transform>().localRotation;
        itemsRotation[ITEM_BEANS] = ITEM_OBJ[ITEM_BEANS].GetComponent<Transform>().localRotation;
        itemsRotation[ITEM_GUIDE_PANEL] = ITEM_OBJ[ITEM_GUIDE_PANEL].GetComponent<Transform>().localRotation;
    }
    #endregion

    #region Public Methods
    public void OnclickToMain()
    {
        Debug.Log("click main");
        // Deleting every preference also clears the menu and mode keys, so the next run of Start
        // falls back to its defaults unless they are saved again.
        PlayerPrefs.DeleteAll();

        SceneLoader loaderScene = GameObject.FindGameObjectWithTag("SCENELOADER").GetComponent<SceneLoader>();
        loaderScene.LoadScene("scMenu", null, false);
    }

    public void OnclickToPlay()
    {
        Debug.Log("click play");

        // Learning first puts the guide panel back home, since SetGuidePanelTransform may have
        // moved it during level 0. It then sets level 1 and starts the intro. Testing hides the
        // guide panel and starts the clock instead.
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

            // startTime anchors the elapsed time that Update shows.
            startTime = Time.time;
            isTimerOn = true;
        }

        aSource.PlayOneShot(OKSfx, 1.0f);
    }

    IEnumerator readyForPlay()
    {
        // Learning waits 5 s, shows the starting text, waits 2 s more, then announces the current
        // level and highlights its first item, 7 s after the click in total.
        if (gameMode == GameMode.LEARNING)
        {
            yield return new WaitForSeconds(5.0f);

            SendTextMessage("LEARNING_STARTING");

            yield return new WaitForSeconds(2.0f);
            SendTextMessage("LEARNING_LEVEL_" + gameLevel);

            SetItemHighlight(false, gameLevel);
        }
        else
        {
            // Testing brings the play button back after 3 s together with the start text. The
            // clock begins only when it is clicked.
            yield return new WaitForSeconds(3.0f);
            SendTextMessage("TESTING_START");

            playButton.SetActive(true);
        }
    }

    void SendTextMessage(string message)
    {
        // Sends the message key to every component on this GameObject that has an OnTextChange
        // method, and none is required. The page sound plays with each call, which the raw
        // SendMessage calls further down do not do.
        SendMessage("OnTextChange", message, SendMessageOptions.DontRequireReceiver);
        aSource.PlayOneShot(pageSfx, 0.5f);
    }

    public void OnPointDown(string item)
    {
        // The latch is set before the mode checks below. A press that returns early still needs
        // OnPointerUp to clear it before another press counts.
        if (isPointDown) { return; }
        isPointDown = true;

        grippedItem = item;
        grippedGameObj = GameObject.FindGameObjectWithTag(item);

        Debug.Log(grippedItem + " PointDown");

        // Testing accepts a grab only while the timer runs. Learning accepts one only after play
        // has set level 1 or higher.
        if (gameMode == GameMode.TESTING)
        {
            if (!isTimerOn) { return; }
        }
        else
        {
            if(gameLevel == 0) { return; }
        }

        // Machine and grinder are drop targets only. They can be pressed and pointed at but are
        // never lifted.
        if (grippedGameObj.tag.Equals("MACHINE") || grippedGameObj.tag.Equals("GRINDER")) { return; }

        originalPosition = grippedGameObj.GetComponent<Transform>().position;
        originalRotation = grippedGameObj.GetComponent<Transform>().localRotation;

        // With its collider off, the held item no longer blocks raycasts. Either ResetPosition
        // overload or the finishing coroutine turns it back on.
        grippedGameObj.GetComponent<Collider>().enabled = false;
        isGripped = true;

        Debug.Log("isGripped true");

        // Moves the highlight from the item to its target. SetItemHighlight ignores the call
        // unless the held item is the one highlighted.
        SetItemHighlight(true, gameLevel);
    }

    public void OnPointerUp()
    {
        if (!isPointDown) { return; }
        isPointDown = false;

        Debug.Log(pointedItem + " PointUp");

        // Before learning starts, a release only shows the description keyed by the item's tag and
        // swings the guide panel toward it, because nothing was gripped.
        if (gameMode == GameMode.LEARNING && gameLevel == 0)
        {
            SendTextMessage(grippedItem);
            SetGuidePanelTransform();

            return;
        }

        // Releasing machine or grinder ends here, matching the press that never gripped them.
        if (grippedGameObj.tag.Equals("MACHINE") || grippedGameObj.tag.Equals("GRINDER")) { return; }

        isGripped = false;

        pointedGameObj = GameObject.FindGameObjectWithTag(pointedItem);
        
        // Learning judges the drop by the current level. Testing judges it by flags, and only
        // while the clock runs.
        if (gameMode == GameMode.LEARNING)
        {
            CheckLevelToPlay();
        }
        else
        {
            if (isTimerOn == false) { return; }
            CheckConditionToPlay();
        }
        
    }

    void SetGuidePanelTransform()
    {
        // Slides the guide panel along x to line up with the pressed item, keeping its y and z.
        // For example, pressing FILTER moves the panel to the filter's x and sets its yaw to 192
        // degrees.
        Vector3 position = ITEM_OBJ[ITEM_GUIDE_PANEL].transform.position;
        position.x = GameObject.FindGameObjectWithTag(grippedItem).transform.position.x;
        ITEM_OBJ[ITEM_GUIDE_PANEL].transform.position = position;

        float y = 0;
        // Each tag maps to a fixed yaw. A tag not listed leaves y at 0, so the panel faces yaw 0.
        switch (grippedItem)
        {
            case "MILK":
                y = 150;
                break;
            case "PITCHER":
                y = 160;
                break;
            case "CUP":
                y = 170;
                break;
            case "MACHINE":
                y = 180;
                break;
            case "TAMPER":
                y = 190;
                break;
            case "FILTER":
                y = 192;
                break;
            case "BEANS":
                y = 195;
                break;
            case "GRINDER":
                y = 200;
                break;
        }

        Quaternion rot = Quaternion.Euler(new Vector3(0, y, 0));
        ITEM_OBJ[ITEM_GUIDE_PANEL].transform.localRotation = rot;
    }

    void ResetPosition()
    {
        // Undoes a wrong drop: the held item returns to where it was pressed, its collider comes
        // back, and the grip fields are cleared, so grippedGameObj is null afterwards.
        Debug.Log("original position : " + grippedGameObj.tag + " " + originalPosition.ToString() + " " + originalRotation.ToString());

        grippedGameObj.transform.position = originalPosition;
        grippedGameObj.transform.localRotation = originalRotation;

        grippedGameObj.GetComponent<Collider>().enabled = true;

        grippedItem = string.Empty;
        grippedGameObj = null;
    }
    void ResetPosition(int item)
    {
        // Sends an item to its Start-time home after a completed step. The item must be below 7,
        // the size of the saved arrays, so machine and grinder cannot be passed.
        ITEM_OBJ[item].transform.position = itemsPosition[item];
        ITEM_OBJ[item].transform.localRotation = itemsRotation[item];

        ITEM_OBJ[item].GetComponent<Collider>().enabled = true;
    }
    #endregion

    #region Private Methods
    void PlayBeepSound(int type)
    {
        // Any value other than 1 plays the error sound.
        if (type == 1)//0 : ERROR, 1: OK
            aSource.PlayOneShot(OKSfx, 1.0f);
        else
            aSource.PlayOneShot(NOSfx, 1.0f);
    }

    #region For Dev Mode
    /// <summary>
    /// Press latch shared by OnPointDown and OnPointerUp, so each press is paired with exactly one
    /// release.
    /// </summary>
    private bool isPointDown;
    Transform trackingSpace;
    #endregion

    #region Highlight
    /// <summary>
    /// Object whose highlight clip is playing. resetItemHighlight stops highlightedTag on it.
    /// </summary>
    GameObject curHighlightObj;
    string highlightedTag;
    /// <summary>
    /// Set once the filter is on the machine in level 4. After that, level 4's first highlight
    /// moves from the filter to the cup.
    /// </summary>
    bool doneHighlightFilter;
    #endregion
    #endregion

    // Update is called once per frame
    #region Update Methods
    void Update()
    {      
        if (isGripped)
        {
            #region For Dev Mode
            // Masks the connected controllers down to the two tracked remotes. When both are
            // present, the left one is used.
            OVRInput.Controller active = OVRInput.GetConnectedControllers() & (OVRInput.Controller.LTrackedRemote | OVRInput.Controller.RTrackedRemote);

            if (trackingSpace != null && active != OVRInput.Controller.None)
            {
                // Get tracked remote
                active = (active & OVRInput.Controller.LTrackedRemote) != 0 ? OVRInput.Controller.LTrackedRemote : OVRInput.Controller.RTrackedRemote;

                // Orient to remote
                Quaternion orient = OVRInput.GetLocalControllerRotation(active);
                Vector3 pos = OVRInput.GetLocalControllerPosition(active);

                // The controller pose is local to the tracking space, so the matrix carries it
                // into world space. The item is placed 4.5 units along the controller's forward
                // ray. For example, a controller at world (0,4,6) facing +z puts the item at
                // (0,4,10.5).
                Matrix4x4 localToWorld = trackingSpace.localToWorldMatrix;
                Vector3 playerPosition = localToWorld.MultiplyPoint(pos);
                Vector3 playerOrientation = localToWorld.MultiplyVector(orient * Vector3.forward);

                grippedGameObj.transform.position = playerPosition + (playerOrientation * 4.5f);
            }
            else
            {
                // Without a tracked remote, the item sits 0.5 units in front of the reticle, on
                // the line back toward the pointer controller.
                Vector3 direction = reticle.transform.position - pointController.transform.position;
                Vector3 normalized = direction / direction.magnitude;

                grippedGameObj.transform.position = reticle.transform.position - (normalized * 0.5f);
            }
            #endregion
        }

        if (isTimerOn && gameMode == GameMode.TESTING)
        {
            // Minutes use integer division and seconds keep two decimals without zero padding. For
            // example, 125.456 s shows as 2:5.46.
            currentTime = Time.time - startTime;

            string minutes = ((int)currentTime / 60).ToString();
            string seconds = (currentTime % 60).ToString("f2");

            timerText.text = minutes + ":" + seconds;
        }
    }
    #endregion

    #region Click Methods
    public void OnGrinderButtonClick()
    {
        Debug.Log("Grinder button clicked");
        // Testing runs StartGrinder without checking flags. In testing, this class switches the
        // button's collider on only once both filter and beans are ready. Learning grinds only
        // after the filter is seated and beeps otherwise.
        if (gameMode == GameMode.TESTING)
        {
            StartCoroutine(StartGrinder());
        }
        else
        {
            if (isGrinderReady)
                StartCoroutine(FilterToGrinder());
            else
                PlayBeepSound(0);
        }
        
    }

    public void OnMachineButtonClick()
    {
        Debug.Log("Machine button clicked");

        // Brews only when level4ReadyCount is 3, meaning cup and filter are both placed.
        // SetUpMachine then takes its brewing branch.
        if (level4ReadyCount == 3)
        {
            StartCoroutine(SetUpMachine());
        }
    }

    public void OnMachineSteamButtonClick()
    {
        Debug.Log("Machine steam button clicked");

        // Setting isSteamReady first makes Steaming take its second branch, which runs the steam.
        // The machine collider is turned back on because the first branch switched it off.
        isSteamReady = true;

        ITEM_OBJ[ITEM_MACHINE].GetComponent<Collider>().enabled = true;

        StartCoroutine(Steaming());
    }
    #endregion

    #region Play Coroutine - When Testing Mode
    #region Play Methods
    void CheckConditionToPlay()
    {
        // Each branch accepts one held-item and target pair once its flags allow it, and the
        // checks run in this order. A pair matching none counts as a mistake and snaps the item
        // back. For example, dropping FILTER on MACHINE before tamping fails isDoneTamping, falls
        // through, raises falseCount and returns the filter.
        Debug.Log("CheckConditionToPlay : " + grippedItem + " " + pointedItem);

        // The !isReadyBeans test makes a second pour count as a mistake. Likewise, milk, cup and
        // grinder steps are accepted once each.
        if (!isReadyBeans && grippedItem.Equals("BEANS") && pointedItem.Equals("GRINDER"))
        {
            StartCoroutine(FillUpBeans());
        }
        else if (!isReadyMilk && grippedItem.Equals("MILK") && pointedItem.Equals("PITCHER"))
        {
            StartCoroutine(FillUpMilk());
        }
        else if (!isReadyCup && grippedItem.Equals("CUP") && pointedItem.Equals("MACHINE"))
        {
            StartCoroutine(SetUpCup());
        }
        else if (!isSteamReady && isReadyMilk && grippedItem.Equals("PITCHER") && pointedItem.Equals("MACHINE"))
        {
            StartCoroutine(Steaming());
        }
        else if (!isGrinderReady && grippedItem.Equals("FILTER") && pointedItem.Equals("GRINDER"))
        {
            StartCoroutine(SetUpFilterToGrinder());
        }
        else if (isReadyTamping && grippedItem.Equals("TAMPER") && pointedItem.Equals("FILTER"))
        {
            StartCoroutine(Tamping());
        }
        else if (isDoneTamping && grippedItem.Equals("FILTER") && pointedItem.Equals("MACHINE"))
        {
            StartCoroutine(SetUpFilterToMachine());
        }
        else if (isReadyLatteArt && isReadyEspresso && grippedItem.Equals("PITCHER") && pointedItem.Equals("CUP"))
        {
            StartCoroutine(LatteArt());
        }
        else
        {
            falseCount++;
            PlayBeepSound(0);
            ResetPosition();
        }
    }

    IEnumerator StartGrinder()
    {
        // Testing grind: stops the pulsing button, blocks further clicks, runs the 10 s grinder
        // bar, then shows the grounds and frees the filter for tamping.
        PlayBeepSound(1);

        Animation anim = ITEM_OBJ[ITEM_FILTER].GetComponent<Animation>();
        Animation anim1 = GameObject.FindGameObjectWithTag("GRINDER_BUTTON").GetComponent<Animation>();

        // Sampling at time 0 before disabling the clip leaves the button at its first frame rather
        // than mid-pulse. The same pattern stops every pulsing button and highlight below.
        anim1["scaleupanddown"].time = 0.0f;
        anim1.Sample();

        anim1["scaleupanddown"].enabled = false;

        GameObject.FindGameObjectWithTag("GRINDER_BUTTON").GetComponent<Collider>().enabled = false;
        aSource.PlayOneShot(grinderSfx, 0.8f);

        timerBarGrinder.SetActive(true);
        yield return new WaitForSeconds(10.0f);
        timerBarGrinder.SetActive(false);

        Instantiate(burstEffect, ITEM_OBJ[ITEM_FILTER].transform.position, Quaternion.identity);

        coffeeFowder.SetActive(true);
        anim.Play("domefilter");

        ITEM_OBJ[ITEM_FILTER].GetComponent<Collider>().enabled = true;
        isReadyTamping = true;
    }

    IEnumerator SetUpFilterToGrinder()
    {
        PlayBeepSound(1);

        Animation anim = ITEM_OBJ[ITEM_FILTER].GetComponent<Animation>();
        anim.Play("SetupFilter");

        yield return new WaitForSeconds(1.4f);

        isGrinderReady = true;

        // The button is armed here only if beans were poured first. Otherwise FillUpBeans arms it
        // later, so the two steps can happen in either order.
        if (isGrinderReady && isReadyBeans)
        {
            Animation anim1 = GameObject.FindGameObjectWithTag("GRINDER_BUTTON").GetComponent<Animation>();
            anim1.Play("scaleupanddown");

            Debug.Log("button grinder " + pointedGameObj);
            // Grinder collider off and button collider on hand pointer input over to the grinder
            // button.
            ITEM_OBJ[ITEM_GRINDER].GetComponent<Collider>().enabled = false;
            grinderButton.GetComponent<Collider>().enabled = true;
        }
    }

    IEnumerator SetUpCup()
    {
        PlayBeepSound(1);

        Animation anim = ITEM_OBJ[ITEM_CUP].GetComponent<Animation>();
        anim.Play("onmachine");

        yield return new WaitForSeconds(1.4f);

        isReadyCup = true;

        // If the filter is already on the machine, the button is armed, and level4ReadyCount is
        // set straight to 3, the value OnMachineButtonClick needs.
        if (isReadyMachine)
        {
            GameObject.FindGameObjectWithTag("MACHINE_BUTTON").GetComponent<Animation>().Play("scaleupanddown");
            GameObject.FindGameObjectWithTag("MACHINE_BUTTON").GetComponent<Collider>().enabled = true;

            level4ReadyCount = 3;
        }
    }

    IEnumerator SetUpFilterToMachine()
    {
        PlayBeepSound(1);

        Animation anim = ITEM_OBJ[ITEM_FILTER].GetComponent<Animation>();

        // Collider off before the animation, so the filter cannot be picked again while it is
        // locked into the machine.
        ITEM_OBJ[ITEM_FILTER].GetComponent<Collider>().enabled = false;
        anim.Play("onmachinetofilter");

        yield return new WaitForSeconds(1.4f);

        isReadyMachine = true;

        // Mirrors SetUpCup: whichever of cup and filter arrives second arms the machine button.
        if (isReadyCup)
        {
            GameObject.FindGameObjectWithTag("MACHINE_BUTTON").GetComponent<Animation>().Play("scaleupanddown");
            GameObject.FindGameObjectWithTag("MACHINE_BUTTON").GetComponent<Collider>().enabled = true;

            level4ReadyCount = 3;
        }
    }
    #endregion
    #endregion

    #region Play Coroutine - When Learning Mode
    #region Play Methods
    void CheckLevelToPlay()
    {
        // Only the pair for the current gameLevel is accepted. Level 4 takes two pairs, filter and
        // cup, in either order. Anything else beeps, returns the item and restores the level's
        // first highlight, and falseCount does not change.
        Debug.Log("CheckLevelToPlay : " + grippedItem + " " + pointedItem);

        if (gameLevel == 1 && grippedItem.Equals("BEANS") && pointedItem.Equals("GRINDER"))
        {
            StartCoroutine(FillUpBeans());
        }
        else if (gameLevel == 2 && grippedItem.Equals("FILTER") && pointedItem.Equals("GRINDER"))
        {
            resetItemHighlight();
            StartCoroutine(FilterToGrinder());
        }
        else if (gameLevel == 3 && grippedItem.Equals("TAMPER") && pointedItem.Equals("FILTER"))
        {
            StartCoroutine(Tamping());
        }
        else if (gameLevel == 4 && grippedItem.Equals("FILTER") && pointedItem.Equals("MACHINE"))
        {
            resetItemHighlight();
            StartCoroutine(SetUpMachine());
        }
        else if (gameLevel == 4 && grippedItem.Equals("CUP") && pointedItem.Equals("MACHINE"))
        {
            resetItemHighlight();
            StartCoroutine(SetUpMachine());
        }
        else if (gameLevel == 5 && grippedItem.Equals("MILK") && pointedItem.Equals("PITCHER"))
        {
            StartCoroutine(FillUpMilk());
        }
        else if (gameLevel == 6 && grippedItem.Equals("PITCHER") && pointedItem.Equals("MACHINE"))
        {
            resetItemHighlight();
            StartCoroutine(Steaming());
        }
        else if (gameLevel == 7 && grippedItem.Equals("PITCHER") && pointedItem.Equals("CUP"))
        {
            StartCoroutine(LatteArt());
        }
        else
        {
            PlayBeepSound(0);
            ResetPosition();
            SetItemHighlight(false, gameLevel);
        }
    }

    /// <summary>
    /// Used by both modes. LevelUpManager does nothing in testing, so the pour only sets
    /// isReadyBeans there.
    /// </summary>
    IEnumerator FillUpBeans()
    {
        PlayBeepSound(1);

        Animation anim = ITEM_OBJ[ITEM_BEANS].GetComponent<Animation>();

        anim.Play("pourinto");

        yield return new WaitForSeconds(1.4f);

        GameObject basket = GameObject.FindGameObjectWithTag("BEANS_BASKET");

        Instantiate(burstEffect, basket.transform.position, Quaternion.identity);

        MeshRenderer beansMesh = basket.GetComponent<MeshRenderer>();
        beansMesh.material = beansBasket;

        LevelUpManager();

        ResetPosition(ITEM_BEANS);
        isReadyBeans = true;

        

        // Testing arms the grinder button here when the filter was seated first. Learning arms it
        // in FilterToGrinder.
        if (gameMode == GameMode.TESTING && isGrinderReady && isReadyBeans)
        {
            Animation anim1 = GameObject.FindGameObjectWithTag("GRINDER_BUTTON").GetComponent<Animation>();
            anim1.Play("scaleupanddown");

            ITEM_OBJ[ITEM_GRINDER].GetComponent<Collider>().enabled = false;
            grinderButton.GetComponent<Collider>().enabled = true;
        }
    }

    /// <summary>
    /// Learning mode needs two calls. The first, a filter dropped on the grinder, seats the filter
    /// and shows the button. The second, a button click with isGrinderReady set, grinds for 1.8 s
    /// and moves level 2 to 3.
    /// </summary>
    IEnumerator FilterToGrinder()
    {
        PlayBeepSound(1);

        Animation anim = ITEM_OBJ[ITEM_FILTER].GetComponent<Animation>();
        Animation anim1 = GameObject.FindGameObjectWithTag("GRINDER_BUTTON").GetComponent<Animation>();

        if (!isGrinderReady)
        {
            anim.Play("SetupFilter");

            yield return new WaitForSeconds(1.4f);

            isGrinderReady = true;

            ITEM_OBJ[ITEM_GRINDER].GetComponent<Collider>().enabled = false;

            anim1.Play("scaleupanddown");
            // The button object is activated as well as its collider, and is deactivated again
            // after grinding.
            grinderButton.SetActive(true);
            grinderButton.GetComponent<Collider>().enabled = true;
        }
        else
        {
            anim1["scaleupanddown"].time = 0.0f;
            anim1.Sample();

            anim1["scaleupanddown"].enabled = false;

            GameObject.FindGameObjectWithTag("GRINDER_BUTTON").GetComponent<Collider>().enabled = false;
            aSource.PlayOneShot(grinderSfx, 0.8f);

            yield return new WaitForSeconds(1.8f);

            Instantiate(burstEffect, ITEM_OBJ[ITEM_FILTER].transform.position, Quaternion.identity);

            coffeeFowder.SetActive(true);
            anim.Play("domefilter");

            ITEM_OBJ[ITEM_FILTER].GetComponent<Collider>().enabled = true;

            grinderButton.SetActive(false);
            LevelUpManager();
        }
    }

    /// <summary>
    /// Learning shows the movie panel for about 9.2 s instead of the tamper animation and leaves
    /// isDoneTamping unset. Testing animates for 1.8 s and sets isDoneTamping, which the filter
    /// needs before it may go to the machine.
    /// </summary>
    IEnumerator Tamping()
    {
        PlayBeepSound(1);

        Animation anim = ITEM_OBJ[ITEM_TAMPER].GetComponent<Animation>();

        if (gameMode == GameMode.LEARNING)
        {
            moviePanel.SetActive(true);

            moviePanel.GetComponent<Animation>().Play("moviepanelon");
            yield return new WaitForSeconds(9.0f);

            moviePanel.GetComponent<Animation>().Play("moviepaneloff");
            yield return new WaitForSeconds(0.2f);

            moviePanel.SetActive(false);
        }
        else
        {
            anim.Play("tamping");
            yield return new WaitForSeconds(1.8f);

            isDoneTamping = true;
        }

        // Both modes end with a burst at the filter, a level step in learning, and the tamper sent
        // home.
        Instantiate(burstEffect, ITEM_OBJ[ITEM_FILTER].transform.position, Quaternion.identity);
        LevelUpManager();
        
        ResetPosition(ITEM_TAMPER);
    }

    /// <summary>
    /// While level4ReadyCount is below 3, each call places the cup or the filter, chosen by
    /// grippedItem, and counts it. The second placement arms the machine button and lifts the count
    /// to 3, so the next call, from the button, brews.
    /// </summary>
    IEnumerator SetUpMachine()
    {
        PlayBeepSound(1);

        GameObject localGameObj = grippedGameObj;//start에서 gameObj는 null이 반환되서, 지역변수에 저장하고 사용
        Animation anim = localGameObj == null ? null : localGameObj.GetComponent<Animation>();
        Animation anim1 = GameObject.FindGameObjectWithTag("MACHINE_BUTTON").GetComponent<Animation>();

        if (level4ReadyCount != 3)
        {
            if (grippedItem.Equals("CUP"))
            {
                ITEM_OBJ[ITEM_CUP].GetComponent<Collider>().enabled = false;
                anim.Play("onmachine");
                yield return new WaitForSeconds(1.4f);

                // isReadyCup keeps a repeated cup placement from counting twice.
                if (!isReadyCup) { level4ReadyCount++; }
                isReadyCup = true;

                ITEM_OBJ[ITEM_CUP].GetComponent<Collider>().enabled = true;
            }
            else
            {
                ITEM_OBJ[ITEM_FILTER].GetComponent<Collider>().enabled = false;
                anim.Play("onmachinetofilter");
                yield return new WaitForSeconds(1.4f);

                level4ReadyCount++;
                // Marking the filter done makes the level 4 highlight that follows point at the
                // cup.
                doneHighlightFilter = true;
                SetItemHighlight(false, 4);
            }


            // For example, filter then cup gives counts 1 and 2. At 2 the button is armed and the
            // count becomes 3.
            if (level4ReadyCount == 2)
            {
                anim1.Play("scaleupanddown");
                GameObject.FindGameObjectWithTag("MACHINE_BUTTON").GetComponent<Collider>().enabled = true;

                level4ReadyCount++;
            }
        }
        else
        {
            anim1["scaleupanddown"].time = 0.0f;
            anim1.Sample();

            anim1["scaleupanddown"].enabled = false;

            GameObject.FindGameObjectWithTag("MACHINE_BUTTON").GetComponent<Collider>().enabled = false;

            // In learning, this moves level 4 to 5 when brewing starts, before the 8.2 s wait.
            // Testing only shows the coffee bar during the same wait.
            LevelUpManager();

            Instantiate(steamEffect, ITEM_OBJ[ITEM_CUP].transform.position, Quaternion.identity);

            if (gameMode == GameMode.LEARNING)
            {
                yield return new WaitForSeconds(8.2f);
            }
            else
            {
                timerBarCoffee.SetActive(true);
                yield return new WaitForSeconds(8.2f);
                timerBarCoffee.SetActive(false);
            }

            Instantiate(burstEffect, ITEM_OBJ[ITEM_CUP].transform.position, Quaternion.identity);

            // isReadyEspresso lets the testing latte-art drop succeed, and the cup becomes
            // clickable again.
            isReadyEspresso = true;
            ITEM_OBJ[ITEM_CUP].GetComponent<Collider>().enabled = true;
        }
    }

    /// <summary>
    /// Pours for 1.8 s, hides the MILK_FULL object, sends the carton home and sets isReadyMilk,
    /// which testing needs before the pitcher may go to the machine.
    /// </summary>
    IEnumerator FillUpMilk()
    {
        PlayBeepSound(1);

        Animation anim = ITEM_OBJ[ITEM_MILK].GetComponent<Animation>();

        anim.Play("fillthemilk");

        yield return new WaitForSeconds(1.8f);

        Instantiate(burstEffect, ITEM_OBJ[ITEM_PITCHER].transform.position, Quaternion.identity);

        LevelUpManager();

        GameObject.FindGameObjectWithTag("MILK_FULL").SetActive(false);

        ResetPosition(ITEM_MILK);
        isReadyMilk = true;
    }

    /// <summary>
    /// Works in two phases like FilterToGrinder. With isSteamReady false, it moves the pitcher to
    /// the wand and arms the steam button. OnMachineSteamButtonClick sets the flag and calls again
    /// to run the steam.
    /// </summary>
    IEnumerator Steaming()
    {
        PlayBeepSound(1);

        Animation anim = ITEM_OBJ[ITEM_PITCHER].GetComponent<Animation>();

        GameObject gameObj = GameObject.FindGameObjectWithTag("MACHINE_STEAM_BUTTON");
        Animation anim1 = gameObj.GetComponent<Animation>();

        if (!isSteamReady)
        {
            anim.Play("steaming");

            yield return new WaitForSeconds(1.6f);

            gameObj = GameObject.FindGameObjectWithTag("MACHINE_STEAM_BUTTON");

            anim1.Play("scaleupanddown");
            ITEM_OBJ[ITEM_MACHINE].GetComponent<Collider>().enabled = false;
            gameObj.GetComponent<Collider>().enabled = true;
        }
        else
        {
            anim1["scaleupanddown"].time = 0.0f;
            anim1.Sample();

            anim1["scaleupanddown"].enabled = false;

            gameObj.GetComponent<Collider>().enabled = false;

            Instantiate(steamEffect, ITEM_OBJ[ITEM_PITCHER].transform.position, Quaternion.identity);
            
            // Learning waits 8.2 s. Testing shows a 20 s bar and only then sets isReadyLatteArt.
            if (gameMode == GameMode.LEARNING)
            {
                yield return new WaitForSeconds(8.2f);
            }
            else
            {
                timerBarSteam.SetActive(true);
                yield return new WaitForSeconds(20.0f);
                timerBarSteam.SetActive(false);

                isReadyLatteArt = true;
            }

            Instantiate(burstEffect, ITEM_OBJ[ITEM_MACHINE].transform.position, Quaternion.identity);
            // In learning, this moves level 6 to 7, so the pitcher is highlighted again for the
            // cup.
            LevelUpManager();

            ITEM_OBJ[ITEM_PITCHER].GetComponent<Collider>().enabled = true;
        }
    }

    /// <summary>
    /// Plays vClip on the movie panel for about 9.2 s, then bursts at the cup.
    /// </summary>
    IEnumerator LatteArt()
    {
        PlayBeepSound(1);

        Animation anim = ITEM_OBJ[ITEM_PITCHER].GetComponent<Animation>();

        moviePanel.GetComponent<VideoPlayer>().clip = vClip;

        moviePanel.SetActive(true);

        moviePanel.GetComponent<Animation>().Play("moviepanelon");
        yield return new WaitForSeconds(9.0f);

        moviePanel.GetComponent<Animation>().Play("moviepaneloff");
        yield return new WaitForSeconds(0.2f);

        moviePanel.SetActive(false);

        Instantiate(burstEffect, ITEM_OBJ[ITEM_CUP].transform.position, Quaternion.identity);

        // Learning moves level 7 to 8, which starts GameComplete. Testing finishes the run here
        // instead.
        if (gameMode == GameMode.LEARNING)
        {
            LevelUpManager();
        }
        else
        {
            latteArt.SetActive(true);
            Animation anim1 = ITEM_OBJ[ITEM_CUP].GetComponent<Animation>();

            // Stops the clock, so Update freezes the displayed time, which is then shown in red.
            isTimerOn = false;
            timerText.color = Color.red;
            anim1.Play("complete");

            yield return new WaitForSeconds(1.8f);

            resultsPanel.SetActive(true);

            // Needs a GuidePanelMgr on this same GameObject. It receives the final time and the
            // mistake count.
            GetComponent<GuidePanelMgr>().OnTextResults(1, currentTime, falseCount);
            timerPanel.SetActive(false);

            mainButton.GetComponent<Animation>().Play("scaleupanddown");

            // Uses a raw SendMessage, so no page sound plays with the return message.
            SendMessage("OnTextChange", "RETURNMSG", SendMessageOptions.DontRequireReceiver);
        }

        ResetPosition(ITEM_PITCHER);
    }

    /// <summary>
    /// Learning finale, started by LevelUpManager at level 8. It shows the latte art, plays the
    /// cup's complete animation, locks the cup and pulses the main button.
    /// </summary>
    IEnumerator GameComplete()
    {
        latteArt.SetActive(true);
        Animation anim = ITEM_OBJ[ITEM_CUP].GetComponent<Animation>();
        anim.Play("complete");

        yield return new WaitForSeconds(1.8f);

        ITEM_OBJ[ITEM_CUP].GetComponent<Collider>().enabled = false;
        mainButton.GetComponent<Animation>().Play("scaleupanddown");

        SendMessage("OnTextChange", "RETURNMSG", SendMessageOptions.DontRequireReceiver);
    }

    void LevelUpManager()
    {
        // Testing never uses levels, because the flags drive it instead.
        if (gameMode == GameMode.TESTING) { return; }

        // Every finished learning step ends here: the level rises, its announcement is sent, and
        // the highlight moves to the new level's first item. For example, after FillUpMilk at
        // level 5, level 6 is announced and the pitcher is highlighted.
        gameLevel++;
        SendTextMessage("LEARNING_LEVEL_" + gameLevel);

        SetItemHighlight(false, gameLevel);

        if (gameLevel == 8)
            StartCoroutine(GameComplete());
    }
    #endregion
    #endregion

    #region Etc
    /// <summary>
    /// Stops the current highlight first. With isCatch false, it highlights the item to pick up at
    /// level. With isCatch true, called on a grip, it highlights where the held item should go.
    /// </summary>
    private void SetItemHighlight(bool isCatch, int level)
    {
        Debug.Log(isCatch + ", " + level);
        resetItemHighlight();

        if (!isCatch)
        {
            switch (level)
            {
                case 1:
                    curHighlightObj = ITEM_OBJ[ITEM_BEANS];
                    highlightedTag = "highlight_BEANS";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;

                case 2:
                    curHighlightObj = ITEM_OBJ[ITEM_FILTER];
                    highlightedTag = "highlight_FILTER";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;

                case 3:
                    curHighlightObj = ITEM_OBJ[ITEM_TAMPER];
                    highlightedTag = "highlight_TAMPER";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;

                case 4:
                    // Level 4 highlights the filter until it is placed, then the cup.
                    if (!doneHighlightFilter)
                    {
                        curHighlightObj = ITEM_OBJ[ITEM_FILTER];
                        highlightedTag = "highlight_FILTER";
                        curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    }
                    else
                    {
                        curHighlightObj = ITEM_OBJ[ITEM_CUP];
                        highlightedTag = "highlight_CUP";
                        curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    }

                    break;

                case 5:
                    curHighlightObj = ITEM_OBJ[ITEM_MILK];
                    highlightedTag = "highlight_MILK";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;

                case 6:
                    curHighlightObj = ITEM_OBJ[ITEM_PITCHER];
                    highlightedTag = "highlight_PITCHER";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;

                case 7:
                    curHighlightObj = ITEM_OBJ[ITEM_PITCHER];
                    highlightedTag = "highlight_PITCHER";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;
            }
        }
        else
        {
            // A grip moves the highlight only when the held item is the highlighted one. Gripping
            // anything else leaves no highlight, since the reset above already stopped it. This
            // branch switches on gameLevel, not on level.
            if (curHighlightObj == null || !grippedGameObj.tag.Equals(curHighlightObj.tag)) { return; }

            switch (gameLevel)
            {
                case 1:
                    curHighlightObj = ITEM_OBJ[ITEM_GRINDER];
                    highlightedTag = "highlight_GRINDER";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;

                case 2:
                    curHighlightObj = ITEM_OBJ[ITEM_GRINDER];
                    highlightedTag = "highlight_GRINDER2";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;

                case 3:
                    curHighlightObj = ITEM_OBJ[ITEM_FILTER];
                    highlightedTag = "highlight_FILTER";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;

                case 4:
                    // Filter and cup both go to the machine but use different highlight clips on
                    // it.
                    if (grippedGameObj.tag.Equals("FILTER"))
                    {
                        curHighlightObj = ITEM_OBJ[ITEM_MACHINE];
                        highlightedTag = "highlight_MACHINE";
                        curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    }
                    else if (grippedGameObj.tag.Equals("CUP"))
                    {
                        curHighlightObj = ITEM_OBJ[ITEM_MACHINE];
                        highlightedTag = "highlight_MACHINE2";
                        curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    }
                    break;

                case 5:
                    curHighlightObj = ITEM_OBJ[ITEM_PITCHER];
                    highlightedTag = "highlight_PITCHER";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;

                case 6:
                    curHighlightObj = ITEM_OBJ[ITEM_MACHINE];
                    highlightedTag = "highlight_MACHINE3";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;

                case 7:
                    curHighlightObj = ITEM_OBJ[ITEM_CUP];
                    highlightedTag = "highlight_CUP";
                    curHighlightObj.GetComponent<Animation>().Play(highlightedTag);
                    break;
            }
        }
    }

    void resetItemHighlight()
    {
        // Rewinds highlightedTag to its first frame, samples that pose and disables the clip.
        // curHighlightObj is kept, so calling again repeats the same stop.
        if (curHighlightObj == null) { return; }

        Animation anim = curHighlightObj.GetComponent<Animation>();

        anim[highlightedTag].time = 0.0f;
        anim.Sample();

        anim[highlightedTag].enabled = false;
    }
    #endregion

    #region Enumerators
    /// <summary>
    /// The stored menu values 1 to 3 map to these names in Start, not the ordinals 0 to 2. LEARNING
    /// is the default GameMode.
    /// </summary>
    public enum GameMenu { ESPRESSO, LATTE, AMERICANO };
    public enum GameMode { LEARNING, TESTING };
    public enum E_LEARNINGMODE { SHOW_COFFEE_STUFF = 0 };
    #endregion
}
