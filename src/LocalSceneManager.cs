/*
 * Runs the start menu. On Start it resets the player's position and heading, resolves the UI
 * language and saves it, and picks a controller model and animation for the connected headset. The
 * player first chooses a drink, which is stored under "gamemenu" and, after a short delay, swaps
 * the menu panel for the mode panel. The mode choice is stored under "gamemode" and loads the
 * scene for the drink chosen earlier, so OnClickMenuBtn has to come first or gameMenu keeps its
 * default LATTE.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LocalSceneManager : MonoBehaviour
{
    enum GameMode { LEARNING = 0, TESTING };
    GameMode gameMode;

    enum GameMenu { LATTE = 0, AMERICANO };
    GameMenu gameMenu;

    public GameObject menuGroup, modeGroup;

    public AudioClip selectClip;
    public AudioSource aSource;

    private SceneLoader sLoader;

    public Text menuTextBody, modeTextBody;

    /// <summary>
    /// A value of 2 forces English, 1 forces Korean, and any other value keeps the system-language
    /// result.
    /// </summary>
    public int debug_language;

    public Text controller_text;
    public GameObject controller;

    /// <summary>
    /// 1 for Korean, 0 otherwise; it starts at 0, so any non-Korean system language gives English.
    /// </summary>
    int lang_korea;
    // Use this for initialization
    void Start()
    {
        Vector3 startPosition = new Vector3(0f, 0f, 0f);
        GameObject.FindGameObjectWithTag("Player").transform.position = startPosition;
        Quaternion startRotation = GameObject.FindGameObjectWithTag("Player").transform.rotation;
        // Keeps pitch and roll but zeroes yaw, so the player faces the scene's forward direction.
        startRotation = Quaternion.Euler(new Vector3(startRotation.eulerAngles.x, 0f, startRotation.eulerAngles.z));
        GameObject.FindGameObjectWithTag("Player").transform.rotation = startRotation;

        sLoader = GameObject.FindGameObjectWithTag("SCENELOADER").GetComponent<SceneLoader>();

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            lang_korea = 1;
        }

        if(debug_language == 2)
        {
            lang_korea = 0;
        }
        else if(debug_language == 1)
        {
            lang_korea = 1;
        }

        // Saved so that GuidePanelMgr, which reads the "language" key, shows text in the same
        // language.
        PlayerPrefs.SetInt("language", lang_korea);
        PlayerPrefs.Save();

        if (lang_korea == 1)
        {
            menuTextBody.text = "커피를 만드는 방법을 알아봅시다. \n만들어 볼 메뉴를 선택하세요.";
            controller_text.text = "트리거 버튼을 사용하세요.";
        }
        else
        {
            menuTextBody.text = "Let's make some Coffee.\nPlease select a menu to create.";
            controller_text.text = "Please, Use trigger button.";
        }

        // This local variable shadows the controller field, which is why the field is reached
        // through this.controller below.
        OVRInput.Controller controller = OVRInput.GetConnectedControllers();

        // Runs only when a left or right tracked remote is connected; otherwise no controller
        // animation plays.
        if ((controller & OVRInput.Controller.LTrackedRemote) != OVRInput.Controller.None || (controller & OVRInput.Controller.RTrackedRemote) != OVRInput.Controller.None)
        {
            if(OVRPlugin.productName == "Oculus Go")
            {
                GameObject.FindGameObjectWithTag("GEARVR_CONTROLLER").SetActive(false);
                GameObject.FindGameObjectWithTag("OCULUS_GO_CONTROLLER").SetActive(true);

                this.controller.GetComponent<Animation>().Play("oculusgo_controller");
            }
            else
            {
                this.controller.GetComponent<Animation>().Play("gearvr_controller");
            }
        }

    }

    public void OnClickMenuBtn(int menu)
    {
        Debug.Log("menu : " + menu);
        aSource.PlayOneShot(selectClip, 1f);

        // Values other than 1 and 2 leave gameMenu unchanged, but they are still saved below.
        switch(menu)
        {
            case 1: 
                {
                    gameMenu = GameMenu.LATTE;
                }
                break;
            case 2:
                {
                gameMenu = GameMenu.AMERICANO;
                }
                break;

        }

        PlayerPrefs.SetInt("gamemenu", menu);
        PlayerPrefs.Save();

        // The coroutine waits 0.2 s before swapping the panels.
        StartCoroutine(ChangeGroup());
    }

    public void OnClickModeBtn(int mode)
    {
        Debug.Log("mode : " + mode);
        aSource.PlayOneShot(selectClip, 1f);

        PlayerPrefs.SetInt("gamemode", mode);
        PlayerPrefs.Save();

        // Picks the scene from the drink chosen in OnClickMenuBtn; the mode is only written to
        // PlayerPrefs and does not affect the scene choice.
        switch (gameMenu)
        {
            case GameMenu.LATTE:
                {
                    sLoader.LoadScene("scLatteTest");
                }
                break;

            case GameMenu.AMERICANO:
                {
                    sLoader.LoadScene("scEspresso");
                }
                break;
        }       
    }

    IEnumerator ChangeGroup()
    {
        yield return new WaitForSeconds(0.2f);
        menuGroup.SetActive(false);

        modeGroup.SetActive(true);

        if (lang_korea == 1)
        {
            modeTextBody.text = "모드를 선택하세요.\n학습 완료 후 테스트 하시는 것을 추천드립니다.";
        }
        else
        {
            modeTextBody.text = "Please select a mode.\nWe recommend that you testing after completing the learning.";
        }
    }
}
