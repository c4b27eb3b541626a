/*
 * Builds a whole game scene graph in code and keeps the built objects and buttons in public
 * fields, so a driver can press buttons and read values without loading a scene file. The
 * constructor creates cameras, the audience and the manager objects first. It then runs
 * BuildSound, BuildWorld, BuildUI and BuildPools in that order, and the order matters: BuildPools
 * reads ui.text_Gold, which BuildUI creates and moves. Small helpers create objects and wire
 * listeners, and Fill uses reflection to put blank placeholders into serialized fields still left
 * null. Canvas and Prefabs are static roots that are created when first needed and shared by every
 * build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The host's part: builds in code the scene that Unity would have loaded (objects, components,
/// references, serialized values and blank placeholder art), then loads it.
/// </summary>
public class Scene
{
    /// <summary>
    /// The main camera draws the world and the UI camera draws on top of it; both are kept so the
    /// driver can reach them.
    /// </summary>
    public Camera mainCamera, uiCamera;
    public GameManager gameManager;
    public UIManager ui;
    public PlayerController player;
    public BackgroundController background;
    public Opening opening;
    public GameObject map;
    public House[] houses;
    public StageSelect[] stages;
    public HouseCameraController mapCamera;
    public Hipstagram hipstagram;
    public FlyMoney flyMoney;
    public CashShop cashShop;
    public Slot_GoldShop[] goldShop;
    /// <summary>
    /// Buttons the driver can press directly through onClick; ClickTo has already wired each one to
    /// its game handler.
    /// </summary>
    public Button battleButton, optionButton, hipstagramButton, achievementButton, mapButton, mapCloseButton, restoreButton, endConcertOk, exitOk, adOk, cooldownResetAd, unlockBuy;
    public Button[] menuButtons, eventChoices, linkButtons;
    public Button_Option[] options;
    public DropTheBeat dropTheBeat;
    public particleColorChanger colorChanger;
    public Slot_Achievement achievement;

    /// <summary>
    /// The assembly that holds the engine's Component type; Blank uses it to tell engine
    /// components, which it creates, from game scripts, which it leaves null.
    /// </summary>
    static readonly Assembly engine = typeof(Component).Assembly;

    /// <summary>Destroys the running scene, builds this one and loads it (Awake, OnEnable).</summary>
    public static Scene Load()
    {
        // Reset runs before the constructor and Load runs after it, so every object built below
        // already exists when Host.Load is called.
        Host.Reset();
        var scene = new Scene();
        Host.Load();
        return scene;
    }

    Scene()
    {
        var cam = Obj("Main Camera");
        // Camera.main finds a camera by the MainCamera tag, so this tag is what makes this camera
        // the main one.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        mainCamera = cam.AddComponent<Camera>();
        // The CameraController gets its camera here, and BuildWorld later hands this same
        // controller to the player through GetComponent.
        Add<CameraController>(cam).cam = mainCamera;
        uiCamera = Add<Camera>(Obj("UI Camera"));
        uiCamera.transform.position = new Vector3(0, 0, -10);
        // A camera with a higher depth renders after one with a lower depth, so UI drawn by this
        // camera (depth 1) goes over the main camera's default 0; the map camera uses depth 2.
        uiCamera.depth = 1;
        var eventSystem = Add<EventSystem>(Obj("EventSystem"));

        var audience = Add<AudienceManager>(Obj("AudienceManager"));
        // Ten audience levels with eight members each; for example, level 2, member 4 sits at x =
        // 4 - 3.5 = 0.5 and y = -2 - 0.6 - (4 % 3) * 0.1 = -2.7.
        audience.arrTS_Level = new Transform[10];
        for (int i = 0; i < 10; i++)
        {
            audience.arrTS_Level[i] = Obj("Level" + i, audience.transform).transform;
            for (int j = 0; j < 8; j++)
                Obj("Member" + j, audience.arrTS_Level[i]).transform.localPosition = new Vector3(j - 3.5f, -2f - i * 0.3f - (j % 3) * 0.1f, 0);
        }

        gameManager = Add<GameManager>(Obj("GameManager"));
        // Because the Canvas root is a RectTransform, Obj gives the UIManager object a
        // RectTransform as well.
        ui = Add<UIManager>(Obj("UIManager", Canvas()));
        var sound = Add<SoundManager>(Obj("SoundManager"));
        var pool = Add<PoolManager>(Obj("PoolManager"));
        // Random events are set to come between 60 and 120 (minEventTime and maxEventTime).
        Add<EventManager>(Obj("EventManager"), e => { e.minEventTime = 60; e.maxEventTime = 120; });
        Add<RestoreManager>(Obj("RestoreManager"));
        Add<JsonManager>(Obj("JsonManager"));

        // BuildPools must run after BuildUI, because the Gold pool prefab takes its target from
        // ui.text_Gold.
        BuildSound(sound);
        BuildWorld();
        BuildUI(eventSystem);
        BuildPools(pool);
    }

    /// <summary>
    /// A destroyed root compares equal to null under UnityEngine.Object equality, so Canvas creates
    /// a new one instead of returning the dead one.
    /// </summary>
    static RectTransform canvas;

    static Transform Canvas()
    {
        if (canvas == null) canvas = new GameObject("Canvas", typeof(RectTransform)).transform as RectTransform;
        return canvas;
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true, bool rect = false)
    {
        // An object gets a RectTransform when asked for one or when its parent has one, so
        // everything under the canvas is a UI object.
        var go = rect || parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // worldPositionStays is false, so the new object keeps a local position of zero under its
        // parent instead of keeping its world position.
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go, Action<T> init = null) where T : Component
    {
        var c = go.AddComponent<T>();
        // The init action runs right away, before Add returns. That is why loop lambdas such as s
        // => s.stageNum = i can read the loop variable directly, while click listeners, which run
        // later, need a copied n.
        init?.Invoke(c);
        return c;
    }

    static T Child<T>(Transform parent, string name, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static Button ClickTo(Button button, params Action[] calls)
    {
        // The listeners are added in the order the actions are passed, so for example the end
        // concert OK button calls Click_EndConcert before Click_PopupOut.
        foreach (var call in calls) button.onClick.AddListener(() => call());
        return button;
    }

    /// <summary>Gives null reference fields blank placeholders (children with the component, blank assets) and
    /// the named arrays their lengths.</summary>
    static T Fill<T>(T c, params (string field, int length)[] lengths) where T : Component
    {
        var sizes = new Dictionary<string, int>();
        foreach (var l in lengths) sizes[l.field] = l.length;
        // The walk goes from the runtime type up to MonoBehaviour, stopping before it.
        // DeclaredOnly makes each field come from the type that declares it, so every field is
        // visited once.
        for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only fields the engine would serialize are filled: public fields, or non-public
                // fields marked with SerializeField.
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                object value = f.GetValue(c);
                if (f.FieldType.IsArray)
                {
                    // A null array makes the lifted comparison false, so it falls through to the
                    // length check. A filled array, or an array with no length given, is left
                    // alone.
                    if ((value as Array)?.Length > 0 || !sizes.TryGetValue(f.Name, out int n)) continue;
                    var array = Array.CreateInstance(f.FieldType.GetElementType(), n);
                    // Each element is named after the field plus its index; for example
                    // ("arrUpgrade", 5) makes the children arrUpgrade0 to arrUpgrade4 under the
                    // component.
                    for (int i = 0; i < n; i++) array.SetValue(Blank(f.FieldType.GetElementType(), c.transform, f.Name + i), i);
                    f.SetValue(c, array);
                }
                else if (value == null || value is UnityEngine.Object o && o == null)
                {
                    object blank = Blank(f.FieldType, c.transform, f.Name);
                    // Blank returns null for types it cannot make, such as game scripts or
                    // strings, and the field then keeps its null.
                    if (blank != null) f.SetValue(c, blank);
                }
            }
        return c;
    }

    static object Blank(Type t, Transform parent, string name)
    {
        if (t == typeof(GameObject)) return Obj(name, parent);
        // Any Transform type becomes the transform of a new child object, which is a RectTransform
        // only when the field is typed RectTransform.
        if (typeof(Transform).IsAssignableFrom(t)) return Obj(name, parent, true, t == typeof(RectTransform)).transform;
        if (typeof(Component).IsAssignableFrom(t) && t.Assembly == engine && !typeof(MonoBehaviour).IsAssignableFrom(t))
            return Obj(name, parent).AddComponent(t);
        // These asset types are made with their parameterless constructor and named after the
        // field; they are blank and hold no content.
        if (t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(Material) || t == typeof(Font))
        {
            var asset = (UnityEngine.Object)Activator.CreateInstance(t);
            asset.name = name;
            return asset;
        }
        // Value types get their default; in practice this happens only for elements of struct
        // arrays, because Fill never passes plain struct fields here.
        return t.IsValueType ? Activator.CreateInstance(t) : null;
    }

    void BuildSound(SoundManager sound)
    {
        sound.bgm = Add<AudioSource>(sound.gameObject);
        // The order of this list sets each clip's index in arrClip: four fixed tracks, then four
        // stage tracks, then eighteen effects, then hey1, yo1, hey2, yo2, hey3, yo3, for 32 clips
        // in all.
        var names = new List<string> { "Does_It_Float_01", "Stay_Sting", "sound_bgm_rapbattle", "sound_bgm_rapbattle_boss" };
        for (int i = 1; i <= 4; i++) names.Add("sound_bgm_stage" + i);
        foreach (var s in "DTB airhorn beat_1 beat_2 beat_3 boo cheering click_1 crew_ ending_male_scream eventscratch fullgage landing multiple_airhorn punch scroll_down scroll_up upgrade".Split(' '))
            names.Add("sound_effect_" + s);
        for (int i = 1; i <= 3; i++) { names.Add("hey" + i); names.Add("yo" + i); }
        // Only names that start with sound_bgm get 60 seconds; every other clip, including
        // Does_It_Float_01 and Stay_Sting, gets 1 second.
        sound.arrClip = names.ConvertAll(n => new AudioClip { name = n, length = n.StartsWith("sound_bgm") ? 60f : 1f }).ToArray();
    }

    void BuildWorld()
    {
        var gm = gameManager;
        // Ten camera sizes and ten follower thresholds; the thresholds are stored as strings.
        gm.arrFloat_CameraSize = new[] { 5f, 5.5f, 6f, 6.5f, 7f, 7.5f, 8f, 8.5f, 9f, 9.5f };
        gm.arrString_NeedFollower = new[] { "10", "50", "200", "1000", "5000", "20000", "100000", "500000", "2000000", "10000000" };

        var playerObj = Obj("Player");
        playerObj.transform.position = new Vector3(0f, .598f, 0f);
        player = Add<PlayerController>(playerObj);
        player.animator = Add<Animator>(playerObj);
        player.cameraController = mainCamera.GetComponent<CameraController>();
        // The slice effect prefab sits under the inactive Prefabs root, and its destroyMe timer is
        // set to 1 second.
        player.prefSliceEffect = Obj("SliceEffect", Prefabs());
        Add<destroyMe>(player.prefSliceEffect).deathtimer = 1f;
        // The three particle arrays get three placeholders each. Fill also creates objPowerUp,
        // which is turned off on the next line.
        Fill(player, ("normalMoneyParticle", 3), ("goldMoneyParticle", 3), ("normalGoldMoneyParticle", 3));
        player.objPowerUp.SetActive(false);
        gm.playerController = player;

        var bgObj = Obj("Background");
        background = Add<BackgroundController>(bgObj);
        background.sr = Add<SpriteRenderer>(bgObj);
        background.objAudience = Obj("Crowds", bgObj.transform);
        // Four crowd groups of three fan sprites each, under objAudience, which the GameManager
        // also receives.
        for (int i = 0; i < 4; i++)
        {
            var crowd = Obj("Crowd" + i, background.objAudience.transform);
            for (int j = 0; j < 3; j++) Child<SpriteRenderer>(crowd.transform, "Fan" + j);
        }
        background.colorAudience = new[] { Color.white, new Color(1f, .8f, .8f), new Color(.8f, 1f, .8f), new Color(.8f, .8f, 1f), Color.gray };
        background.battleGage_Player = Gage(bgObj.transform, "PlayerGage");
        background.battleGage_Enemy = Gage(bgObj.transform, "EnemyGage");
        background.objWin = Obj("Win", bgObj.transform, false);
        background.objLose = Obj("Lose", bgObj.transform, false);
        Add<WinLose>(background.objWin);
        Add<WinLose>(background.objLose);
        // arrBG gets five placeholder entries.
        Fill(background, ("arrBG", 5));
        dropTheBeat = Add<DropTheBeat>(Obj("DropTheBeat", bgObj.transform));
        gm.backgroundController = background;
        gm.objAudience = background.objAudience;

        gm.objCrew = Obj("Crew");
        for (int i = 0; i < 19; i++)
        {
            var member = Add<CrewMember>(Obj("Crew" + i, gm.objCrew.transform));
            member.ani = Add<Animator>(member.gameObject);
            member.crewNumber = i;
            // The grade follows the index: crews 0–8 are grade 0, 9–13 grade 1, 14–15 grade 2 and
            // 16–18 grade 3.
            member.grade = (CREW_GRADE)(i < 9 ? 0 : i < 14 ? 1 : i < 16 ? 2 : 3);
            // The skill, factor and percent tables have 18 entries and are read at i % 18, so crew
            // 18 repeats crew 0. For example, crew 3 gets skill 3, factor 1 and percent 5.
            member.skill = (CREW_SKILL)(i % 18);
            member.factor = new[] { 10f, 2, 1000, 1, 10, 20, 5, 0, 10, 20, 100, 20, 50, 1, 1, 1, 1, 1 }[i % 18];
            member.percent = new[] { 0f, 0, 0, 5, 0, 0, 10, 5, 0, 0, 0, 0, 0, 5, 1, 0, 0, 5 }[i % 18];
            member.cooltime = 30f;
        }

        gm.objStageObject = Obj("StageObjects");
        gm.objOldStageObject = Obj("OldStageObjects");
        for (int i = 0; i < 18; i++)
        {
            var group = Obj("Perk" + i, gm.objStageObject.transform);
            var old = Obj("OldPerk" + i, gm.objOldStageObject.transform);
            // Each perk group has PerkMax[i] objects, the same count the stage-object slots use as
            // maxCount. For example, perk 0, object 2 sits at (-2.5, -0.4).
            for (int j = 0; j < PerkMax[i]; j++)
            {
                Obj("Object" + j, group.transform).transform.localPosition = new Vector3(i * .3f - 2.5f, j * .3f - 1, 0);
                Obj("OldObject" + j, old.transform);
            }
        }

        gm.objOpening = Obj("Opening", null, false);
        opening = Add<Opening>(gm.objOpening);
        opening.ani = Add<Animator>(gm.objOpening);
        // Fill creates the tutorial placeholders that are switched off next; the Opening object
        // itself starts inactive.
        Fill(opening);
        opening.tutorial1.SetActive(false);
        opening.tutorial2.SetActive(false);
        gm.objEnding = Obj("Ending", null, false);
        Add<Animator>(gm.objEnding);
        Add<PlaySound>(gm.objEnding);

        BuildMap();

        hipstagram = Add<Hipstagram>(Obj("Hipstagram"));
        gm.hipstagram = hipstagram;

        var fly = Obj("FlyMoney");
        fly.transform.position = new Vector3(0, 3, 0);
        // FlyMoney sits on its own layer, with a 2×2×2 collider, at y = 3 in front of the main
        // camera.
        fly.layer = LayerMask.NameToLayer("FlyMoney");
        Add<BoxCollider>(fly).size = new Vector3(2, 2, 2);
        flyMoney = Add<FlyMoney>(fly);
        flyMoney.ani = Add<Animator>(fly);
        flyMoney.cam = mainCamera;

        var particles = Obj("ParticleColor");
        colorChanger = Add<particleColorChanger>(particles);
        // This reuses the player's normalMoneyParticle array, so it must come after the player has
        // been filled.
        colorChanger.colorChangeList = new[] { new particleColorChanger.colorChange { Name = "Money", colored_ParticleSystem = player.normalMoneyParticle, customer_Gradient = new Gradient() } };
    }

    /// <summary>
    /// PerkMax gives the object count and upgrade limit for each of the 18 perks; PerkFactor gives
    /// each stage-object slot's valueFactor.
    /// </summary>
    static readonly int[] PerkMax = { 5, 5, 1, 5, 1, 5, 5, 3, 5, 5, 5, 3, 5, 5, 5, 5, 5, 2 };
    static readonly int[] PerkFactor = { 1, 5, 1, 10, 1, 10000, 1, 1, 10, 1000, 5, 1, 2, 100000, 5000, 10, 10, 1 };

    static Transform prefabs;

    static Transform Prefabs()
    {
        // The prefab root is inactive, so templates kept under it do not run in the scene.
        if (prefabs == null) prefabs = Obj("Prefabs", null, false).transform;
        return prefabs;
    }

    static BattleGage Gage(Transform parent, string name)
    {
        var gage = Child<BattleGage>(parent, name);
        gage.tmpScore = Child<TextMeshPro>(gage.transform, "Score");
        // Each gauge gets a TextMeshPro score child and ten money tower placeholders.
        return Fill(gage, ("arrMoneyTower", 10));
    }

    void BuildMap()
    {
        map = Obj("Map", null, false);
        // The map starts inactive and far from the stage at x = 100, so its camera child ends up
        // at world (100, 0, -10).
        map.transform.position = new Vector3(100, 0, 0);
        var camObj = Obj("MapCamera", map.transform);
        camObj.transform.localPosition = new Vector3(0, 0, -10);
        mapCamera = Add<HouseCameraController>(camObj);
        mapCamera.cam = camObj.GetComponent<Camera>();
        mapCamera.cam.depth = 2;
        // Each bound array has one entry: the outer range is x 95–105 and y -5–5, and the inner
        // range is x 98–102 and y -2–2, both around the map's position.
        mapCamera.minCameraPosX = new[] { 95f }; mapCamera.maxCameraPosX = new[] { 105f };
        mapCamera.minCameraPosY = new[] { -5f }; mapCamera.maxCameraPosY = new[] { 5f };
        mapCamera.minCameraPosX2 = new[] { 98f }; mapCamera.maxCameraPosX2 = new[] { 102f };
        mapCamera.minCameraPosY2 = new[] { -2f }; mapCamera.maxCameraPosY2 = new[] { 2f };

        var town = Obj("Town", map.transform);
        houses = new House[5];
        for (int i = 0; i < 5; i++)
        {
            houses[i] = Add<House>(Obj("House" + i, town.transform));
            houses[i].houseNum = i;
            // Five houses in a row 3 units apart, from x = -6 to x = 6, at y = 3.
            houses[i].transform.localPosition = new Vector3(i * 3 - 6, 3, 0);
            Fill(houses[i], ("arrUpgrade", 5));
            // Fill has already created these three placeholder objects; each then gets a
            // SpriteRenderer.
            foreach (var look in new[] { houses[i].outside, houses[i].outside_Lock, houses[i].outline }) Add<SpriteRenderer>(look);
            foreach (var upgrade in houses[i].arrUpgrade) { Obj("Step1", upgrade.transform); Obj("Step2", upgrade.transform); }
        }
        gameManager.arrHouse = houses;

        stages = new StageSelect[4];
        for (int i = 0; i < 4; i++)
        {
            var obj = Obj("Stage" + i, town.transform);
            obj.transform.localPosition = new Vector3(i * 3 - 4.5f, -2, 0);
            Add<SpriteRenderer>(obj);
            // The box collider is there so a click on the map can hit the stage.
            Add<BoxCollider>(obj).size = new Vector3(2, 2, 1);
            // stageNum is set by the init action before Fill, and Fill then creates objOutline,
            // which gets a SpriteRenderer next.
            stages[i] = Fill(Add<StageSelect>(obj, s => s.stageNum = i));
            Add<SpriteRenderer>(stages[i].objOutline);
        }
    }

    void BuildPools(PoolManager pool)
    {
        pool.poolData = ScriptableObject.CreateInstance<PoolData>();
        // Each template is created inactive under Prefabs and listed in poolData with the name and
        // count it is registered under.
        GameObject Prefab(string name, int count)
        {
            var go = Obj(name, Prefabs(), false);
            pool.poolData.listPool.Add(new Pool { name = name, obj = go, count = count });
            return go;
        }

        var drop = Prefab("DropMoney", 10);
        drop.layer = LayerMask.NameToLayer("DropMoney");
        Add<DropMoney>(drop).rb = Add<Rigidbody>(drop);
        Add<BoxCollider>(drop).size = new Vector3(1, 1, 1);
        Add<Rigidbody>(Prefab("SlicedDropMoney", 4));
        Prefab("HitEffect", 10);
        Prefab("CriticalEffect", 3);
        Child<TextMeshPro>(Prefab("AddMoneyText", 10).transform, "Text");
        Add<ParticleSystem>(Prefab("GoldMoneyParticle", 3));
        Add<ParticleSystem>(Prefab("NormalMoneyParticle", 3));
        // The target is read once here, after BuildUI has moved text_Gold to (3, 8, 0).
        Add<GetGoldFromGage>(Prefab("Gold", 3)).targetPos = ui.text_Gold.transform.position;
        Prefab("GetItem", 3);
        Prefab("ButtonEffect", 3);
        foreach (var kind in new[] { "Enemy", "Boss" })
        {
            var go = Prefab(kind, 2);
            // Boss is assigned to an Enemy variable, so it must derive from Enemy; both pools get
            // the same animator, sprite child and 19 character placeholders.
            Enemy enemy = kind == "Enemy" ? Add<Enemy>(go) : Add<Boss>(go);
            enemy.poolName = kind;
            enemy.ani = Add<Animator>(go);
            Child<SpriteRenderer>(go.transform, "Character");
            Fill(enemy, ("arrCharacter", 19));
        }
    }

    void BuildUI(EventSystem eventSystem)
    {
        var u = ui;
        var root = Canvas();
        // eventSystem is a private field, so it can only be set through reflection.
        typeof(UIManager).GetField("eventSystem", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(u, eventSystem);
        u.uiCamera = uiCamera;
        var ui1 = Obj("UI1", root);
        var ui2 = Obj("UI2", root);
        gameManager.objUI1 = ui1;
        gameManager.objUI2 = ui2;

        foreach (var name in new[] { "text_Money", "text_MoneyAdd", "text_rapSkill", "text_Follower", "text_FollowerAdd", "text_Gold", "text_GoldAdd" })
            typeof(UIManager).GetField(name).SetValue(u, Child<TextMeshProUGUI>(ui1.transform, name));
        u.text_Gold.transform.localPosition = new Vector3(3, 8, 0);
        u.objBattleButton = Obj("BattleButton", ui1.transform);
        battleButton = ClickTo(Add<Button>(u.objBattleButton), u.Click_BattleButton);
        u.image_BattleIcon = Child<Image>(u.objBattleButton.transform, "Icon");
        u.objInstagramButton = Obj("HipstagramButton", ui1.transform);
        u.objOptionButton = Obj("OptionButton", ui1.transform);
        u.objAchievementButton = Obj("AchievementButton", ui1.transform);
        u.objNewHipstagram = Obj("New", u.objInstagramButton.transform, false);

        // The map button: two buttons in one place, the open one shows the map and hides the stage's
        // player and skills (SetMenuSlots turns them back on), the close one hides the map again.
        var mapOpen = Obj("MapButton", ui1.transform);
        var mapClose = Obj("MapCloseButton", ui1.transform, false);
        // The main camera's culling mask is 0 while the map is shown, so it draws nothing, and -1
        // otherwise, so it draws every layer. u.panel_Skill is read when a button is clicked, so
        // the fact that it is assigned further down does not matter.
        void MapShown(bool shown)
        {
            map.SetActive(shown);
            mainCamera.cullingMask = shown ? 0 : -1;
            player.gameObject.SetActive(!shown);
            u.panel_Skill.SetActive(!shown);
            mapOpen.SetActive(!shown);
            mapClose.SetActive(shown);
        }
        mapButton = ClickTo(Add<Button>(mapOpen), () => MapShown(true));
        mapCloseButton = ClickTo(Add<Button>(mapClose), () => MapShown(false));

        // Bottom menu buttons, skill buttons and gauge (hidden during the opening)
        u.panel_Skill = Obj("SkillPanel", ui2.transform);
        u.arrButtonSkill = new Button_Skill[4];
        for (int i = 0; i < 4; i++)
        {
            int n = i;
            // The cooldowns rise by 30 per skill: 60, 90, 120 and 150.
            var skill = Add<Button_Skill>(Obj("Skill" + i, u.panel_Skill.transform), s => { s.skillNum = n; s.cooltime = 60 + 30 * n; });
            Fill(skill);
            ClickTo(skill.button, () => ui.Click_SkillButton(n));
            // Fill has created these four placeholder children, and they start hidden.
            foreach (var off in new[] { skill.objLock, skill.objAD, skill.image_Background.gameObject, skill.text.gameObject }) off.SetActive(false);
            u.arrButtonSkill[i] = skill;
        }
        menuButtons = new Button[5];
        u.arrImage_Menu = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            int n = i;
            var go = Obj("MenuButton" + i, ui2.transform);
            u.arrImage_Menu[i] = Add<Image>(go);
            menuButtons[i] = ClickTo(Add<Button>(go), () => ui.Click_MenuButton(n));
            // Each menu button's label carries a SetLanguage key, in the same order as the menu
            // index passed to Click_MenuButton.
            Add<SetLanguage>(Obj("Label", go.transform)).key = new[] { "UPGRADE", "ROULETTE", "CREW", "STAGE", "SHOP" }[i];
        }
        var frame = Obj("GageFrame", ui2.transform);
        Add<Animator>(frame);
        u.image_GageFrame = Child<Image>(frame.transform, "Frame");
        u.image_GageFill = Child<Image>(frame.transform, "Fill");
        u.image_GageFill.fillAmount = 0;
        u.grid_GageSplit = Child<GridLayoutGroup>(frame.transform, "Grid");
        ((RectTransform)u.grid_GageSplit.transform).sizeDelta = new Vector2(900, 60);
        u.arrImage_GageSplit = new Image[9];
        for (int i = 0; i < 9; i++)
        {
            // Nine gauge splits spread from x = -4 to 4, and only the first three start active.
            var split = Child<Image>(u.grid_GageSplit.transform, "Split" + i, i < 3);
            split.transform.localPosition = new Vector3(i - 4, 0, 0);
            Child<ParticleSystem>(split.transform, "Particle");
            Child<Image>(split.transform, "Level", false);
            u.arrImage_GageSplit[i] = split;
        }
        u.obj_GageFullLevel = Obj("GageFullLevel", frame.transform, false);
        Add<Image>(u.obj_GageFullLevel);

        // Bottom panel with the five menus, hidden below the screen
        u.parent = (RectTransform)Obj("BottomPanel", root).transform;
        u.parent.anchoredPosition = new Vector2(0, -1065);
        u.scrollBottom = Child<ScrollRect>(u.parent, "Scroll");
        u.objMenuViewport = new GameObject[5];
        // The first four viewports start active and the fifth, which holds the shops, starts
        // inactive.
        for (int i = 0; i < 5; i++) u.objMenuViewport[i] = Obj("Viewport" + i, u.parent, i < 4);
        for (int i = 0; i < 11; i++) Slot<Slot_StatUpgrade>(u.objMenuViewport[0].transform, i);
        for (int i = 0; i < 12; i++)
        {
            var slot = Slot<Slot_Roulette>(u.objMenuViewport[1].transform, i);
            slot.maxCount = new[] { 3, 3, 3, 3, 3, 3, 2, 2, 1, 1, 1, 1 }[i];
            // Slots 4, 6, 7 and 11 are paid in gold bars and the rest in money. For example, slot
            // 10 has maxCount 1, type MONEY and price "100000000".
            slot.needPriceType = new[] { 4, 6, 7, 11 }.Contains(i) ? REWARDTYPE.GOLDBAR : REWARDTYPE.MONEY;
            slot.strNeedPrice = new[] { "1000", "5000", "10000", "2000", "10", "20000", "20", "20", "100", "10000000", "100000000", "200" }[i];
            slot.image_Cooldown.gameObject.SetActive(false);
        }
        for (int i = 0; i < 19; i++)
        {
            Slot<Slot_CrewUpgrade>(u.objMenuViewport[2].transform, i);
        }
        for (int i = 0; i < 18; i++)
        {
            var slot = Slot<Slot_StageObject>(u.objMenuViewport[3].transform, i);
            slot.valueFactor = PerkFactor[i];
            slot.maxCount = PerkMax[i];
            // Integer division raises the price every three slots: slots 0–2 cost "10", slots 3–5
            // cost "20", and slot 17 costs "60".
            slot.strNeedPrice = (10 + 10 * (i / 3)).ToString();
            slot.needFollower = new int[PerkMax[i]];
            // The follower needs grow by the upgrade count. For example, perk 3, which has five
            // levels, needs 300, 600, 900, 1200 and 1500; perk 0 needs 0 at every level.
            for (int c = 0; c < PerkMax[i]; c++) slot.needFollower[c] = i * 100 * (c + 1);
        }
        var shopList = Obj("GoldShop", u.objMenuViewport[4].transform);
        goldShop = new Slot_GoldShop[10];
        for (int i = 0; i < 10; i++)
        {
            // slotNum is set by the init action right away, so it takes the current i.
            var slot = Add<Slot_GoldShop>(Obj("GoldShop" + i, shopList.transform), s => { s.slotNum = i; });
            slot.price = new[] { 30, 30, 30, 30, 50, 120, 50, 120, 100, 40 }[i];
            Fill(slot);
            ClickTo(slot.button_Buy, slot.Click_BuyButton);
            goldShop[i] = slot;
        }
        var shop = Obj("CashShop", u.objMenuViewport[4].transform);
        cashShop = Add<CashShop>(shop);
        cashShop.arrInt_GoldToMoneyPrice = new[] { 50, 250, 750 };
        Fill(cashShop, ("arrButton_SuperRookie", 2), ("arrButton_GoldToMoney", 3), ("arrButton_BuyGold", 5));
        // Fill does not add text to the buttons it creates, so each of these four buttons gets its
        // own TextMeshProUGUI.
        foreach (var b in new[] { cashShop.button_StarterPack, cashShop.arrButton_SuperRookie[0], cashShop.arrButton_SuperRookie[1], cashShop.button_VIP })
            Add<TextMeshProUGUI>(b.gameObject);
        ClickTo(cashShop.button_StarterPack, cashShop.Click_StarterPack);
        ClickTo(cashShop.arrButton_SuperRookie[0], () => cashShop.Click_SuperRookie(0));
        ClickTo(cashShop.arrButton_SuperRookie[1], () => cashShop.Click_SuperRookie(1));
        ClickTo(cashShop.button_VIP, cashShop.Click_VIP);
        for (int i = 0; i < 3; i++) { int n = i; ClickTo(cashShop.arrButton_GoldToMoney[i], () => cashShop.GoldToMoney(n)); }
        u.text_BuyGold = new TextMeshProUGUI[5];
        for (int i = 0; i < 5; i++)
        {
            int n = i;
            ClickTo(cashShop.arrButton_BuyGold[i], () => cashShop.Click_BuyGold(n));
            u.text_BuyGold[i] = Child<TextMeshProUGUI>(cashShop.arrButton_BuyGold[i].transform, "Price");
        }
        u.button_StarterPackage = cashShop.button_StarterPack;
        u.button_SuperRookie1 = cashShop.arrButton_SuperRookie[0];
        u.button_SuperRookie2 = cashShop.arrButton_SuperRookie[1];
        u.button_VIP = cashShop.button_VIP;

        var endPanel = Obj("EndConcertPanel", u.parent, false);
        u.button_EndConcert = ClickTo(Child<Button>(endPanel.transform, "EndConcertButton"), ui.ShowEndConcertPopup);
        u.objGatcha = Obj("Gatcha", u.parent, false);
        var gotcha = Add<Gotcha>(u.objGatcha);
        // The gatcha needs four button sprites and two price icons; its button calls ui.Gatcha.
        Fill(gotcha, ("arrSprite_Button", 4), ("arrSprite_PriceIcon", 2));
        ClickTo(gotcha.button_Gotcha, ui.Gatcha);
        u.rouletteEffect = Fill(Child<RouletteEffect>(u.parent, "RouletteEffect"), ("arrSprite_Icon", 11));

        var getCrew = Obj("GetCrew", root);
        u.getCrew = Add<GetCrew>(getCrew);
        u.getCrew.ani = Add<Animator>(getCrew);
        Fill(u.getCrew, ("arrObj_Crew", 19), ("arrSprite_Grade", 4));

        u.ani_MoveText = Child<Animator>(root, "MoveText");
        // The move-text animator is started on its Empty state.
        u.ani_MoveText.Play("Empty");

        // Popups: each closes through its own Button, as UIManager expects
        Button Popup(string field, GameObject panel = null)
        {
            panel = panel ?? Obj(field, root, false);
            panel.SetActive(false);
            typeof(UIManager).GetField(field).SetValue(u, panel);
            return ClickTo(Add<Button>(panel), ui.Click_PopupOut);
        }

        var optionPanel = Obj("panel_PopupOption", root);
        // The option panel is built active so its children can be added, and the Popup call
        // further down switches it off.
        var panelOption = Fill(Add<Panel_Option>(optionPanel));
        options = new Button_Option[3];
        for (int i = 0; i < 3; i++)
        {
            // The option kind is cast from the loop index inside the immediate init action, so
            // options 0, 1 and 2 get the first three BUTTON_OPTION values.
            var option = Add<Button_Option>(Obj("Option" + i, panelOption.objOption.transform), o => o.eOption = (BUTTON_OPTION)i);
            Fill(option);
            ClickTo(Add<Button>(option.gameObject), option.Click_Button);
            options[i] = option;
        }
        // The third option's object is also the one UIManager uses as the vibration button.
        u.objVibeButton = options[2].gameObject;
        restoreButton = ClickTo(Child<Button>(panelOption.objOption.transform, "Restore"), ui.Restore);
        linkButtons = new Button[4];
        for (int i = 0; i < 4; i++) { int n = i; linkButtons[i] = ClickTo(Child<Button>(panelOption.objOption.transform, "Link" + i), () => ui.Click_SettingLinkButton(n)); }
        Popup("panel_PopupOption", optionPanel);
        optionButton = ClickTo(Add<Button>(u.objOptionButton), () => optionPanel.SetActive(true));

        var achievementPanel = Obj("panel_PopupAchievement", root);
        achievement = Fill(Child<Slot_Achievement>(achievementPanel.transform, "Achievement"), ("arrSprite_RewardIcon", 4));
        Popup("panel_PopupAchievement", achievementPanel);
        achievementButton = ClickTo(Add<Button>(u.objAchievementButton), () => achievementPanel.SetActive(true));

        var feed = Obj("panel_PopupHipstagram", root);
        hipstagram.rtContent = (RectTransform)Obj("Content", feed.transform).transform;
        // Opening the feed also calls SetNewHipstagramIcon(false).
        hipstagramButton = ClickTo(Add<Button>(u.objInstagramButton), () => feed.SetActive(true), () => ui.SetNewHipstagramIcon(false));
        Popup("panel_PopupHipstagram", feed);
        var post = Obj("SlotHipstagram", Prefabs());
        var slotPost = Add<Slot_Hipstagram>(post);
        slotPost.prefComment = Obj("Comment", Prefabs());
        Add<TextMeshProUGUI>(slotPost.prefComment);
        // The comment list is made as a RectTransform, because the field holding it is typed
        // RectTransform.
        slotPost.trComment = (RectTransform)Obj("Comments", post.transform, true, true).transform;
        Fill(slotPost, ("arrSprite_Like", 2));
        Add<Button>(slotPost.image_Button_Like.gameObject).onClick.AddListener(slotPost.Click_Button_Like);
        hipstagram.prefSlotHipstagram = post;
        hipstagram.prefSlotHipstagramComment = slotPost.prefComment;
        Fill(hipstagram, ("arrAddCrew", 19), ("arrHouseUpgrade", 5), ("arrStageUpgrade", 4));

        Popup("panel_PopupBattleResult", Fill(Child<BattleResult>(root, "panel_PopupBattleResult"), ("arrObjSkill", 4), ("arrText_Skill", 4)).gameObject);

        var unlock = Child<UnlockPopup>(root, "panel_PopupUnlock");
        unlock.KR_StageName = new[] { "홍대 클럽", "올림픽 홀", "스타디움" };
        unlock.EN_StageName = new[] { "Club", "Hall", "Stadium" };
        unlock.KR_HouseName = new[] { "원룸", "투룸", "주택", "빌라" };
        unlock.EN_HouseName = new[] { "Studio", "Flat", "House", "Villa" };
        // The unlock prices are ulong: three stage prices and four house prices, in the same order
        // as the name arrays above.
        unlock.stagePrice = new ulong[] { 1000, 10000, 100000 };
        unlock.housePrice = new ulong[] { 10000, 100000, 1000000, 10000000 };
        Fill(unlock, ("arrSprite_House", 4), ("arrSprite_Stage", 3));
        unlockBuy = ClickTo(unlock.button_Buy, unlock.Click_Unlock);
        Popup("panel_PopupUnlock", unlock.gameObject);

        var reset = Fill(Child<CooldownReset>(root, "panel_CooldownReset"), ("arrSprite_Icon", 5));
        cooldownResetAd = ClickTo(Child<Button>(reset.transform, "ADButton"), reset.Click_ADButton);
        Popup("panel_CooldownReset", reset.gameObject);

        var popup = Obj("panel_Popup", root);
        Child<TextMeshProUGUI>(popup.transform, "Message");
        Popup("panel_Popup", popup);

        var reward = Child<EventReward>(root, "panel_EventReward");
        reward.color_Get = Color.white;
        reward.color_Lose = Color.gray;
        Fill(reward, ("arrObj_Icon", 2), ("arrSprite_Icon", 4), ("arrSprite_Title", 2), ("arrSprite_Reward", 2), ("arrSprite_RewardIcon", 4));
        Popup("panel_EventReward", reward.gameObject);

        var adPopup = Fill(Child<ADPopup>(root, "panel_ADPopup"));
        adOk = ClickTo(Child<Button>(adPopup.transform, "OK"), adPopup.Click_ADButton);
        Popup("panel_ADPopup", adPopup.gameObject);

        var endConcert = Obj("panel_EndConcert", root);
        // The OK button runs the end concert handler first, then closes the popup.
        endConcertOk = ClickTo(Child<Button>(endConcert.transform, "OK"), ui.Click_EndConcert, ui.Click_PopupOut);
        Popup("panel_EndConcert", endConcert);

        var review = Obj("panel_Review", root);
        // The review OK button calls the settings link with index 2, then closes the popup.
        ClickTo(Child<Button>(review.transform, "OK"), () => ui.Click_SettingLinkButton(2), ui.Click_PopupOut);
        Popup("panel_Review", review);
        // panel_ADReward gets only an empty, inactive panel and its close button.
        Popup("panel_ADReward");

        var exit = Obj("panel_Exit", root);
        // The exit OK button calls ui.Exit; the driver presses it and then waits for the
        // application to request quit.
        exitOk = ClickTo(Child<Button>(exit.transform, "OK"), ui.Exit);
        Popup("panel_Exit", exit);

        var eventObj = Obj("EventPopup", root, false);
        u.eventPopup = Fill(Add<EventPopup>(eventObj), ("arrObjChoice", 3), ("arrChoiceText", 3));
        eventChoices = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            int n = i;
            // Each choice button first reports its index to the event popup, then closes it.
            eventChoices[i] = ClickTo(Add<Button>(u.eventPopup.arrObjChoice[i]), () => ui.eventPopup.Click_ChoiceButton(n), ui.Click_PopupOut);
        }

        // The remaining UIManager arrays are filled last, and Fill also gives every other
        // UIManager field still left null a placeholder; the next lines switch several of them
        // off.
        Fill(u, ("objMenuBG", 5), ("arrSprite_MenuNormal", 5), ("arrSprite_MenuSelect", 5), ("arrSprite_GageFrame", 2),
            ("arrImage_GageLevel", 4), ("arrSprite_MoveText", 3), ("arrObjMoneyBooster", 3), ("arrTextMoneyBooster", 3));
        foreach (var off in u.objMenuBG) off.SetActive(false);
        foreach (var off in u.arrObjMoneyBooster) off.SetActive(false);
        foreach (var off in new[] { u.objAutoBooster, u.objMenuTitle }) off.SetActive(false);
        u.image_ScrollTop.enabled = false;
    }

    static T Slot<T>(Transform viewport, int i) where T : Slot
    {
        // Every upgrade slot has the same frame: a hidden lock with text, a level label, and an
        // upgrade button with a price text.
        var slot = Add<T>(Obj("Slot" + i, viewport));
        slot.objLocked = Obj("Locked", slot.transform, false);
        Child<TextMeshProUGUI>(slot.objLocked.transform, "LockText");
        slot.text_Level = Child<TextMeshProUGUI>(Obj("LevelGroup", slot.transform).transform, "Level");
        slot.button_Upgrade = Child<Button>(slot.transform, "UpgradeButton");
        slot.text_UpgradeButton = Child<TextMeshProUGUI>(slot.button_Upgrade.transform, "Price");
        // The button gets four state children, and only State1 starts active.
        for (int c = 1; c <= 4; c++) Obj("State" + c, slot.button_Upgrade.transform, c == 1);
        // Fill runs last, so the fields set just above are not null and keep their values; only
        // the rest get placeholders.
        Fill(slot);
        return slot;
    }
}
