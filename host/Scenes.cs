// The scenes MapEditor, Game and Main, built in code as a scene load would: only the objects the
// game's features use, every reference set. Art and sounds are blank placeholders with names.
using System;
using System.Collections.Generic;
using System.Linq;
using Lean.Pool;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code and wires every reference between their components, for the
/// scene name that Build receives.
/// </summary>
static class Scenes
{
    public static void Build(string scene)
    {
        switch (scene)
        {
            case "MapEditor": MapEditorScene(); break;
            case "Game": GameScene(); break;
            case "Main": MainScene(); break;
            // An unknown name prints a message and builds nothing, leaving the scene empty.
            default: Console.WriteLine("Unknown scene: " + scene); break;
        }
    }

    /// <summary>
    /// SetActive comes after parenting and before any component is added, so an object made with
    /// active false is already inactive when its components arrive; a null parent leaves it at the
    /// scene root.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject parent, string name, bool active = true) where T : Component, new()
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// The button is returned so a caller can keep it or its gameObject in a field.
    /// </summary>
    static Button Btn(GameObject parent, string name, UnityAction onClick)
    {
        Button button = Add<Button>(parent, name);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Templates that scripts instantiate are made with isPrefab set and are never parented here.
    /// </summary>
    static GameObject Prefab(string name)
    {
        return new GameObject(name) { isPrefab = true };
    }

    /// <summary>
    /// Placeholder art carries only a name, and placeholder clips carry only a name and a length.
    /// </summary>
    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    static AudioClip Clip(string name, float length)
    {
        return new AudioClip { name = name, length = length };
    }

    static void MapEditorScene()
    {
        MapEditor_ToolPanel panel = Obj("ToolPanel").AddComponent<MapEditor_ToolPanel>();
        // The panel gets seventeen blank sprites, editor_0 to editor_16.
        panel.imageAssets = Enumerable.Range(0, 17).Select(i => Art("editor_" + i)).ToArray();
        GameObject tools = Obj("Tools");
        // Each tool is a child of Tools with a Button and a ToolItem holding its type, subtype and
        // layer; the scene ends up with fifty tools.
        Action<string, ToolItemType, int, int> tool = (name, type, subType, layer) =>
        {
            GameObject go = Obj(name, tools);
            go.AddComponent<Button>();
            ToolItem item = go.AddComponent<ToolItem>();
            item.itemType = type;
            item.itemSubType = subType;
            item.layer = layer;
        };
        tool("BRICK", ToolItemType.BRICK, 0, 0);
        // One REMOVE tool per layer from 1 to 6.
        for (int layer = 1; layer <= 6; layer++)
            tool("REMOVE_" + layer, ToolItemType.REMOVE, 0, layer);
        // n doubles from 2 to 4096, twelve values, each giving a BLOCK tool on layer 4 and a FLAG
        // tool on layer 0 with n as subtype, e.g. BLOCK_8 has subtype 8.
        for (int n = 2; n <= 4096; n *= 2)
        {
            tool("BLOCK_" + n, ToolItemType.BLOCK, n, 4);
            tool("FLAG_" + n, ToolItemType.FLAG, n, 0);
        }
        tool("FRUIT", ToolItemType.FRUIT, 0, 1);
        tool("BOMB", ToolItemType.BOMB, 0, 1);
        tool("REVERSE", ToolItemType.REVERSE, 0, 1);
        tool("TIMEBOMB_1", ToolItemType.TIMEBOMB, 1, 1);
        tool("TIMEBOMB_2", ToolItemType.TIMEBOMB, 2, 1);
        tool("VINE", ToolItemType.VINE, 0, 2);
        // Subtypes 1 to 4 each get a LEAVES tool on layer 3 and a BUSH tool on layer 4.
        for (int i = 1; i <= 4; i++)
        {
            tool("LEAVES_" + i, ToolItemType.LEAVES, i, 3);
            tool("BUSH_" + i, ToolItemType.BUSH, i, 4);
        }
        tool("STONE", ToolItemType.STONE, 10002, 4);
        tool("WOOD", ToolItemType.WOOD, 10001, 4);
        for (int i = 1; i <= 3; i++)
            tool("FLOOR_" + i, ToolItemType.FLOOR, i, 0);

        MapEditor editor = Obj("MapEditor").AddComponent<MapEditor>();
        GameObject grid = Obj("Grid");
        GameObject bricks = Obj("Bricks");
        editor.cells = new CellEditor[16];
        editor.bricks = new BrickEditor[16];
        // Index i maps to column i % 4 and row i / 4: i = 6 gives "_2_1". Cells and bricks share
        // that index and suffix.
        for (int i = 0; i < 16; i++)
        {
            string at = "_" + (i % 4) + "_" + (i / 4);
            CellEditor cell = editor.cells[i] = Add<CellEditor>(grid, "Cell" + at);
            GameObject go = cell.gameObject;
            cell.curNum = Add<Text>(go, "Num");
            cell.targetNum = Add<Text>(go, "Target");
            cell.blockType = Add<Text>(go, "BlockType");
            cell.attrValue = Add<Text>(go, "AttrValue");
            cell.attr2Value = Add<Text>(go, "Attr2Value");
            // The three attribute images keep the order Attr1, Attr2, Attr3.
            cell.attribute = new[] { Add<Image>(go, "Attr1"), Add<Image>(go, "Attr2"), Add<Image>(go, "Attr3") };
            cell.flag = Add<Image>(go, "Flag");
            cell.block = Add<Image>(go, "Block");
            cell.background = Add<Image>(go, "Background");
            editor.bricks[i] = Add<BrickEditor>(bricks, "Brick" + at);
            editor.bricks[i].gameObject.AddComponent<Image>();
        }

        GameObject missions = Obj("Missions");
        ToggleGroup group = missions.AddComponent<ToggleGroup>();
        // Conditions is created inactive at the scene root; only the ClearBlock toggle refers to
        // it.
        GameObject conditions = Obj("Conditions", null, false);
        // One toggle per MapMissionType value, all in one ToggleGroup, with only Score on at
        // start; only ClearBlock lists Conditions as its child object, the rest get an empty
        // array.
        editor.missionTypes = Enum.GetValues<MapMissionType>().Select(type =>
        {
            Toggle toggle = Add<Toggle>(missions, type.ToString());
            toggle.group = group;
            toggle.isOn = type == MapMissionType.Score;
            BlockProperties mission = toggle.gameObject.AddComponent<BlockProperties>();
            mission.mapType = type;
            mission.childObjs = type == MapMissionType.ClearBlock ? new[] { conditions } : new GameObject[0];
            return mission;
        }).ToArray();
        // Each of the three rows has "None" at index 0, then 2 to 4096, so index k stands for 2^k:
        // "pick" with 3 selects "8".
        editor.conditions = new ConditionClear[3];
        for (int i = 0; i < 3; i++)
        {
            ConditionClear row = editor.conditions[i] = Add<ConditionClear>(conditions, "Condition_" + i);
            row.dropdown = Add<Dropdown>(row.gameObject, "Block");
            row.dropdown.options.Add(new Dropdown.OptionData("None"));
            for (int n = 2; n <= 4096; n *= 2)
                row.dropdown.options.Add(new Dropdown.OptionData(n.ToString()));
            row.count = Add<InputField>(row.gameObject, "Count");
        }

        editor.mapName = Obj("MapName").AddComponent<InputField>();
        // Save, Load, Undo and Redo call the editor's methods directly from their click listeners.
        Btn(null, "Save", editor.Save);
        Btn(null, "Load", editor.OpenLoadPopup);
        Btn(null, "Undo", editor.Undo);
        Btn(null, "Redo", editor.Redo);

        // The popup starts inactive and is linked both ways with the editor.
        LoadPopup popup = editor.loadPopup = Add<LoadPopup>(null, "LoadPopup", false);
        popup.mapEditor = editor;
        popup.closeBtn = Add<Button>(popup.gameObject, "Close");
        GameObject scroll = Obj("Scroll", popup.gameObject);
        scroll.AddComponent<ScrollRect>();
        popup.root = (RectTransform)Obj("Content", scroll).transform;
        // The list item template is an inactive child of the popup with a Button and a Label text.
        popup.itemPrefab = Obj("Item", popup.gameObject, false);
        popup.itemPrefab.AddComponent<Button>();
        Add<Text>(popup.itemPrefab, "Label");
    }

    /// <summary>
    /// Data_Manager and what it shows and plays in every scene: the coin label, the sound effects
    /// and the particle effects.
    /// </summary>
    static Data_Manager DataManager()
    {
        Data_Manager data = Obj("Data_Manager").AddComponent<Data_Manager>();
        data.m_SFX_Source = data.gameObject.AddComponent<AudioSource>();
        // One clip per SFX name in enum order, matching how Data_Manager indexes clips by
        // (int)sfx; each clip lasts 0.5 seconds.
        data.m_SFX_Clips = Enum.GetNames<SFX>().Select(name => Clip(name, 0.5f)).ToArray();
        data.m_Coin_Label = Add<TextMeshProUGUI>(null, "Coin");
        data.m_Particle_Manager = Obj("Particle_Manager").AddComponent<Particle_Manager>();
        // One effect template per PARTICLEEFFECT name, also in enum order.
        data.m_Particle_Manager.m_Effects = Enum.GetNames<PARTICLEEFFECT>().Select(Prefab).ToArray();
        return data;
    }

    static void GameScene()
    {
        // Data_Manager comes first so the managers below can be stored in its fields.
        Data_Manager data = DataManager();
        data.m_Game_Manager = Obj("Game_Manager").AddComponent<Game_Manager>();
        data.m_Button_Manager = Obj("Button_Manager").AddComponent<Button_Manager>();

        Sound_Manager sound = data.m_Sound_Manager = Obj("Sound_Manager").AddComponent<Sound_Manager>();
        AudioSource music = Add<AudioSource>(sound.gameObject, "Music");
        AudioSource timing = Add<AudioSource>(sound.gameObject, "Timing");
        // Music and Timing share one 8-second clip; the muted Timing source is the one SoundTimer
        // gets, and the list keeps Music first.
        music.clip = timing.clip = Clip("Music", 8f);
        timing.mute = true;
        sound.m_AudioList = new List<AudioSource> { music, timing };
        SoundTimer timer = sound.m_SoundTimer = Obj("SoundTimer").AddComponent<SoundTimer>();
        timer.m_Timer = Add<Image>(timer.gameObject, "Ring");
        timer.m_Sound_Manager = sound;
        timer.m_MuteSound = timing;

        // The character template carries LeanPoolable for the pool.
        ObjectPooler pool = Obj("CharacterPool").AddComponent<ObjectPooler>();
        pool.m_Type = OBJECTPOOL.CHARACTER;
        pool.m_Prefab = Prefab("Character");
        pool.m_Prefab.AddComponent<LeanPoolable>();

        // BGPanel_Manager and BlockCreate_Manager share Board, so the 16 tiles are instantiated
        // under it and BlockCreate_Manager's Awake makes Board the effect root.
        GameObject board = Obj("Board");
        BGPanel_Manager tiles = board.AddComponent<BGPanel_Manager>();
        tiles.m_BG_Prefab = Prefab("Tile");
        tiles.m_BG_Prefab.AddComponent<Image>();
        data.m_BlockCreate_Manager = board.AddComponent<BlockCreate_Manager>();
        // The panel template has an Animator, a Num child whose SetTmpText wraps a TextMeshPro,
        // and a Face image starting on face_normal, with face_smile kept for swapping in.
        GameObject panel = Prefab("Panel");
        Panel_Script script = panel.AddComponent<Panel_Script>();
        script.m_Animator = panel.AddComponent<Animator>();
        script.m_NumText = Add<SetTmpText>(panel, "Num");
        script.m_NumText.tmpComponent = script.m_NumText.gameObject.AddComponent<TextMeshPro>();
        script.m_Face = Add<Image>(panel, "Face");
        script.m_Face.sprite = Art("face_normal");
        script.m_SmileFace = Art("face_smile");

        Test_Script test = Obj("Test").AddComponent<Test_Script>();
        test.m_BG_Creater_Manager = data.m_BlockCreate_Manager;
        test.m_BGPanel_Manager = tiles;
        test.m_Panel_Prefab = panel;
        test.m_Root = Obj("Blocks");
        // Twelve buttons named 2 to 4096 under Test; number is declared inside the loop, so each
        // listener passes its own object to SetBlock.
        for (int n = 2; n <= 4096; n *= 2)
        {
            GameObject number = Obj(n.ToString(), test.gameObject);
            number.AddComponent<Button>().onClick.AddListener(() => test.SetBlock(number));
        }

        Obj("BackToMapEditor").AddComponent<BackToMapEditor>();

        // The rate popup starts inactive and is handed to the result popup, which refers to it.
        RatePopup rate = Add<RatePopup>(null, "RatePopup", false);
        Btn(rate.gameObject, "Rate", rate.Rate);
        Btn(rate.gameObject, "Later", rate.Later);
        ResultPopup(sound, rate);

        // Seven items, Day1 to Day7; DailyRewardPopup takes its cycle length from this array and
        // reads that many daily rewards.
        DailyRewardPopup daily = data.m_DailyRewardPopup = Add<DailyRewardPopup>(null, "DailyRewardPopup", false);
        daily.m_Items = new UIDailyItem[7];
        for (int i = 0; i < 7; i++)
        {
            UIDailyItem item = daily.m_Items[i] = Add<UIDailyItem>(daily.gameObject, "Day" + (i + 1));
            item.title = Add<TextMeshProUGUI>(item.gameObject, "Title");
            item.gold = Add<TextMeshProUGUI>(item.gameObject, "Gold");
            item.boxToday = Add<Image>(item.gameObject, "BoxToday");
            item.boxNormal = Add<Image>(item.gameObject, "BoxNormal");
            item.tomorrowMark = Add<Image>(item.gameObject, "Tomorrow");
            item.effect1 = Obj("Effect1", item.gameObject);
            item.effect2 = Obj("Effect2", item.gameObject);
        }
        // The Double button is stored so the popup can show and hide it.
        daily.m_DoubleButton = Btn(daily.gameObject, "Double", daily.Double).gameObject;
        Btn(daily.gameObject, "Close", daily.Close);

        // Popup and Praise start inactive; Praise's voice clip is set to play on awake.
        Add<SFXPlayer>(null, "Popup", false).sfxData = new SFXPlayData { sfx = SFX.BUTTON_SOUND };
        GameObject praise = Obj("Praise", null, false);
        praise.AddComponent<Prasing_Script>();
        AudioSource voice = praise.AddComponent<AudioSource>();
        voice.clip = Clip("Praise", 1f);
        voice.playOnAwake = true;
    }

    /// <summary>
    /// The result popup is an inactive root with an Animator; its buttons call ResultStagePopup's
    /// methods directly.
    /// </summary>
    static void ResultPopup(Sound_Manager sound, RatePopup rate)
    {
        GameObject go = Obj("ResultPopup", null, false);
        go.AddComponent<Animator>();
        ResultStagePopup result = go.AddComponent<ResultStagePopup>();
        result.m_Rate_Window = rate;
        result.m_Sound_Manager = sound;
        result.m_score = Add<TextMeshProUGUI>(go, "Score");
        result.m_stage = Add<TextMeshProUGUI>(go, "Stage");
        result.m_gold = Add<TextMeshProUGUI>(go, "Gold");
        result.m_totalstar = Add<TextMeshProUGUI>(go, "TotalStar");
        result.m_debugMoveLeft = Add<TextMeshProUGUI>(go, "MoveLeft");
        result.nextBtn = Btn(go, "Next", result.GotoNext);
        Btn(go, "Retry", result.GotoRetry);
        Btn(go, "Main", result.GotoMain);
        result.dailyButton = Btn(go, "DailyButton", result.OpenDailyReward).gameObject;

        result.clearStarAnim1 = Add<Animator>(go, "ClearStar1");
        result.clearStarAnim2 = Add<Animator>(go, "ClearStar2");
        result.clearStarAnim3 = Add<Animator>(go, "ClearStar3");
        // Of the stars, only the bonus star starts inactive.
        result.bonusStarAnim = Add<Animator>(go, "BonusStar", false);
        result.moveStar = new Image[3];
        result.moveStarAnim = new Animator[3];
        // Each move star has its Image and Animator on the same object, at the same index in both
        // arrays.
        for (int i = 0; i < 3; i++)
        {
            result.moveStar[i] = Add<Image>(go, "MoveStar" + (i + 1));
            result.moveStarAnim[i] = result.moveStar[i].gameObject.AddComponent<Animator>();
        }
        result.mainStar = Add<Image>(go, "MainStar");
        result.starController = Add<starFxController>(go, "StarFx");
        result.rewardCoin200Anim = Add<Animator>(go, "RewardCoin200");
        result.rewardCoin1000Anim = Add<Animator>(go, "RewardCoin1000");
        Add<TextMeshProUGUI>(result.rewardCoin200Anim.gameObject, "Amount");
        Add<TextMeshProUGUI>(result.rewardCoin1000Anim.gameObject, "Amount");

        GameObject track = Obj("RewardTrack", go);
        result.rewardIcons = new GameObject[9];
        result.rewardStars = new Image[9];
        // Nine slots, each an Image parenting an Icon image with an Amount text; rewardStars[i]
        // and rewardIcons[i] belong to the same slot.
        for (int i = 0; i < 9; i++)
        {
            result.rewardStars[i] = Add<Image>(track, "Slot" + i);
            result.rewardIcons[i] = Add<Image>(result.rewardStars[i].gameObject, "Icon").gameObject;
            Add<TextMeshProUGUI>(result.rewardIcons[i], "Amount");
        }
        result.sprReward200 = Art("reward_200");
        result.sprReward1000 = Art("reward_1000");
        // Both effects start inactive under the result popup.
        result.effectStar = Obj("EffectStar", go, false);
        result.effectColorPaper = Obj("EffectColorPaper", go, false);
    }

    static void MainScene()
    {
        // Main gets Data_Manager but none of the game managers that GameScene stores in it.
        DataManager();
        MainSceneScript main = Obj("MainSceneScript").AddComponent<MainSceneScript>();
        main.stageContents = Obj("Stage");
        main.m_BannerSpace = Obj("Banner");
        Obj("InApp_Manager").AddComponent<InApp_Manager>();
        GameObject popups = Obj("Popups");
        popups.AddComponent<PopupHelper>();

        StatsPopup stats = Add<StatsPopup>(popups, "StatsPopup", false);
        stats.m_HighScore_Label = Add<TextMeshProUGUI>(stats.gameObject, "HighScore");
        stats.m_Score = Add<TextMeshProUGUI>(stats.gameObject, "Score");
        GameObject cells = Obj("Cells", stats.gameObject);
        stats.Cell_Parent = cells.transform;
        stats.CellObjects = new UICharacter[12];
        stats.CellCountTexts = new TextMeshProUGUI[12];
        // Twelve cells, each with a UICharacter and a count text, matching the twelve entries of
        // Data_Manager's m_GetNumCell.
        for (int i = 0; i < 12; i++)
        {
            stats.CellObjects[i] = Add<UICharacter>(cells, "Cell_" + i);
            stats.CellCountTexts[i] = Add<TextMeshProUGUI>(cells, "Count_" + i);
        }
        stats.CellCountObjects = stats.CellCountTexts.Select(text => text.gameObject).ToArray();
        // The description window starts inactive inside the stats popup.
        AnimalPopup desc = stats.m_DescScript = Add<AnimalPopup>(stats.gameObject, "Desc", false);
        stats.m_DescWindow = desc.gameObject;
        desc.m_BlockNum = Add<TextMeshProUGUI>(desc.gameObject, "BlockNum");
        desc.m_Count = Add<TextMeshProUGUI>(desc.gameObject, "Count");

        StorePopup store = Add<StorePopup>(popups, "StorePopup", false);
        Btn(store.gameObject, "Buy2500", store.Purchase2500);
        Btn(store.gameObject, "Buy7000", store.Purchase7000);
        Btn(store.gameObject, "Buy20000", store.Purchase20000);
        Btn(store.gameObject, "Buy50000", store.Purchase50000);
        Btn(store.gameObject, "Buy300000", store.Purchase300000);
        // The RemoveAds button is kept as removeBtn; the five purchase buttons are not stored.
        store.removeBtn = Btn(store.gameObject, "RemoveAds", store.RemoveAds).gameObject;
    }
}
