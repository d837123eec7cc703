/*
 * Drives the guide panel's text and the end-of-run results screen, in Korean or English. Start
 * caches the Text components of the title and body objects and reads the saved "language"
 * preference once, and both text methods then branch on that flag. OnTextChange maps a key string
 * to a fixed title and body pair, or shows the return-to-menu tag. OnTextResults writes a
 * completion summary, turns the elapsed time plus a per-error penalty into a 1 to 5 star rating,
 * repaints the five star images and shows the particles on a full score. Both text methods rely on
 * Start having run, because the Text references and the language flag are only set there.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuidePanelMgr : MonoBehaviour
{
    /// <summary>
    /// Objects whose Text components become title and body in Start; each must carry a Text
    /// component, or the cached reference is null.
    /// </summary>
    public GameObject titleText, bodyText;
    /// <summary>
    /// Cached in Start and written by every guide case in OnTextChange except RETURNMSG.
    /// </summary>
    private Text title, body;
    /// <summary>
    /// Receives the completion summary from OnTextResults; its last assignment wins.
    /// </summary>
    public Text resultsBody;
    /// <summary>
    /// The two sprites swapped onto the star images: the first points slots get the full one and
    /// the remaining slots get the empty one.
    /// </summary>
    public Sprite star_full, star_empty;
    /// <summary>
    /// Activated only when OnTextResults awards 5 points; nothing in this class deactivates it
    /// again.
    /// </summary>
    public GameObject particles;
    /// <summary>
    /// True when the saved language preference is 1; it selects the Korean branch in both
    /// OnTextResults and OnTextChange.
    /// </summary>
    private bool lang_korea;

    /// <summary>
    /// Marker object that only the RETURNMSG key shows, together with its text.
    /// </summary>
    public GameObject return_tag;
    public Text return_tag_text;

    /// <summary>
    /// Five star images, indexed 0 to 4 by OnTextResults; every slot must be assigned and carry an
    /// Image component.
    /// </summary>
    public GameObject[] star = new GameObject[5];

	// Use this for initialization
	void Start ()
    {
        // The Text components are looked up once here rather than on each text change.
        title = titleText.GetComponent<Text>();
        body = bodyText.GetComponent<Text>();

        // Reads the value LocalSceneManager saves under "language". A value of 1 selects Korean;
        // any other value, including the default 0 when the key is missing, selects English.
        int language_mode = PlayerPrefs.GetInt("language", 0);
        if(language_mode == 1)
        {
            lang_korea = true;
        }
        else
        {
            lang_korea = false;
        }
    }
	
	/// <summary>
	/// Writes the summary, scores the run and paints the stars. The displayed time is the raw
	/// value, formatted before any penalty is added; each false action then adds 10 seconds to the
	/// time used for scoring. Menu 1 uses thresholds of 50, 60, 70 and 80 seconds, and any other
	/// menu value uses 60, 70, 80 and 90, so points always lands between 1 and 5. Example: menu 1,
	/// time 42.3 and falseCount 1 shows "42.30" but scores 52.3, which is under 60 and gives 4
	/// stars.
	/// </summary>
	public void OnTextResults(int menu, float time, int falseCount)
    {
        if (lang_korea == true)
        {
            resultsBody.text = "결과 입니다." + time + " " + falseCount;
            // f2 formats with exactly two decimals, so 7.5 shows as 7.50; the decimal separator
            // follows the current culture.
            string convert_time = time.ToString("f2");
            resultsBody.text = "수고 하셨습니다. \n걸린 시간은 " + convert_time + "초,\n오동작 횟수는 " + falseCount + "회 입니다.\n최종 별점은";
            // The penalty is applied after formatting, so the message shows only the measured
            // time. Example: 55.0 s with 2 false actions scores as 75.0.
            time = time + (falseCount*10);
        }
        else
        {
            resultsBody.text = "This is the result." + time + " " + falseCount;
            // Formatted before the penalty below, as in the Korean branch.
            string convert_time = time.ToString("f2");
            resultsBody.text = "Thank you for your completion. \nThe time it took " + convert_time + "seconds, \nThe number of malfunctions is " + falseCount + "\nAnd the final rating is";
            // Same 10-second penalty per false action as the Korean branch, so both languages
            // score a run identically.
            time = time + (falseCount * 10);
        }

        // Every branch below assigns a value from 1 to 5, so the star loops never receive 0 from
        // this method.
        int points = 0;

        // Menu 1 has thresholds 10 seconds tighter than any other menu value. For instance, a
        // scored 65 s earns 3 stars on menu 1 but 4 stars elsewhere.
        if (menu == 1)
        {
            if (time < 50)
            {
                // Below 50 scored seconds; for example 40 s with no false actions, or 30 s with
                // one.
                points = 5;
            }
            else if (time < 60)
            {
                points = 4;
            }
            else if (time < 70)
            {
                points = 3;
            }
            else if (time < 80)
            {
                points = 2;
            }
            else
            {
                // Anything at or above 80 scored seconds, however large the penalty, still earns 1
                // star rather than 0.
                points = 1;
            }
        }
        else
        {
            // Any menu value other than 1, including 0 or a negative number, uses this more
            // lenient table.
            if (time < 60)
            {
                points = 5;
            }
            else if (time < 70)
            {
                points = 4;
            }
            else if (time < 80)
            {
                points = 3;
            }
            else if (time < 90)
            {
                points = 2;
            }
            else
            {
                // At or above 90 scored seconds the floor is also 1 star.
                points = 1;
            }
        }

        //별점 표시
        for (int i = 0; i < points; ++i)
        {
            // Fills slots 0 through points-1; with points 3 that means slots 0, 1 and 2.
            star[i].GetComponent<Image>().sprite = star_full;
        }
        // Counts down from the last slot to points and empties the rest; with points 3 it empties
        // slots 4 and 3, and with points 5 it runs zero times. Together the two loops repaint all
        // five slots, so stars from an earlier result never linger.
        for (int i = 4; i >= points; --i)
        {
            star[i].GetComponent<Image>().sprite = star_empty;
        }

        //파티클 표시
        if (points == 5)
        {
            // Only a full 5-star result shows the particles.
            particles.SetActive(true);
        }
    }

    /// <summary>
    /// Sets the panel text for a key string. Keys that match no case leave title and body as they
    /// were, and RETURNMSG shows only the return tag, leaving title and body untouched. Matching is
    /// case-sensitive, because a C# switch on a string compares ordinally.
    /// </summary>
    void OnTextChange(string name)
    {
        // Logs every key received, including keys that match no case.
        Debug.Log("OnTextChange : " + name);

        // Both shot glass keys collapse to SHOT before the switch, so they share one description.
        if(name.Equals("SHOT1")|| name.Equals("SHOT2"))
        {
            name = "SHOT";
        }

        // The flag was fixed in Start, so changing the preference later has no effect until Start
        // runs again.
        if (lang_korea == true)
        {
            // Korean texts; the English switch below handles the same set of keys.
            switch (name)
            {
                // LEARNING and TESTING describe the two modes; the keys from MACHINE through MUG
                // describe individual objects on the table.
                case "LEARNING":
                    {
                        title.text = "장비소개";
                        body.text = "테이블 위의 여러가지 물건들을 선택하여 용도를 확인해 보세요. 충분히 학습 후 아래 버튼을 누르면 교육을 시작합니다.";
                    }
                    break;

                case "TESTING":
                    {
                        title.text = "테스트 시작";
                        body.text = "가이드가 없습니다. 자유롭게 선택한 메뉴를 완성해 보세요.";
                    }
                    break;

                case "MACHINE":
                    {
                        title.text = "커피머신";
                        body.text = "높은 압력으로 빠른 시간 내에 커피를 추출하는 장비, 추출 방식별 종류로 캡슐, 포드, 반자동, 전자동이 있음";
                    }
                    break;

                case "GRINDER":
                    {
                        title.text = "그라인더";
                        body.text = "원두를 가루로 분쇄해 주는 장비, 바로 분쇄한 원두로 커피를 추출하면, 향이 좋고 맛있는 커피를 즐길 수 있음";
                    }
                    break;

                case "CUP":
                    {
                        title.text = "커피잔";
                        body.text = "매장내에서는 세라믹 유리잔을 사용하지만 테이크아웃 컵을 선호하는 경우도 있음, 손님에게 문의 후 준비";
                    }
                    break;

                case "MILK":
                    {
                        title.text = "우유";
                        body.text = "카페라떼를 만들기 위해 데운 우유를 사용, 카페라떼는 이탈리아어로 '우유커피'를 뜻함";
                    }
                    break;

                case "PITCHER":
                    {
                        title.text = "스팀피쳐";
                        body.text = "우유를 데워주기위한 동작인 스티밍시에 우유를 담는 용도, 재질은 온도전도율이 높은 스테인리스도 되어있음";
                    }
                    break;

                case "FILTER":
                    {
                        title.text = "포터필터";
                        body.text = "분쇄된 커피를 담아 반자동 커피머신의 그룹헤드에 장착하기 위한 기구로 원두가 담긴 바스켓 필터를 끼우는 홀더";
                    }
                    break;

                case "BEANS":
                    {
                        title.text = "커피원두";
                        body.text = "커피나무의 열매, 열매 속의 씨앗, 그 씨앗을 박피·건조하여 만든 생두, 생두를 볶은 것을 커피 원두라고 함";
                    }
                    break;
                case "TAMPER":
                    {
                        title.text = "템퍼";
                        body.text = "포터필터에 담겨진 분쇄된 커피를 다지는 도구. 탬핑을 약하게 하면 빨리 투과되고 세게 하면 천천히 투과되어 더 진한 맛이 추출된다.";
                    }
                    break;
                case "SHOT":
                    {
                        title.text = "샷 글라스";
                        body.text = "커피 머신에서 진하게 뽑아낸 에스프레소 한모금(약 30ml) 분량을 담을 수 있는 유리잔. 아메리카노에는 두개의 샷을 사용하기도 함";
                    }
                    break;
                case "DISHCLOTH":
                    {
                        title.text = "극세사 행주";
                        body.text = "사용한 포터필터의 찌꺼기를 털어내고 물기를 깨끗이 닦기위해 전용 행주를 사용함, 보통 린넨이나 극세사 행주를 사용하고 항상 청결하게 관리하야 한다.";
                    }
                    break;
                case "MUG":
                    {
                        title.text = "머그 잔";
                        body.text = "아메리카노를 담기위한 머그잔, 테이크아웃 컵의 종이 냄새 방지 및 커피 온도 유지를 위해서 매장내에서는 예열된 머그잔을 사용한다.";
                    }
                    break;

                // LEARNING_START and LEARNING_STARTING open the guided session, then
                // LEARNING_LEVEL_1 to 8 give the latte steps in order.
                case "LEARNING_START":
                    {
                        title.text = "교육 시작";
                        body.text = "가이드를 잘 보고 따라해 보세요, 물건을 잡을 때는 컨트롤러의 '잡기' 버튼을 누른 상태로 움직입니다. 컨트롤러를 가까이 응시해 보세요.";
                    }
                    break;

                case "LEARNING_STARTING":
                    {
                        title.text = "교육 시작";
                        body.text = "그럼 교육을 시작합니다.";
                    }
                    break;

                case "LEARNING_LEVEL_1":
                    {
                        title.text = "원두 보충";
                        body.text = "커피 원두 봉투를 집어 그라인더에 원두를 보충하세요.";
                    }
                    break;

                case "LEARNING_LEVEL_2":
                    {
                        title.text = "원두 분쇄";
                        body.text = "포터필터를 그라인더에 장착 후, 그라인더의 동작 버튼을 누르세요. 원두가 부드럽게 갈려 집니다.";
                    }
                    break;

                case "LEARNING_LEVEL_3":
                    {
                        title.text = "템핑";
                        body.text = "테이블위의 템퍼를 사용하여 포터필터에 채워진 커피 가루를 템핑하세요. 커피 추출 시 농도를 조절할 수 있습니다.";
                    }
                    break;

                case "LEARNING_LEVEL_4":
                    {
                        title.text = "커피 추출";
                        body.text = "템핑된 포터필터를 커피머신의 그룹헤드에 장착 후, 커피 잔을 아래에 받친 상태로 머신의 추출 버튼을 누르세요. ";
                    }
                    break;

                case "LEARNING_LEVEL_5":
                    {
                        title.text = "우유 준비";
                        body.text = "우유를 스팀피쳐에 채웁니다. 우유의 양은 피쳐의 반 정도가 적당합니다.";
                    }
                    break;

                case "LEARNING_LEVEL_6":
                    {
                        title.text = "우유 스티밍";
                        body.text = "스팀피쳐를 머신의 스팀 노즐에 위치하고 스팀 버튼을 누르세요. 참고로 노즐은 우유에 살짝 담기게, 스팀 온도는 50~60도가 적당합니다.";
                    }
                    break;

                case "LEARNING_LEVEL_7":
                    {
                        title.text = "스팀 밀크 붓기";
                        body.text = "완성된 스팀 밀크를 추출된 에스프레소가 담긴 커피잔에 부어 주세요. 붓는 과정에서 라떼 아트도 만들 수 있습니다.";
                    }
                    break;

                case "LEARNING_LEVEL_8":
                    {
                        title.text = "라떼 완성";
                        body.text = "라뗴를 완성했습니다. 참 쉽죠? 라떼는 스팀 밀크를 만드는 기술이 중요하니 잊지마세요.";
                    }
                    break;
                // TESTING_START introduces the test. Its text speaks of time and malfunctions
                // being turned into points, the same inputs OnTextResults scores.
                case "TESTING_START":
                    {
                        title.text = "테스트 시작";
                        body.text = "완성까지 걸리는 시간과 오동작을 체크하여 점수로 환산합니다. 그럼 버튼을 누르면 시작합니다.";
                    }
                    break;

                // AMERICANO_LEARNING_LEVEL_1 to 7 are a separate step sequence for the americano,
                // numbered independently of the latte levels.
                case "AMERICANO_LEARNING_LEVEL_1":
                    {
                        title.text = "필터 청소";
                        body.text = "테이블 위의 극세사 행주로 포터 필터를 깨끗이 닦아 주세요, 필터의 불순물이 커피맛을 해칠수 있습니다.";
                    }
                    break;

                case "AMERICANO_LEARNING_LEVEL_2":
                    {
                        title.text = "원두 분쇄";
                        body.text = "포터필터를 그라인더에 위치 후, 그라인더의 동작 버튼을 누르세요. 원두가 부드럽게 갈려 집니다";
                    }
                    break;

                case "AMERICANO_LEARNING_LEVEL_3":
                    {
                        title.text = "템핑";
                        body.text = "테이블위의 템퍼를 사용하여 포터필터에 채워진 커피 가루를 템핑하세요. 커피 추출 시 농도를 조절할 수 있습니다.";
                    }
                    break;

                case "AMERICANO_LEARNING_LEVEL_4":
                    {
                        title.text = "에스프레소 추출";
                        body.text = "템핑된 포터필터를 커피머신의 그룹헤드에 장착 후, 샷 글라스 두개를 아래에 나란히 위치시킨 상태로 머신의 추출 버튼을 누르세요. ";
                    }
                    break;

                case "AMERICANO_LEARNING_LEVEL_5":
                    {
                        title.text = "뜨거운 물 준비";
                        body.text = "머그잔을 커피머신에 위치한 후 뜨거운 물 보충 버튼을 누르세요";
                    }
                    break;

                case "AMERICANO_LEARNING_LEVEL_6":
                    {
                        title.text = "에스프레소 희석";
                        body.text = "추출된 에스프레소를 뜨거운 물이 담긴 머그에 부어 주세요. 샷글라스를 살살 돌려가며 부어주면 진한 크레마가 떠서 더 맛있게 보입니다.";
                    }
                    break;

                case "AMERICANO_LEARNING_LEVEL_7":
                    {
                        title.text = "아메리카노 완성";
                        body.text = "아메리카노는 에스프레소에 쓰이는 원두와 물의 양에 따라 커피맛이 많이 달라지기 때문에 신선하고 좋은 원두를 써야 합니다.";
                    }
                    break;
                // Unlike every other key, this case touches only the return tag and its text, not
                // title or body.
                case "RETURNMSG":
                    return_tag.SetActive(true);
                    return_tag_text.text = "시작 메뉴로 이동합니다.";
                    break;
            }
        }
        else
        {
            // English texts for the same keys as the Korean switch, with the SHOT mapping above
            // applying to both.
            switch (name)
            {
                case "LEARNING":
                    {
                        title.text = "Introduction of equipment";
                        body.text = "Please select various objects on the table and check the usage. After enough learning, press the button below to start training.";
                    }
                    break;

                case "TESTING":
                    {
                        title.text = "Start test";
                        body.text = "Guide is not available. Complete the menu you have chosen freely";
                    }
                    break;

                case "MACHINE":
                    {
                        title.text = "Coffee machine";
                        body.text = "This equipment extracts coffee quickly with high pressure. Capsule, pod, semiautomatic, fully automatic are available for different extraction methods.";
                    }
                    break;

                case "GRINDER":
                    {
                        title.text = "Grinder";
                        body.text = "Equipment that crushes beans with powder. If you extract coffee with crushed beans right now, you can enjoy delicious coffee with good flavor.";
                    }
                    break;

                case "CUP":
                    {
                        title.text = "Coffee cup";
                        body.text = "Ceramic glassware is used within the store, but sometimes a take-out cup is preferred. Please contact the guest and get ready";
                    }
                    break;

                case "MILK":
                    {
                        title.text = "Milk";
                        body.text = "Use steamed milk to make cafe latte, cafe latte means 'milk coffee' in Italian";
                    }
                    break;

                case "PITCHER":
                    {
                        title.text = "Steam pitcher";
                        body.text = "It is used to store milk in steaming, which is an operation to heat milk. The material is stainless steel with high temperature conductivity.";
                    }
                    break;

                case "FILTER":
                    {
                        title.text = "Poterfilter";
                        body.text = "Holder for grinding coffee and putting it in the group head of a semi-automatic coffee machine.";
                    }
                    break;

                case "BEANS":
                    {
                        title.text = "Coffee beans";
                        body.text = "It is called coffee bean, fruit seed, seed in the fruit, peeled and dried seeds, roasted green bean.";
                    }
                    break;
                case "TAMPER":
                    {
                        title.text = "Temper";
                        body.text = "Tools to grind ground coffee in a porter filter. When the tamping is weakened, it permeates quickly and when it is hard, it permeates slowly and extracts a richer taste.";
                    }
                    break;
                case "SHOT":
                    {
                        title.text = "Shot glass";
                        body.text = "A cup of espresso (about 30ml) that can be taken from the coffee machine. Americano also uses two shots.";
                    }
                    break;
                case "DISHCLOTH":
                    {
                        title.text = "Microfiber cloth";
                        body.text = "Use a dedicated dish to wipe away the residue of the used potter filter and wipe off the water, usually using linen or microfibre cloth and always keeping it clean.";
                    }
                    break;
                case "MUG":
                    {
                        title.text = "Mug";
                        body.text = "Use a preheated mug in the store to keep the mug for Americano, avoid paper odor in the take-out cup and keep the coffee temperature.";
                    }
                    break;

                case "LEARNING_START":
                    {
                        title.text = "Start learning";
                        body.text = "Take a good look at the guide and follow the 'catch' button on the controller when you hold something. Look closely at the controller.";
                    }
                    break;

                case "LEARNING_STARTING":
                    {
                        title.text = "Start learning";
                        body.text = "Then start learning.";
                    }
                    break;

                case "LEARNING_LEVEL_1":
                    {
                        title.text = "Bean supplement";
                        body.text = "Pick up the coffee bean bag and add the beans to the grinder.";
                    }
                    break;

                case "LEARNING_LEVEL_2":
                    {
                        title.text = "Bean crushing";
                        body.text = "After attaching the porter filter to the grinder, press the action button of the grinder. The beans are softly grinded.";
                    }
                    break;

                case "LEARNING_LEVEL_3":
                    {
                        title.text = "Temping";
                        body.text = "Temp the coffee powder filled in the porter filter using the temper on the table. You can control the concentration when extracting coffee.";
                    }
                    break;

                case "LEARNING_LEVEL_4":
                    {
                        title.text = "Coffee extract";
                        body.text = "After attaching the tempted porter filter to the group head of the coffee machine, press the machine's eject button with the coffee cup under it. ";
                    }
                    break;

                case "LEARNING_LEVEL_5":
                    {
                        title.text = "Milk preparation";
                        body.text = "Fill the steam feature with milk. The amount of milk is about half that of the feature.";
                    }
                    break;

                case "LEARNING_LEVEL_6":
                    {
                        title.text = "Milk Steaming";
                        body.text = "Place the steam feature on the machine's steam nozzle and press the steam button. For reference, the nozzle should be lightly poured into the milk, and the steam temperature is 50 to 60 degrees.";
                    }
                    break;

                case "LEARNING_LEVEL_7":
                    {
                        title.text = "Steam milk mixing";
                        body.text = "Pour the finished steam milk into the coffee cup containing the extracted espresso. You can also make latte art during the pouring process.";
                    }
                    break;

                case "LEARNING_LEVEL_8":
                    {
                        title.text = "Caffe Latte Completion";
                        // This final latte step, like the final americano step below, appends a
                        // restart prompt that the Korean text for the same key does not include.
                        body.text = "We finished caffe latte. It's easy, is not it? Latte is a technology that makes steam milk, so do not forget.\nPress Restart button to go to start menu.";
                    }
                    break;
                case "TESTING_START":
                    {
                        title.text = "Start test";
                        body.text = "Check the time required for completion and malfunctions, and convert them into points. Then press the button to start.";
                    }
                    break;

                case "AMERICANO_LEARNING_LEVEL_1":
                    {
                        title.text = "Filter cleaning";
                        body.text = "Please clean the porter filter with microfibre cloth on the table, impurities in the filter may harm the taste of the coffee.";
                    }
                    break;

                case "AMERICANO_LEARNING_LEVEL_2":
                    {
                        title.text = "Bean crushing";
                        body.text = "After placing the porter filter on the grinder, press the action button on the grinder. The beans are softly grinded.";
                    }
                    break;

                case "AMERICANO_LEARNING_LEVEL_3":
                    {
                        title.text = "Temping";
                        body.text = "Temp the coffee powder filled in the porter filter using the temper on the table. You can control the concentration when extracting coffee.";
                    }
                    break;

                case "AMERICANO_LEARNING_LEVEL_4":
                    {
                        title.text = "Espresso extract";
                        body.text = "After mounting the tapped porter filter on the group head of the coffee machine, place the two shot glasses side by side and press the eject button on the machine. ";
                    }
                    break;

                case "AMERICANO_LEARNING_LEVEL_5":
                    {
                        title.text = "Hot water preparation";
                        body.text = "Place the mug on the coffee machine and press the Hot water refill button";
                    }
                    break;

                case "AMERICANO_LEARNING_LEVEL_6":
                    {
                        title.text = "Espresso mixing";
                        body.text = "Pour the extracted espresso into a mug containing hot water. If you pour the shot glass gently and pour it, the thick creme will make you feel better.";
                    }
                    break;

                case "AMERICANO_LEARNING_LEVEL_7":
                    {
                        title.text = "Completion of Americano";
                        body.text = "Americano has a lot of coffee flavors depending on the amount of beans and water used in the espresso, so you have to use fresh, good beans.\nPress Restart button to go to start menu.";
                    }
                    break;
                // Same behaviour as the Korean RETURNMSG case, with English text.
                case "RETURNMSG":
                    return_tag.SetActive(true);
                    return_tag_text.text = "Go to start menu";
                    break;
            }
        }
    }
}
