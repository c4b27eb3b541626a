/*
 * Drives the game's main screen. It keeps the money, rap-skill, follower and gold texts current,
 * and runs the five-tab bottom menu that slides up and down. It handles Escape by closing the
 * topmost popup, and it runs timed boosters and the battle cooldown, whose end times are saved as
 * date strings in ObscuredPrefs and read back each second by coroutines. It also draws gacha crew,
 * fills the swipe gage dividers and resets progress when a concert ends. Awake must build arrSlot
 * before Start calls SetMenuSlots. The first SetMenuSlots call also loads jsonDataLanguage, which
 * every localized lookup here reads through element 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NS_BigInteger;
using TMPro;
using EventSystem = UnityEngine.EventSystems.EventSystem;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

public class UIManager : MonoBehaviour {
    /// <summary>
    /// Set by the first UIManager whose Awake runs; a later one does not replace it but still runs
    /// the rest of its own Awake.
    /// </summary>
    public static UIManager instance;

    [Header("EventSystem")]
    [SerializeField] EventSystem eventSystem;
    /// <summary>
    /// Divisor that turns the centimetre threshold below into inches before multiplying by the
    /// screen's dots per inch.
    /// </summary>
    private const float inchToCm = 2.54f;
    /// <summary>
    /// Converted in Awake: 0.5 cm at 320 dpi gives 0.5 × 320 / 2.54 ≈ 62.99, which the int cast
    /// truncates to 62 pixels.
    /// </summary>
    [SerializeField] float dragThresholdCM = 0.5f;

    public Image image_Gradation;

    public TextMeshProUGUI text_Money, text_MoneyAdd;
    public TextMeshProUGUI text_rapSkill;
    public TextMeshProUGUI text_Follower, text_FollowerAdd;
    public TextMeshProUGUI text_Gold, text_GoldAdd;

    // Animation
    public RectTransform parent;
    /// <summary>
    /// Show points this ScrollRect's content at whichever menu viewport is active, so scrolling
    /// always moves the visible list.
    /// </summary>
    public ScrollRect scrollBottom;
    public Camera uiCamera;

    public GetCrew getCrew;

    public RectTransform rt_Top;
    public Image image_ScrollTop;

    public GameObject objMenuTitle;

    [Header("Menu Object")]
    public GameObject panel_Skill;
    public GameObject panel_PopupOption;
    public GameObject objVibeButton;
    public GameObject panel_PopupAchievement;
    public GameObject panel_PopupHipstagram;
    public GameObject panel_PopupBattleResult;
    public GameObject panel_PopupUnlock;
    public GameObject panel_CooldownReset;
    public GameObject panel_Popup;
    public GameObject panel_EventReward;
    public GameObject panel_ADPopup;
    public GameObject panel_EndConcert;
    public GameObject panel_Review;

    public GameObject objBattleButton;
    public GameObject objAchievementButton;
    public GameObject objOptionButton;
    public GameObject objInstagramButton;
    /// <summary>
    /// Indexed by menu number: Show titles 0 to 4 as upgrade, roulette, crew, stage and shop. Awake
    /// reads the first five entries.
    /// </summary>
    public GameObject[] objMenuViewport;

    /// <summary>
    /// One row per menu, holding the Slot components found under that menu's viewport in hierarchy
    /// order. SetMenuSlots pairs slot i with JSON row i.
    /// </summary>
    public Slot[][] arrSlot;

    public TextMeshProUGUI text_MenuTitle;
    /// <summary>
    /// Selection backgrounds for the menu buttons; Click_MenuButton keeps at most one of them
    /// active.
    /// </summary>
    public GameObject[] objMenuBG;
    public Image[] arrImage_Menu;
    public Sprite[] arrSprite_MenuNormal, arrSprite_MenuSelect;
    public Button button_CashShop;
    public GameObject objNewHipstagram, objShopCategoryButtons;

    public GameObject objGatcha;

    public RectTransform rtGradation;
    public RouletteEffect rouletteEffect;

    [Header("Skill Button")]
    public Button_Skill[] arrButtonSkill;

    /// <summary>
    /// The slide coroutine now running, kept so a new slide can stop it first; otherwise two
    /// coroutines would fight over the panel position.
    /// </summary>
    IEnumerator iEnumeratorMoveBottom;

    /// <summary>
    /// Per-menu flag so each menu's JSON is parsed only once; SetMenuSlots sets it.
    /// </summary>
    private bool[] isJsonLoaded;
    /// <summary>
    /// Localized strings for the system language; every lookup uses element 0 as a key-to-text
    /// table.
    /// </summary>
    public JsonData jsonDataLanguage;
    public bool isKorean;

    [Header("EventPopup")]
    public EventPopup eventPopup;

    [Header("MoneyBooster")]
    public GameObject[] arrObjMoneyBooster;
    public TextMeshProUGUI[] arrTextMoneyBooster;

    [Header("AutoBooster")]
    public GameObject objAutoBooster;
    public TextMeshProUGUI textAutoBooster;

    [Header("VS_Image")]
    public Image image_BattleIcon;

    [Header("Gage")]
    public Image image_GageFrame;
    public Sprite[] arrSprite_GageFrame;
    public Image image_GageFill;
    public GridLayoutGroup grid_GageSplit;
    public ParticleSystem ps_GageFull;
    public ParticleSystem ps_GageRush;
    public GameObject obj_GageFullLevel;
    public Image[] arrImage_GageSplit;
    public Sprite[] arrImage_GageLevel;

    [Header("End Concert")]
    public TextMeshProUGUI text_EndConcertCurrentFollowerTitle;
    public TextMeshProUGUI text_EndConcertCurrentFollower;
    public TextMeshProUGUI text_EndConcertTotalFollowerTitle;
    public TextMeshProUGUI text_EndConcertTotalFollower;
    public Button button_EndConcert;
    public TextMeshProUGUI text_EndConcertButtonTitle;
    public TextMeshProUGUI text_EndConcertButtonReward;
    public TextMeshProUGUI text_EndConcertButtonNeedFollower;

    public TextMeshProUGUI text_EndConcertPopupTitle;
    public TextMeshProUGUI text_EndConcertPopupSubtitle;
    public TextMeshProUGUI text_EndConcertPopupFollowerCount;
    public TextMeshProUGUI text_EndConcertPopupGoldCount;
    public TextMeshProUGUI text_EndConcertPopupCancel;
    public TextMeshProUGUI text_EndConcertPopupOk;

    [Header("Review")]
    public TextMeshProUGUI text_ReviewTitle;
    public TextMeshProUGUI text_ReviewCancel;
    public TextMeshProUGUI text_ReviewOk;

    [Header("Effect")]
    public Animator ani_Gotcha;
    public Animator ani_Money;
    public Animator ani_Gold;
    public Animator ani_Follower;

    [Header("MoveText")]
    public Animator ani_MoveText;
    public Image image_MoveText;
    public Sprite[] arrSprite_MoveText;

    [Header("Gotcha")]
    public TextMeshProUGUI text_FirstGotchaFree;

    // CashShop
    [Header("CashShop")]
    public TextMeshProUGUI text_StarterPackageName;
    public TextMeshProUGUI text_StarterPackageDiscription;
    public Button button_StarterPackage;
    public TextMeshProUGUI text_SuperRookie1Name;
    public TextMeshProUGUI text_SuperRookie1Discription;
    public Button button_SuperRookie1;
    public TextMeshProUGUI text_SuperRookie2Name;
    public TextMeshProUGUI text_SuperRookie2Discription;
    public Button button_SuperRookie2;
    public Button button_VIP;
    public TextMeshProUGUI[] text_BuyGold;

    [Header("AD Reward")]
    public GameObject panel_ADReward;
    public TextMeshProUGUI text_ADRewardTitle;
    public TextMeshProUGUI text_ADRewardReward;

    [Header("Exit")]
    public GameObject panel_Exit;
    public TextMeshProUGUI text_ExitTitle;
    public TextMeshProUGUI text_ExitOk;
    public TextMeshProUGUI text_ExitCancel;

    /// <summary>
    /// Gold that ending the concert would pay. SetTextFollower computes it, ShowEndConcertPopup
    /// displays it and EndConcertCoroutine adds it to gold.
    /// </summary>
    int getGoldCountWithEndConcert;
    /// <summary>
    /// Minutes between battles; Click_BattleButton saves a completion time this far ahead.
    /// </summary>
    private readonly int battleCooldownMinutes = 10;
    /// <summary>
    /// Gold cost of a gacha draw once the free draws are used up.
    /// </summary>
    public int gotchaPrice = 150;

    void Awake() {
        if (instance == null) {
            instance = this;
        }

        // Five menus, so objMenuViewport needs at least five entries.
        arrSlot = new Slot[5][];
        for (int i = 0; i < 5; i++) {   // SetSlot 에서 arrSlot 의 값을 사용
            arrSlot[i] = objMenuViewport[i].GetComponentsInChildren<Slot>();
        }

        // One flag per menu, indexed like arrSlot.
        isJsonLoaded = new bool[5];
        
        // The drag threshold is scaled only when an EventSystem is assigned; otherwise its own
        // setting stays.
        if (eventSystem != null) {
            eventSystem.pixelDragThreshold = (int)( dragThresholdCM * Screen.dpi / inchToCm); 
        }

        // The vibration option is shown only on Android.
        objVibeButton.SetActive(Application.platform == RuntimePlatform.Android);
    }

    void Start() {
        // Menus 0 to 3 are loaded up front. The first call also loads jsonDataLanguage, which the
        // lookup further down in Start needs. Menu 4 is loaded the first time Show opens it.
        SetMenuSlots(0);    // 처음에 다 로드해두기
        SetMenuSlots(1);
        SetMenuSlots(2);
        SetMenuSlots(3);
      
        SetTextMoney();
        SetTextFollower();
        SetTextGold(GameManager.instance.gold);
        SetTextRapSkill(GameManager.instance.rapSkill);

        // With no hours given, these calls only resume a saved booster that has not yet expired.
        StartMoneyBooster(0);
        StartMoneyBooster(1);
        // For a non-negative stage factor, -1 keeps the minutes at zero or below, so the saved
        // auto end time is only resumed, never extended.
        StartAutoBooster(-1);
        // Follower changes raised by GameManager refresh the follower texts and the end-concert
        // button through this handler.
        GameManager.instance.eventAddFollower += SetTextFollower;

        // Without ads the top bar is moved to its zero anchored position.
        if(ADManager.Instance.IsNoAds()) {
            SetNoAdsTopPosition();
        }

        text_FirstGotchaFree.text = jsonDataLanguage[0]["FIRST_GOTCHA_FREE"].ToString();
        // The free-first-draw label stays visible only while none of crew 0 to 15 (the range
        // Gatcha draws from) has an upgrade level above zero.
        bool check = true;
        for(int i = 0; i < 16; i++) {
            if (ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", i), 0) > 0) {
                check = false;
                break;
            }
        }
        text_FirstGotchaFree.gameObject.SetActive(check);
    }

    /// <summary>
    /// Each frame, handles taps that close the bottom panel and the Escape key, which closes at
    /// most one thing per press.
    /// </summary>
    void Update() {
        // The panel sits at y 0 when open and at -1065 when closed, so -50 or higher means open or
        // nearly open. Screen y starts at the bottom, so a tap above 57% of the height lands above
        // the panel. Returning early stops the same Escape press from also closing a popup.
        if (parent.anchoredPosition.y >= -50) {
            if ((Input.GetMouseButtonDown(0) && Input.mousePosition.y > Screen.height * 0.57f) || Input.GetKeyDown(KeyCode.Escape)) {
                ShowAndHideBottomPanel(false);
                for (int i = 0; i < objMenuBG.Length; i++) {
                    objMenuBG[i].SetActive(false);
                }
                return;
            }
        }

        // Popups are checked in a fixed priority order. Each is closed by invoking the Button on
        // its own root, so it closes exactly as a tap on it would.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (panel_PopupOption.activeSelf) {
                panel_PopupOption.GetComponent<Button>().onClick.Invoke();
            } else if (panel_PopupHipstagram.activeSelf) {
                panel_PopupHipstagram.GetComponent<Button>().onClick.Invoke();
            } else if (panel_PopupBattleResult.activeSelf) {
                panel_PopupBattleResult.GetComponent<Button>().onClick.Invoke();
            } else if (panel_PopupAchievement.activeSelf) {
                panel_PopupAchievement.GetComponent<Button>().onClick.Invoke();
            } else if (panel_PopupUnlock.activeSelf) {
                panel_PopupUnlock.GetComponent<Button>().onClick.Invoke();
            } else if (panel_ADPopup.activeSelf) {
                panel_ADPopup.GetComponent<Button>().onClick.Invoke();
            } else if (panel_ADReward.activeSelf) {
                panel_ADReward.GetComponent<Button>().onClick.Invoke();
            } else if (panel_CooldownReset.activeSelf) {
                panel_CooldownReset.GetComponent<Button>().onClick.Invoke();
            } else if (panel_EndConcert.activeSelf) {
                panel_EndConcert.GetComponent<Button>().onClick.Invoke();
            } else if (getCrew.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GetCrew")) {
                if(getCrew.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f) {
                    getCrew.GetComponent<Animator>().SetTrigger("Out");
                    if (SoundManager.instance.bgm.mute)
                        SoundManager.instance.MuteBGM(false);
                }
            }
            else if (panel_Exit.activeSelf) {
                panel_Exit.GetComponent<Button>().onClick.Invoke();
            }
            else{
                // With nothing else open, Escape opens the exit confirmation, and its texts are
                // localized each time.
                text_ExitTitle.text = jsonDataLanguage[0]["EXIT_TITLE"].ToString();
                text_ExitCancel.text = jsonDataLanguage[0]["EXIT_CANCEL"].ToString();
                text_ExitOk.text = jsonDataLanguage[0]["EXIT_OK"].ToString();
                panel_Exit.SetActive(true);
            }
        }
    }

    public void SetNoAdsTopPosition() {
        rt_Top.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Formats with group separators, for example 1234567 becomes "1,234,567" under an English
    /// culture. The overload without arguments uses GameManager's money string instead.
    /// </summary>
    public void SetTextMoney(ulong money) {
        text_Money.text = string.Format("{0:n0}", money);
    }

    public void SetTextRapSkill(BigInteger rapSkill) {
        text_rapSkill.text = GameManager.instance.GetMoneyStr(rapSkill);
    }

    public void SetTextMoney() {
        text_Money.text = GameManager.instance.GetMoneyStr(GameManager.instance.money);
    }

    /// <summary>
    /// Refreshes the follower texts, the end-concert button state and the gold that ending the
    /// concert would pay.
    /// </summary>
    public void SetTextFollower() {
        text_Follower.text = GetFollowerStr(GameManager.instance.follower);
        text_EndConcertCurrentFollower.text = text_Follower.text;
        // The lifetime total is saved as a decimal string and parsed back into a BigInteger; it
        // defaults to "0".
        text_EndConcertTotalFollower.text = GetFollowerStr(new BigInteger(ObscuredPrefs.GetString("TotalFollower", "0")));

        // The button is usable only when current followers reach the threshold for the next
        // concert.
        BigInteger needFollower = GetNeedFollower();
        button_EndConcert.interactable = GameManager.instance.follower >= needFollower;
        text_EndConcertButtonNeedFollower.text = string.Format(jsonDataLanguage[0]["NEED_FOLLOWER"].ToString(), GetFollowerStr(needFollower));
        if (button_EndConcert.interactable) {
            // Gold per 1,000 followers, with integer division. Example: 25,000 followers give 25;
            // factor1 0.2 adds 5, factor2 0 adds 0, and Goldx2 adds another 25, for 55 in total.
            int follower = BigInteger.ToInt32(GameManager.instance.follower / 1000);
           
            getGoldCountWithEndConcert = follower 
                + Mathf.RoundToInt(follower * GameManager.instance.stageValue_EndConcertGoldFactor1)
                + Mathf.RoundToInt(follower * GameManager.instance.stageValue_EndConcertGoldFactor2)
                + Mathf.RoundToInt(follower * (ObscuredPrefs.GetBool("Goldx2") ? 1 : 0));
            text_EndConcertButtonReward.text = string.Format("+{0}", getGoldCountWithEndConcert);
        } else {
            getGoldCountWithEndConcert = 0;
        }
    }

    /// <summary>
    /// The threshold starts at 10,000 and grows 15% per completed concert, with integer division at
    /// each step. Example: 0 concerts give 10,000, 1 gives 11,500, 2 gives 13,225 and 3 gives
    /// 15,208.
    /// </summary>
    public BigInteger GetNeedFollower() {
        BigInteger needFollower = 10000;
        int concertCount = ObscuredPrefs.GetInt("ConcertCount", 0);
        for (int i = 0; i < concertCount; i++) {
            needFollower = needFollower * 115 / 100;
        }
        return needFollower;
    }

    /// <summary>
    /// Converts to ulong before formatting, so the value is shown with group separators and no
    /// abbreviation.
    /// </summary>
    public string GetFollowerStr(BigInteger follower) {
        return string.Format("{0:n0}", BigInteger.ToUInt64(follower));
    }

    public void SetTextGold(BigInteger gold) {
        text_Gold.text = GameManager.instance.GetMoneyStr(gold);
    }

    public void SetTextMenuTitle(string strTitle) {
        text_MenuTitle.text = strTitle;
    }

    /// <summary>
    /// Ignored during battle. Tapping the tab that is already selected closes the panel; any other
    /// tab becomes the only one highlighted and opens.
    /// </summary>
    public void Click_MenuButton(int num) {
        if (GameManager.instance.gameType == GAME_TYPE.BATTLE)
            return;
       
        if (objMenuBG[num].activeSelf) {
            objMenuBG[num].SetActive(false);
            arrImage_Menu[num].sprite = arrSprite_MenuNormal[num];
            ShowAndHideBottomPanel(false);
        } else {
            for (int i = 0; i < objMenuBG.Length; i++) {
                objMenuBG[i].SetActive(i == num);
                if (i == num) {
                    arrImage_Menu[i].sprite = arrSprite_MenuSelect[i];
                } else {
                    arrImage_Menu[i].sprite = arrSprite_MenuNormal[i];
                }
            }
            Show(num);
        }
    }

    /// <summary>
    /// Makes menu num the only active viewport, refreshes its slots and title, shows the gacha only
    /// on tab 2 and the end-concert button only on tab 3, then slides the panel up if it is not
    /// fully open.
    /// </summary>
    public void Show(int num) {
        for (int i = 0; i < objMenuViewport.Length; i++) {
            objMenuViewport[i].SetActive(i == num);
            if (i == num) {
                scrollBottom.content = objMenuViewport[i].GetComponent<RectTransform>();
            }
        }

        SetMenuSlots(num);

        switch (num) {
            case 0: SetTextMenuTitle(UIManager.instance.jsonDataLanguage[0]["UPGRADE"].ToString()); break;
            case 1: SetTextMenuTitle(UIManager.instance.jsonDataLanguage[0]["ROULETTE"].ToString()); break;
            case 2: SetTextMenuTitle(UIManager.instance.jsonDataLanguage[0]["CREW"].ToString()); break;
            case 3: SetTextMenuTitle(UIManager.instance.jsonDataLanguage[0]["STAGE"].ToString()); break;
            case 4: SetTextMenuTitle(UIManager.instance.jsonDataLanguage[0]["SHOP"].ToString()); break;
        }
        // The auto-booster marker follows the player's auto flag, which AutoBoosterCoroutine sets
        // and clears.
        objAutoBooster.SetActive(GameManager.instance.playerController.isAuto);
        objGatcha.SetActive(num == 2);
        button_EndConcert.transform.parent.gameObject.SetActive(num == 3);

        // An exact y of 0 means the panel is already open, so no slide or sound plays.
        if (parent.anchoredPosition.y != 0) {
            ShowAndHideBottomPanel(true);
        }
    }

    /// <summary>
    /// Prepares menu menuNum. It restores the camera and player view, loads the menu's JSON on
    /// first use, then activates every slot and calls SetSlot on each in turn.
    /// </summary>
    public void SetMenuSlots(int menuNum) {
        // -1 sets every bit of the mask, so the main camera draws all layers again.
        Camera.main.cullingMask = -1;
        GameManager.instance.playerController.gameObject.SetActive(true);
        panel_Skill.SetActive(true);

        string[] arrFileName = new string[] {
            "/Resources/Upgrade.json"       // 업그레이드 0
            , ""       // 룰렛 1
            , "/Resources/Crew.json"    // 크루 2
            , "/Resources/House.json"
        };

        if (isJsonLoaded[menuNum] == false) {
            // The language table is reloaded inside this block, so it is read again the first time
            // each menu loads. Korean systems get the KR file and all others the EN file.
            isKorean = Application.systemLanguage == SystemLanguage.Korean;
            JsonData json;
            if(isKorean) {
                string jsonString_Language = (Resources.Load("Language_KR") as TextAsset).ToString();
                jsonDataLanguage = JsonMapper.ToObject(jsonString_Language);
            } else {
                string jsonString_Language = (Resources.Load("Language_EN") as TextAsset).ToString();
                jsonDataLanguage = JsonMapper.ToObject(jsonString_Language);
            }
            // Only menus 0 and 2 read data files. Menus 1, 3 and 4 just load the language table
            // and are marked as loaded.
            switch (menuNum) {
                case 0:
                    string jsonString = (Resources.Load("Upgrade") as TextAsset).ToString();
                    json = JsonMapper.ToObject(jsonString);
                    for (int i = 0; i < json.Count; i++) {
                        // Row i fills slot i, so the menu needs at least as many slots as the file
                        // has rows. Each slot must be a Slot_StatUpgrade; otherwise the as-cast
                        // gives null and reading data throws.
                        UpgradeData data = (arrSlot[menuNum][i] as Slot_StatUpgrade).data;
                        data.num = int.Parse(json[i]["Num"].ToString());
                        data.maxLevel = int.Parse(json[i]["MaxLevel"].ToString());
                        // Titles come from keys built from the row index, for example
                        // MENU0_SLOT3_TITLE for row 3.
                        data.title = jsonDataLanguage[0][string.Format("MENU0_SLOT{0}_TITLE", i)].ToString();
                        data.subTitle = jsonDataLanguage[0][string.Format("MENU0_SLOT{0}_SUBTITLE", i)].ToString();
                        data.basePrice = new BigInteger(json[i]["BasePrice"].ToString());
                        data.baseValue = float.Parse(json[i]["BaseValue"].ToString());
                        data.priceFactor = float.Parse(json[i]["PriceFactor"].ToString());
                        data.valueFactor = float.Parse(json[i]["ValueFactor"].ToString());
                    }
                    break;
                case 2:
                    jsonString = (Resources.Load("Crew") as TextAsset).ToString();
                    json = JsonMapper.ToObject(jsonString);
                    for (int i = 0; i < json.Count; i++) {
                        CrewData data = (arrSlot[menuNum][i] as Slot_CrewUpgrade).crewData;
                        data.num = int.Parse(json[i]["Num"].ToString());
                        data.maxLevel = int.Parse(json[i]["MaxLevel"].ToString());
                        data.title = jsonDataLanguage[0][string.Format("MENU2_SLOT{0}_TITLE", i)].ToString();
                        data.subTitle = jsonDataLanguage[0][string.Format("MENU2_SLOT{0}_SUBTITLE", i)].ToString();
                        data.basePrice = int.Parse(json[i]["BasePrice"].ToString());
                        data.baseValue = float.Parse(json[i]["BaseValue"].ToString());
                        data.priceRiseAmount = float.Parse(json[i]["PriceRiseAmount"].ToString());
                        data.riseValue = float.Parse(json[i]["RiseValue"].ToString());
                    }
                    break;
            }

            // Marked even for menus without a data file, so the language table is not reloaded for
            // them again.
            isJsonLoaded[menuNum] = true;
        }

        // Every slot is activated first, then SetSlot receives each slot's position in its menu.
        for (int i = 0; i < arrSlot[menuNum].Length; i++) {
            arrSlot[menuNum][i].gameObject.SetActive(true);
        }

        for (int i = 0; i < arrSlot[menuNum].Length; i++) {
            arrSlot[menuNum][i].SetSlot(i);
        }
    }

    /// <summary>
    /// Plays the scroll sound and starts a fresh slide. Opening shows the title and scroll-top
    /// image at once; closing resets all five tab sprites, so arrImage_Menu needs at least five
    /// entries.
    /// </summary>
    public void ShowAndHideBottomPanel(bool show) {
        if (show) {
            SoundManager.instance.Play("sound_effect_scroll_up");
            objMenuTitle.SetActive(true);
            image_ScrollTop.enabled = true;
        } else {
            SoundManager.instance.Play("sound_effect_scroll_down");
            for (int i = 0; i < 5; i++) {
                arrImage_Menu[i].sprite = arrSprite_MenuNormal[i];
            }
        }

        // A slide still running is stopped, so a quick open after a close is not undone by the
        // closing coroutine.
        if (iEnumeratorMoveBottom != null) {
            StopCoroutine(iEnumeratorMoveBottom);
            iEnumeratorMoveBottom = null;
        }
        iEnumeratorMoveBottom = ShowAndHideBottomPanelCoroutine(show);
        StartCoroutine(iEnumeratorMoveBottom);
    }

    /// <summary>
    /// Eases the panel to y 0 (open) or -1065 (closed) over 0.5 s, then snaps it there. Closing
    /// hides the panel's extras at once, and its viewports after two more seconds.
    /// </summary>
    IEnumerator ShowAndHideBottomPanelCoroutine(bool show) {
        float time = 0;
        Vector2 targetPos = new Vector2(0, show ? 0 : -1065);
        while (time < 0.5f) {
            time += Time.deltaTime;
            // Each frame covers deltaTime × 8 of the remaining distance; at 60 fps that is about
            // 13% per frame. Because of this easing, the snap after the loop is needed.
            parent.anchoredPosition = Vector3.Lerp(parent.anchoredPosition, targetPos, Time.deltaTime * 8);
            yield return null;
        }
        parent.anchoredPosition = targetPos;
        if (!show) {
            objGatcha.SetActive(false);
            button_EndConcert.transform.parent.gameObject.SetActive(false);
            objMenuTitle.SetActive(false);
            image_ScrollTop.enabled = false;
        }

        // If another slide starts during this wait, StopCoroutine cancels this one, so viewports
        // that Show has just activated are not switched off.
        yield return new WaitForSeconds(2f);
        if (!show) {
            for (int i = 0; i < objMenuViewport.Length; i++) {
                objMenuViewport[i].SetActive(false);
            }
        }
        iEnumeratorMoveBottom = null;
    }

    public void Click_SkillButton(int num) {
        arrButtonSkill[num].Press(0);
    }

    /// <summary>
    /// Closing happens 0.3 s after the click through Invoke. PopupOut then shuts every popup, not
    /// just the one clicked, and sets the game time factor back to 1.
    /// </summary>
    public void Click_PopupOut() {
        Invoke("PopupOut", 0.3f);
    }
    void PopupOut() {
        panel_PopupOption.SetActive(false);
        panel_PopupAchievement.SetActive(false);
        panel_PopupHipstagram.SetActive(false);
        eventPopup.gameObject.SetActive(false);
        panel_PopupBattleResult.SetActive(false);
        panel_PopupUnlock.SetActive(false);
        panel_CooldownReset.SetActive(false);
        panel_Popup.SetActive(false);
        panel_EventReward.SetActive(false);
        panel_ADPopup.SetActive(false);
        panel_EndConcert.SetActive(false);
        panel_Review.SetActive(false);
        panel_ADReward.SetActive(false);
        panel_Exit.SetActive(false);
        GameManager.instance.SetTimeFactor(1);
    }

    public void SetNewHipstagramIcon(bool active) {
        objNewHipstagram.SetActive(active);
    }

    /// <summary>
    /// Refreshes the money text once a second until the coroutine is stopped.
    /// </summary>
    IEnumerator SetMoneyTextCoroutine() {
        while(true) {
            SetTextMoney();
            yield return new WaitForSeconds(1f);
        }
    }


    /// <summary>
    /// 0 shows an interstitial; any other value shows a rewarded video whose callback only writes a
    /// log line.
    /// </summary>
    public void ShowAD(int n) {
        if (n == 0) {
            ADManager.Instance.ShowInterstitialAd();
        } else {
            ADManager.Instance.ShowRewardedVideo(Callback_RewardAD);
        }
    }

    public void Callback_RewardAD() {
        Debug.Log("Reward AD Callback !!");
    }

    /// <summary>
    /// Opens the battle result popup and hands it the totals to display.
    /// </summary>
    public void ShowBattleResult(BigInteger money, int gold, int kill, int[] skill) {
        panel_PopupBattleResult.SetActive(true);
        panel_PopupBattleResult.GetComponent<BattleResult>().SetText(money, gold, kill, skill);
    }

    // hour = 0 :: 그냥 시작만    /    hour > 0 :: Material 먹었을떄 종료시간 셋팅
    public void StartMoneyBooster(int num, int hour = 0 ) {
        // End times are stored as DateTime strings per booster number and default to
        // DateTime.MinValue when never set.
        DateTime endTime = DateTime.Parse(ObscuredPrefs.GetString(string.Format("MoneyBooster{0}EndTime", num), DateTime.MinValue.ToString()));
        // An expired booster restarts from now, while a running one is extended. Example: 30
        // minutes left plus 2 hours gives 2 h 30 min.
        if(hour > 0) {            
            if (endTime.Subtract(DateTime.Now).TotalSeconds < 0) {
                endTime = DateTime.Now.AddHours(hour);
            } else {
                endTime = endTime.AddHours(hour);
            }
            ObscuredPrefs.SetString(string.Format("MoneyBooster{0}EndTime", num), endTime.ToString());
        }
        // Nothing runs when no time was ever saved or the saved time has passed.
        if (endTime == DateTime.MinValue) return;
        if (endTime.Subtract(DateTime.Now).TotalSeconds < 0)   return;
        // The marker's active state shows a coroutine is already running. That coroutine re-reads
        // the saved end time every second, so an extension reaches it without starting a second
        // one.
        if (arrObjMoneyBooster[num].activeSelf == false) {
            arrObjMoneyBooster[num].SetActive(true);
            StartCoroutine(MoneyBoosterCoroutine(num));
        }
    }

    /// <summary>
    /// Doubles the normal (0) or gold (any other number) money factor until the saved end time
    /// passes, then sets it back to 1 and hides the marker.
    /// </summary>
    IEnumerator MoneyBoosterCoroutine(int num) {
        var oneSec = new WaitForSeconds(1);


        if (num == 0) {
            GameManager.instance.playerController.normalMoneyBoosterFactor = 2;
        }
        else {
            GameManager.instance.playerController.goldMoneyBoosterFactor = 2;
        }
        while (true) {
            DateTime endTime = DateTime.Parse(ObscuredPrefs.GetString(string.Format("MoneyBooster{0}EndTime", num), DateTime.MinValue.ToString()));
            // Shows the Hours and Minutes parts of the time left, for example 1 h 5 min 30 s as
            // "01:05".
            arrTextMoneyBooster[num].text = string.Format("{0:D2}:{1:D2}", endTime.Subtract(DateTime.Now).Hours, endTime.Subtract(DateTime.Now).Minutes);
            yield return oneSec;
            // The check comes after the one-second wait, so the display can show 00:00 briefly
            // before the booster ends.
            if (endTime.Subtract(DateTime.Now).TotalSeconds < 0) {
                if (num == 0) {
                    GameManager.instance.playerController.normalMoneyBoosterFactor = 1;
                } else {
                    GameManager.instance.playerController.goldMoneyBoosterFactor = 1;
                }
                arrObjMoneyBooster[num].SetActive(false);
                yield break;
            }
        }
    }

    /// <summary>
    /// Works like StartMoneyBooster, for the auto-swipe booster, with minutes instead of hours.
    /// </summary>
    public void StartAutoBooster(int minute = 0) {
        DateTime endTime = DateTime.Parse(ObscuredPrefs.GetString("AutoBoosterEndTime", DateTime.MinValue.ToString()));
        // The stage factor is an integer multiplier; 30 minutes with factor 2 becomes 60.
        minute *= GameManager.instance.stageValue_AutoSwipeTimeFactor;
        if (minute > 0) {            
            if (endTime.Subtract(DateTime.Now).TotalSeconds < 0) {
                endTime = DateTime.Now.AddMinutes(minute);
            }
            else {
                endTime = endTime.AddMinutes(minute);
            }
            ObscuredPrefs.SetString("AutoBoosterEndTime", endTime.ToString());
        }
        if (endTime == DateTime.MinValue) return;
        if (endTime.Subtract(DateTime.Now).TotalSeconds < 0) return;
        // The marker's active state guards against a second coroutine; the running one re-reads
        // the saved end time each second.
        if (objAutoBooster.activeSelf == false) {
            objAutoBooster.SetActive(true);
            StartCoroutine(AutoBoosterCoroutine());
        }
    }

    /// <summary>
    /// Keeps the player's auto flag on until the saved end time passes, then clears it and hides
    /// the marker.
    /// </summary>
    IEnumerator AutoBoosterCoroutine() {
        var oneSec = new WaitForSeconds(1);
        GameManager.instance.playerController.isAuto = true;
        while (true) {
            DateTime endTime = DateTime.Parse(ObscuredPrefs.GetString("AutoBoosterEndTime", DateTime.MinValue.ToString()));
            // Shows the Minutes and Seconds parts of the time left, so 1 h 5 min 9 s reads
            // "05:09".
            textAutoBooster.text = string.Format("{0:D2}:{1:D2}", endTime.Subtract(DateTime.Now).Minutes, endTime.Subtract(DateTime.Now).Seconds);

            yield return oneSec;
            if (endTime.Subtract(DateTime.Now).TotalSeconds < 0) {
                GameManager.instance.playerController.isAuto = false;
                objAutoBooster.SetActive(false);
                yield break;
            }
        }
    }

    /// <summary>
    /// Sets the height of viewport 2; a width delta of 0 leaves its width to its anchors.
    /// </summary>
    public void SetShopHeight(int height) {
        objMenuViewport[2].GetComponent<RectTransform>().sizeDelta = new Vector2(0, height);
    }

    /// <summary>
    /// Opens the ad popup offering a skill cooldown reset for the given skill number.
    /// </summary>
    public void ShowCooldownReset(int skillNum) {
        panel_ADPopup.SetActive(true);
        panel_ADPopup.GetComponent<ADPopup>().Set(jsonDataLanguage[0]["AD_TITLE"].ToString(), jsonDataLanguage[0]["AD_MESSAGE_SKILL"].ToString(), AD_REWARD_TYPE.SKILL, skillNum);
    }

    /// <summary>
    /// Fills the battle icon from 0 to 1 across the cooldown, using the saved press and completion
    /// times.
    /// </summary>
    IEnumerator BattleCooldownCoroutine() {
        DateTime completeTime = DateTime.Parse(ObscuredPrefs.GetString("BattleCooltime", DateTime.MinValue.ToString()));
        DateTime pressedTime = DateTime.Parse(ObscuredPrefs.GetString("BattlePressedTime", DateTime.MinValue.ToString()));
        float time = 0;
        // Total length of the cooldown; for a 10-minute cooldown this is 600 s.
        float totalTime = (float)completeTime.Subtract(pressedTime).TotalSeconds;
        while (time >= 0) {
            time = (float)completeTime.Subtract(DateTime.Now).TotalSeconds;
            // With 150 s left of 600, the fill is 1 - 150 / 600 = 0.75. The loop ends once the
            // time left goes negative, and time starts at 0 so the first pass runs.
            image_BattleIcon.fillAmount = 1 - time / totalTime;
            yield return null;
        }
    }

    public void Click_BattleButton() {
        // During the entry cooldown the button offers the ad reset (4 = battle entry cooldown).
        if (IsBattleCooldown()) {
            panel_CooldownReset.SetActive(true);
            panel_CooldownReset.GetComponent<CooldownReset>().Set(4);
            return;
        }

        // SetBattle reports whether a battle started; the cooldown is recorded only in that case.
        if (GameManager.instance.SetBattle()) {
            // SetNormal shows these again when the battle ends.
            objBattleButton.SetActive(false);
            objInstagramButton.SetActive(false);
            panel_Skill.SetActive(false);
            // Both times are saved as strings. IsBattleCooldown and BattleCooldownCoroutine parse
            // them back.
            ObscuredPrefs.SetString("BattlePressedTime", DateTime.Now.ToString());
            ObscuredPrefs.SetString("BattleCooltime", DateTime.Now.AddMinutes(battleCooldownMinutes).ToString());
            StartCoroutine(BattleCooldownCoroutine());
        }
    }

    /// <summary>
    /// True while the saved completion time is now or in the future. The MinValue default makes it
    /// false when no battle was ever recorded.
    /// </summary>
    bool IsBattleCooldown() {
        DateTime completeTime = DateTime.Parse(ObscuredPrefs.GetString("BattleCooltime", DateTime.MinValue.ToString()));
        return completeTime.Subtract(DateTime.Now).TotalSeconds >= 0;
    }

    /// <summary>
    /// Fills the icon and sets both saved times to MinValue, so IsBattleCooldown returns false.
    /// </summary>
    public void ResetBattleCooldown() {
        image_BattleIcon.fillAmount = 1;
        ObscuredPrefs.SetString("BattlePressedTime", DateTime.MinValue.ToString());
        ObscuredPrefs.SetString("BattleCooltime", DateTime.MinValue.ToString());
    }

    /// <summary>
    /// The message goes into the first TextMeshProUGUI found under the popup.
    /// </summary>
    public void ShowPopup(string message) {
        panel_Popup.SetActive(true);
        panel_Popup.GetComponentInChildren<TextMeshProUGUI>().text = message;
    }

    /// <summary>
    /// The reward popup opens 0.5 s after this call, through the coroutine below.
    /// </summary>
    public void ShowEventReward(EventData.RewardValue value, BigInteger price, Sprite sprite) {
        StartCoroutine(ShowEventRewardCoroutine(value, price, sprite));
    }

    IEnumerator ShowEventRewardCoroutine(EventData.RewardValue value, BigInteger price, Sprite sprite) {
        yield return new WaitForSeconds(0.5f);
        panel_EventReward.SetActive(true);
        panel_EventReward.GetComponent<EventReward>().Set(value, price, sprite);
    }

    /// <summary>
    /// Overload for plain int counts; the one below passes a BigInteger count to the same popup.
    /// </summary>
    public void ShowADPopup(string title, string message, AD_REWARD_TYPE type, int count = 0) {
        panel_ADPopup.SetActive(true);
        panel_ADPopup.GetComponent<ADPopup>().Set(title, message, type, count);
    }

    public void ShowADPopup(string title, string message, AD_REWARD_TYPE type, BigInteger count) {
        panel_ADPopup.SetActive(true);
        panel_ADPopup.GetComponent<ADPopup>().Set(title, message, type, count);
    }

    /// <summary>
    /// Shows splitCount - 1 dividers for splitCount segments, so 4 segments use dividers 0 to 2.
    /// Every divider's level badge is hidden and shrunk to 0.1 scale for SetGageSplitOn.
    /// </summary>
    public void SetGageSplit(int splitCount) {
        for(int i = 0; i < arrImage_GageSplit.Length; i++) {
            arrImage_GageSplit[i].transform.GetChild(1).gameObject.SetActive(false);
            arrImage_GageSplit[i].transform.GetChild(1).localScale = new Vector3(0.1f, 0.1f, 1);
            arrImage_GageSplit[i].gameObject.SetActive(i < splitCount - 1);
        }

        float width = grid_GageSplit.GetComponent<RectTransform>().sizeDelta.x;
        // 4 segments space dividers at 22% of the grid width, and 10 segments at 38 units; any
        // other count keeps the previous spacing.
        switch (splitCount) {
            case 4:
                grid_GageSplit.spacing = new Vector2(width * 0.22f, 0);
                break;
            case 10:
                grid_GageSplit.spacing = new Vector2(38, 0);
                break;
        }
    }

    /// <summary>
    /// Lights divider splitCount once and returns true; it returns false if that divider's badge is
    /// already showing. SetGageSplit clears the badges again.
    /// </summary>
    public bool SetGageSplitOn(int splitCount, string swipeLevel, bool isShowParticle = true) {
        if (arrImage_GageSplit[splitCount].transform.GetChild(1).gameObject.activeSelf)
            return false;
        
        arrImage_GageSplit[splitCount].GetComponentInChildren<ParticleSystem>().Play();
        arrImage_GageSplit[splitCount].transform.GetChild(1).gameObject.SetActive(true);
        arrImage_GageSplit[splitCount].transform.GetChild(1).GetComponent<Image>().sprite = arrImage_GageLevel[0];
        Vector3 pos = arrImage_GageSplit[splitCount].transform.position;
      
        // Level S uses badge sprite 3 and always emits 15 gold particles. B uses sprite 1 with 10
        // normal particles, A uses sprite 2 with 20, and any other level keeps sprite 0 with 5.
        // Normal particles appear only when isShowParticle is true.
        if (swipeLevel.CompareTo("S") == 0) {
            arrImage_GageSplit[splitCount].transform.GetChild(1).GetComponent<Image>().sprite = arrImage_GageLevel[3];
            ParticleSystem ps = PoolManager.instance.ActivateObject("GoldMoneyParticle", pos, null).GetComponent<ParticleSystem>();
            // Each pooled burst gets a fresh random seed, so consecutive bursts differ.
            ps.randomSeed = (uint)UnityEngine.Random.Range(0, Int32.MaxValue);
            ps.Emit(15);
        } else {
            int count = 5;
            switch (swipeLevel) {
                case "B":
                    count = 10;
                    arrImage_GageSplit[splitCount].transform.GetChild(1).GetComponent<Image>().sprite = arrImage_GageLevel[1];
                    break;
                case "A":
                    count = 20;
                    arrImage_GageSplit[splitCount].transform.GetChild(1).GetComponent<Image>().sprite = arrImage_GageLevel[2];
                    break;
            }
            if (isShowParticle) {
                ParticleSystem ps = PoolManager.instance.ActivateObject("NormalMoneyParticle", pos, null).GetComponent<ParticleSystem>();
                ps.randomSeed = (uint)UnityEngine.Random.Range(0, Int32.MaxValue);
                ps.Emit(count);
            }
        }
        // Resizes the badge image to the pixel size of the sprite chosen above.
        arrImage_GageSplit[splitCount].transform.GetChild(1).GetComponent<Image>().SetNativeSize();
        return true;
    }

    /// <summary>
    /// Spends a free draw or gotchaPrice gold, picks a crew member by rarity band, then unlocks or
    /// adds cards to that crew member and plays the reveal.
    /// </summary>
    public void Gatcha() {
        // Free draws default to 1, so the first draw costs no gold. With too little gold the
        // method returns before anything changes.
        int gotcha = ObscuredPrefs.GetInt("Gotcha", 1);
        if (gotcha > 0) {
            gotcha--;
            ObscuredPrefs.SetInt("Gotcha", gotcha);
        }
        else {
            if (GameManager.instance.gold < gotchaPrice) {
                return;
            } else {
                GameManager.instance.gold -= gotchaPrice;
            }
        }
        ani_Gotcha.SetTrigger("Effect");
        int num = 0;
        // Random.Range with ints excludes its upper bound. Under 0.03 (3%) picks crew 14 or 15,
        // under 0.18 (15%) picks 9 to 13, and the remaining 82% picks 0 to 8, uniformly within
        // each band.
        float random = UnityEngine.Random.value;
        if (random < 0.03f) {
            num = UnityEngine.Random.Range(14, 16);
        } else if (random < 0.18f) {
            num = UnityEngine.Random.Range(9, 14);
        } else {
            num = UnityEngine.Random.Range(0, 9);
        }
        int level = ObscuredPrefs.GetInt(string.Format("Crew{0}UpgradeLevel", num), 0);
        int card = ObscuredPrefs.GetInt(string.Format("Crew{0}CardCount", num), 0);
        // One card normally, two with the stage's double-EXP probability.
        int count = UnityEngine.Random.value < GameManager.instance.stageValue_CrewEXPx2Percent ? 2 : 1;
        // A locked crew member (level 0) is unlocked at level 1 and gains no cards; an unlocked
        // one gains the drawn cards.
        if(level == 0) {
            ObscuredPrefs.SetInt(string.Format("Crew{0}UpgradeLevel", num), level + 1);
        } else {
            ObscuredPrefs.SetInt(string.Format("Crew{0}CardCount", num), card + count);
        }

        // The reveal receives the level and card count from before this draw, plus the number of
        // cards drawn.
        getCrew.Set(num, level, card, count);
        objGatcha.GetComponent<Gotcha>().Set();
        text_FirstGotchaFree.gameObject.SetActive(false);
        // The music stays muted until Update dismisses the reveal and unmutes it.
        SoundManager.instance.MuteBGM(true);
        SoundManager.instance.Play("Stay_Sting");
    }

    public void StartRouletteCooldownCoroutine(DateTime completeTime, Image image_Cooldown, int getGold) {
        StartCoroutine(RouletteCooldownCoroutine(completeTime, image_Cooldown, getGold));
    }

    /// <summary>
    /// For the countdown, adds getGold to the per-swipe gold bonus and shows a third booster
    /// marker. At the end it subtracts the same amount and refreshes roulette slots 2 and 9, so
    /// menu 1 needs at least ten slots.
    /// </summary>
    IEnumerator RouletteCooldownCoroutine(DateTime completeTime, Image image_Cooldown, int getGold ) {
        var oneSec = new WaitForSeconds(1);
        arrObjMoneyBooster[2].SetActive(true);
        // The cooldown image shows while the countdown runs, so Slot_Roulette.SetCooltime does not
        // start it twice.
        image_Cooldown.gameObject.SetActive(true);

        // Each call adds and later removes only its own amount, so overlapping effects add up and
        // unwind separately.
        GameManager.instance.rouletteValue_GetGoldOnSwipe += getGold;
        
        (arrSlot[1][2] as Slot_Roulette).SetButton();
        (arrSlot[1][9] as Slot_Roulette).SetButton();
        while (true) {
            arrTextMoneyBooster[2].text = string.Format("{0:D2}:{1:D2}", completeTime.Subtract(DateTime.Now).Minutes, completeTime.Subtract(DateTime.Now).Seconds);
            // The effect lasts 60 s (Slot_Roulette.SetEffect).
            image_Cooldown.fillAmount = (float)completeTime.Subtract(DateTime.Now).TotalSeconds / 60f;
            // The fill is the time left out of 60 s; 45 s left gives 0.75.
            yield return oneSec;
            // The check follows the one-second wait, as in the booster coroutines.
            if (completeTime.Subtract(DateTime.Now).TotalSeconds < 0) {
                arrObjMoneyBooster[2].SetActive(false);
                image_Cooldown.gameObject.SetActive(false);

                GameManager.instance.rouletteValue_GetGoldOnSwipe -= getGold;
                (arrSlot[1][2] as Slot_Roulette).SetButton();
                (arrSlot[1][9] as Slot_Roulette).SetButton();
                yield break;
            }
        }
    }

    /// <summary>
    /// The gold shown comes from the last SetTextFollower run, so that must have run since
    /// followers last changed.
    /// </summary>
    public void ShowEndConcertPopup() {
        panel_EndConcert.SetActive(true);
        text_EndConcertPopupTitle.text = jsonDataLanguage[0]["ENDCONCERT_TITLE"].ToString();
        text_EndConcertPopupSubtitle.text = jsonDataLanguage[0]["ENDCONCERT_SUBTITLE"].ToString();
        text_EndConcertPopupFollowerCount.text = GetFollowerStr(GameManager.instance.follower);
        text_EndConcertPopupGoldCount.text = getGoldCountWithEndConcert.ToString();
        text_EndConcertPopupCancel.text = jsonDataLanguage[0]["ENDCONCERT_POPUP_CANCEL"].ToString();
        text_EndConcertPopupOk.text = jsonDataLanguage[0]["ENDCONCERT_TITLE"].ToString();
    }

    public void ShowReviewPopup() {
        panel_Review.SetActive(true);
        text_ReviewTitle.text = jsonDataLanguage[0]["REVIEW_TITLE"].ToString();
        text_ReviewCancel.text = jsonDataLanguage[0]["REVIEW_CANCEL"].ToString();
        text_ReviewOk.text = jsonDataLanguage[0]["REVIEW_OK"].ToString();
    }

    /// <summary>
    /// Starts the ending sequence that pays the concert gold and resets progress.
    /// </summary>
    public void Click_EndConcert() {
        StartCoroutine(EndConcertCoroutine());
    }

    public void Restore() {
        IapManager.Instance.RestorePurchases();
    }

    /// <summary>
    /// Numbers 0 to 3 open fixed external pages; 2 opens this app's store page through the market
    /// scheme with Application.identifier. Any other number does nothing.
    /// </summary>
    public void Click_SettingLinkButton(int num) {
        switch(num) {
            case 0:
                Application.OpenURL("https://social.example/studio/");
                break;
            case 1:
                Application.OpenURL("https://video.example/channel/studio");
                break;
            case 2:
                Application.OpenURL("market://details?id=" + Application.identifier);
                break;
            case 3:
                Application.OpenURL("https://store.example/apps/dev?id=0000000000000000000");
                break;
        }
    }

    /// <summary>
    /// Plays the ending, pays the concert gold, then starts a new run. Followers, money and stat
    /// levels reset to stage-based start values, gacha tickets are added, and the concert count
    /// rises, which raises the next follower threshold by 15%.
    /// </summary>
    IEnumerator EndConcertCoroutine() {
        GameManager.instance.objEnding.SetActive(true);
        // Toggles tab 3. It closes that tab when it is the selected one, as it is whenever Show
        // has made the end-concert button visible.
        Click_MenuButton(3);
        SoundManager.instance.MuteBGM(true);
        // After 3.5 s, the loop below waits for a tap before triggering the second ending
        // animation, then eight more seconds pass.
        yield return new WaitForSeconds(3.5f);
        while (true) {
            if (Input.GetMouseButtonDown(0)) {
                GameManager.instance.objEnding.GetComponent<Animator>().SetTrigger("Ending2");
                break;
            }
            yield return null;
        }
        yield return new WaitForSeconds(8);

        // Pays the amount SetTextFollower computed before the concert ended.
        GameManager.instance.gold += getGoldCountWithEndConcert;
        // 골드 2배는 이번 공연에만
        ObscuredPrefs.SetBool("Goldx2", false);
        // Starting followers and money are two stage values plus a crew skill bonus.
        GameManager.instance.follower = GameManager.instance.stageValue_EndConcertStartFollower1 
            + GameManager.instance.stageValue_EndConcertStartFollower2 + GameManager.instance.crewSkill_StartFollower;
        GameManager.instance.money = GameManager.instance.stageValue_EndConcertStartMoney1 
            + GameManager.instance.stageValue_EndConcertStartMoney2 + GameManager.instance.crewSkill_StartMoney;
        GameManager.instance.gotcha += GameManager.instance.stageValue_EndConcertGatchaTicket;

        GameManager.instance.SetCrew(true);
        GameManager.instance.objEnding.SetActive(false);
        // The review request appears only after the first concert, while the saved count is still
        // 0.
        int concertCount = ObscuredPrefs.GetInt("ConcertCount", 0);
        if (concertCount == 0) {
            ShowReviewPopup();
        }
        ObscuredPrefs.SetInt("ConcertCount", ++concertCount);
        // Each stat slot's saved level is set to the stage's start level. SetMenuSlots then
        // refreshes menu 0, so the slots show the reset levels.
        for (int i = 0; i < arrSlot[0].Length; i++) {
            ObscuredPrefs.SetInt(string.Format("Stat{0}UpgradeLevel", i), GameManager.instance.stageValue_EndConcertStartUpgradeLevel);
        }
        SetMenuSlots(0);
        // The rap skill is the sum of the reset levels of stats 0–6 again.
        GameManager.instance.rapSkill = GameManager.instance.stageValue_EndConcertStartUpgradeLevel * (arrSlot[0].Length - 4);

        //촬영 돈 복구        
        for (int i = 0; i < instance.arrSlot[1].Length; i++) {
            // Every slot in the roulette menu must carry a Slot_Roulette, because each one's count
            // is reset here.
            instance.arrSlot[1][i].GetComponent<Slot_Roulette>().ResetCount();
        }

        // The music mute follows the BGM preference, which defaults to on.
        SoundManager.instance.MuteBGM(!ObscuredPrefs.GetBool("BGM", true));
    }

    /// <summary>
    /// Starts only from the animator's Empty state, so a text already moving is not restarted. It
    /// picks a random sprite, sizes it to that sprite and plays a random "hey" sound.
    /// </summary>
    public void PlayMoveText() {
        if(ani_MoveText.GetCurrentAnimatorStateInfo(0).IsName("Empty")) {
            image_MoveText.sprite = arrSprite_MoveText[UnityEngine.Random.Range(0, arrSprite_MoveText.Length)];
            image_MoveText.SetNativeSize();
            ani_MoveText.SetTrigger("Move");
            SoundManager.instance.PlayRandom("hey", false);
        }
    }

    /// <summary>
    /// Quits the application.
    /// </summary>
    public void Exit() {
        Application.Quit();
    }
}
