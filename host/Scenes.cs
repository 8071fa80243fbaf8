/*
 * The engine's part of the game: the scenes and prefabs that Unity's editor would hold, built
 * plainly with only the objects and components the scripts look up or need, and the prefab fields
 * the scenes assign. "Menu", "LevelSelection", and one generic level layout for every level scene
 * the game loads: numbered levels, secret levels "s1".. and race levels "200".. (their hooks are
 * HookTriggerRace).
 */
using System;
using ExtraFoundation.Components;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    static readonly GameConfig config = new GameConfig();

    /// <summary>Starts the game as the player would: the prefabs registered and scene "Menu" opened.</summary>
    public static void StartGame()
    {
        Engine.Reset();
        Engine.SceneBuilder = Builder;
        RegisterPrefabs();
        Engine.LoadFirstScene("Menu");
    }

    static Action Builder(string name)
    {
        if (name == "Menu") return BuildMenu;
        if (name == "LevelSelection") return BuildLevelSelection;
        bool numbered = int.TryParse(name, out int number);
        if (numbered && (number >= 1 && number <= config.MaxLevle || number >= 200 && number < 200 + config.MaxRace)) return () => BuildLevel(number >= 200);
        for (int secret = 1; secret <= config.MaxSecret; secret++)
        {
            if (name == "s" + secret) return () => BuildLevel(false);
        }
        return null;
    }

    static GameObject Node(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T component = go.AddComponent<T>();
        if (set != null) set(component);
        return component;
    }

    static Text Label(string name, GameObject parent) => Add<Text>(Node(name, parent));

    static Image Picture(string name, GameObject parent, bool filled = false, string sprite = null, bool active = true) =>
        Add<Image>(Node(name, parent, active: active), i =>
        {
            if (filled) i.type = Image.Type.Filled;
            if (sprite != null) i.sprite = Resources.Load<Sprite>(sprite);
        });

    static GameObject Prefab(string path) => Resources.Load<GameObject>(path);

    static void RegisterPrefabs()
    {
        Engine.RegisterPrefab("Prefab/GameMaster", go =>
        {
            Add<UrlController>(go);
            Text message = Label("Toast", go);
            Add<Toast>(go, t => t.message = message);
            Add<AdmobController>(go, a => a.admob = new Admob
            {
                levelFailedInterstitial = "interstitial-level-failed", crossLevelInterstitial = "interstitial-cross-level", iosInterstitial = "ios-interstitial",
                androidBanner = "banner", iosBanner = "ios-banner",
                skipLevelRewarded = "rewarded-skip-level", unlockPlayersRewarded = "rewarded-unlock-players", iosRewarded = "ios-rewarded"
            });
            Add<NotificationTest>(go);
            Add<GoogleAnalyticsV3>(go);
        });
        Engine.RegisterPrefab("Effects/Stars", go => { });
        Engine.RegisterPrefab("Effects/Click", go => { });
        Engine.RegisterPrefab("Effects/Meteor", go => Node("meteor", go));
        Engine.RegisterPrefab("Effects/Bolleffect", go =>
        {
            Add<SpriteRenderer>(Node("man", go));
            Add<SpriteRenderer>(Node("ball", go));
        });
        Engine.RegisterPrefab("Effects/Over", go => Add<SpriteRenderer>(Node("characterOver", go)));
        Engine.RegisterPrefab("Effects/Star", go => Star(go));
        Engine.RegisterPrefab("Prefab/JianTou", go => { });
        Engine.RegisterPrefab("Prefab/Jiashu", go => { });
        Engine.RegisterPrefab("Prefab/PlayCamera", go => Node("genghuan", go));
        for (int skin = 1; skin <= Prefs.SkinNumber; skin++) Engine.RegisterPrefab(string.Format("play/character{0}01", skin), go => { });
        Engine.RegisterPrefab("Prefab/PlayerClone", go => Ghost<PlayerClone>(go, null));
        Engine.RegisterPrefab("Prefab/PlayerReplay", go => Ghost<PlayerReplay>(go, r => r.m_bolleffect = Prefab("Effects/Bolleffect")));
        Engine.RegisterPrefab("Prefab/Select", BuildSelect);
    }

    static void Ghost<T>(GameObject root, Action<T> set) where T : MonoBehaviour
    {
        GameObject ghost = Node(root.name, root);
        Add<SpriteRenderer>(ghost);
        Add<LineRenderer>(ghost);
        Add<TrailRenderer>(ghost);
        Add(ghost, set);
        Add<TextMesh>(Node("name", root));
    }

    static void Star(GameObject star)
    {
        Add<Animator>(Node("Image", star));
        Add<StartsScript>(star, s => s.startsEffect = Prefab("Effects/Stars"));
    }

    static void BuildSelect(GameObject select)
    {
        Add<Canvas>(select);
        Label("tiaojian", select);
        GameObject indicators = Node("indicators", select);
        for (int page = 0; page < 2; page++) Node("Active", Node("dot" + page, indicators), active: page == 0);
        GameObject pages = Node("SnapScrollRect", select);
        for (int page = 0; page < 2; page++)
        {
            GameObject content = Node(page.ToString(), pages, 800 * page);
            Node("grid", content);
            GameObject clone = Node("clone", content, active: false);
            Add<Image>(clone);
            Add<Button>(clone);
            Picture("icon", clone, active: false);
            Node("select", clone, active: false);
            Node("unSelect", clone, active: false);
            GameObject locked = Node("unLock", clone, active: false);
            Node("level", locked, active: false);
            Node("ts", locked, active: false);
            Node("no", clone, active: false);
        }
        Add<SnapScrollRect>(pages, s => s.indicatorRoot = indicators.transform);
        Node("Return", select);
        Add<SelectPlaySkin>(select);
    }

    static void BuildMenu()
    {
        GameObject canvas = Node("Canvas");
        Add<CanvasScript>(canvas);
        GameObject menu = Node("Menu", canvas);
        Add<InputField>(Node("InputField", menu));
        Picture("icon", Node("skin", menu));
        foreach (string button in new[] { "Play", "Race", "Levels" }) Node(button, menu);
        LineRenderer line = Add<LineRenderer>(Node("line", canvas));
        Add<Menu>(canvas, m =>
        {
            m.pointA = Node("pointA", canvas, -3).transform;
            m.pointB = Node("pointB", canvas, 3).transform;
            m.line = line;
        });
    }

    static void BuildLevelSelection()
    {
        GameObject canvas = Node("Canvas");
        Add<CanvasScript>(canvas);
        var levels = new GameObject[config.MaxLevle];
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i] = Node((i + 1).ToString(), canvas);
            Add<Image>(levels[i]);
            Add<Button>(levels[i]);
            Label("Text", levels[i]);
        }
        Node("Home", canvas);
        Add<LevelSelection>(canvas, s => s.levels = levels);
    }

    static GameObject ResultPanel(string name, GameObject canvas, params string[] buttons)
    {
        GameObject panel = Node(name, canvas, active: false);
        GameObject bar = Node("StarsJdt", panel);
        Picture("jdt", bar, filled: true);
        Label("Text", bar);
        GameObject stars = Node("Stars", panel);
        GameObject players = Node("play", panel);
        for (int i = 1; i <= 3; i++)
        {
            Picture("Image", Node(i.ToString(), stars), sprite: "star", active: false);
            Label("Text", Node(i.ToString(), players));
        }
        foreach (string button in buttons) Node(button, panel);
        return panel;
    }

    static void BuildLevel(bool race)
    {
        GameObject camera = Node("Main Camera", null, 0, 5, tag: "MainCamera");
        Add<Camera>(camera);
        Add<AudioSource>(camera);
        GameObject magnetIcon = Node("magnet", camera, 5, 3, active: false);
        Add<CamFollow>(camera, c => c.magnet = magnetIcon);

        GameObject player = Node("Player", null, 0, 5, tag: "Player");
        Add<Rigidbody2D>(player);
        Add<CircleCollider2D>(player, c => c.radius = 2.5f);
        Add<SpriteRenderer>(player);
        Add<LineRenderer>(player);
        Add<TrailRenderer>(player);
        Add<SpriteRenderer>(Node("shendan", Node("Camera", player, active: false)));
        Add<TextMesh>(Node("name", player));
        Add<Player>(player, p =>
        {
            p.m_bolleffect = Prefab("Effects/Bolleffect");
            p.overEffect = Prefab("Effects/Over");
            p.activehookSprite = Resources.Load<Sprite>("hook_active");
            p.deactivehookSprite = Resources.Load<Sprite>("hook");
        });

        float[] hookX = { 4, 11, 18, 25, 32 };
        for (int i = 0; i < hookX.Length; i++)
        {
            GameObject hook = Node("hook" + (i + 1), null, hookX[i], 8, tag: "hook");
            Add<SpringJoint2D>(hook);
            Add<CircleCollider2D>(hook, c => { c.isTrigger = true; c.radius = 6; });
            Add<SpriteRenderer>(hook, r => r.sprite = Resources.Load<Sprite>("hook"));
            Node("range", hook, active: false);
            Node("direction", Node("circle", hook), 1, 1);
            if (race) Add<HookTriggerRace>(hook);
            else Add<HookTriggerScript>(hook);
        }
        Add<BoxCollider2D>(Node("Finish", null, 38, 5, tag: "Finish"), b => { b.isTrigger = true; b.size = new Vector2(2, 40); });
        Add<BoxCollider2D>(Node("GameOver", null, 14, -6, tag: "GameOver"), b => { b.isTrigger = true; b.size = new Vector2(12, 2); });

        GameObject stars = Node("Stars");
        foreach (float x in new[] { 2f, 7f, 14f, 21f, 28f, 35f }) Star(Node("star", stars, x, 5));
        Add<StartsContoroller>(stars);
        GameObject guide = Node("StarGuide", null, 11, 3);
        Add<Animator>(Node("Image", guide));
        Add<StarGuide>(guide, g => { g.startsEffect = Prefab("Effects/Stars"); g.GuideType = "U"; });
        Add<MagnetScript>(Node("Magnet", null, 20, 6), m => m.startsEffect = Prefab("Effects/Stars"));
        Add<StarsCreate>(Node("StarsCreate"), s => s.starsClone = Prefab("Effects/Star"));

        GameObject wind = Node("Wind", null, 8, -2);
        wind.transform.localRotation = Quaternion.Euler(0, 0, 90);
        Add<BoxCollider2D>(wind, b => { b.isTrigger = true; b.size = new Vector2(4, 6); });
        Add<FlyerSprit>(wind);
        GameObject field = Node("ForceField", null, 30, 10);
        Add<BoxCollider2D>(field, b => { b.isTrigger = true; b.size = new Vector2(4, 2); });
        Add<ForceField>(field);
        GameObject mover = Node("ObstacleMove", null, 8, 18, tag: "GameOver");
        Add<BoxCollider2D>(mover, b => b.isTrigger = true);
        Add<ObstacleMove>(mover, o => { o.type = ObstacleMoveType.O_MoveTo; o.moveDistance = new Vector2(4, 0); });
        GameObject spinner = Node("ObstacleRotate", null, 24, 18, tag: "GameOver");
        Add<BoxCollider2D>(spinner, b => { b.isTrigger = true; b.size = new Vector2(3, 0.5f); });
        Add<ObstacleMove>(spinner, o => { o.type = ObstacleMoveType.O_MoveRotate; o.moveSpeed = 2; });
        Add<Meteor>(Node("Meteor"), m => m.clonmeteor = Prefab("Effects/Meteor"));
        Add<ReplayStart>(Node("ReplayStart", null, 0, 5));

        GameObject canvas = Node("Canvas");
        GameObject level = Node("Level", canvas);
        Node("secret", level, active: false);
        Text levelNumber = Label("lvl", level);
        Add<UIGradient>(levelNumber.gameObject, g => g.gradient = TwoColours(new Color(1, 0.8f, 0), new Color(1, 0.2f, 0)));
        Text starsNumber = Label("Text", Node("starsNum", level));
        Add<UIGradient>(starsNumber.gameObject, g => { g.GradientType = UIGradient.Type.Horizontal; g.gradient = TwoColours(Color.white, new Color(0, 0.5f, 1)); });
        Picture("jd", level, filled: true);
        Add<AdvertisementTimeText>(Label("clock", level).gameObject);
        GameObject movie = Node("Movie", canvas, active: false);
        Label("time", movie);
        Node("skip", movie);
        Node("guide", canvas);
        GameObject guide1 = Node("guide1", canvas);
        Node("1", guide1);
        Node("2", guide1, active: false);
        Node("yanhua", canvas, active: false);
        GameObject equip = Node("equip", canvas, active: false);
        Picture("play", equip);
        Node("Equip", equip);
        Node("Return", equip);
        Node("equipbg", canvas, active: false);
        GameObject complete = ResultPanel("LevelComplete", canvas, "Next", "Replay", "Home", "LevelSelection", "ReplayMovie");
        GameObject nextSecret = Node("NextStcret", complete);
        Node("Image", nextSecret, active: false);
        Add<Button>(Picture("NextStcret", nextSecret, filled: true).gameObject);
        GameObject over = ResultPanel("Over", canvas, "Replay", "Home", "LevelSelection", "VideoNext", "ButtonGamePlay", "ReplayMovie");
        Node("Next", over, active: false);
        Add<CanvasScript>(canvas, c =>
        {
            c.levelCompleteGO = complete;
            c.Over = over;
            c.inGameLvlNo = levelNumber;
            c.clickGameObgect = Prefab("Effects/Click");
            c.swing = Resources.Load<AudioClip>("swing");
            c.fail = Resources.Load<AudioClip>("fail");
            c.complete = Resources.Load<AudioClip>("complete");
            c.stars = Resources.Load<AudioClip>("stars");
            c.stars2 = Resources.Load<AudioClip>("stars2");
            c.over = Resources.Load<AudioClip>("over");
            c.game1 = Resources.Load<AudioClip>("game1");
            c.game2 = Resources.Load<AudioClip>("game2");
            c.lingshen = Resources.Load<AudioClip>("lingshen");
        });
    }

    static Gradient TwoColours(Color from, Color to)
    {
        var gradient = new Gradient();
        gradient.SetKeys(new[] { new GradientColorKey(from, 0), new GradientColorKey(to, 1) }, new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
        return gradient;
    }
}
