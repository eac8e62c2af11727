// The host's part: each scene of the build list built the way its scene file would be, with the
// objects that the scripts look up or are handed, wired as the inspector would. Sprites handed in
// the inspector are blank placeholders named for what they show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every scene in the build list with its objects and inspector wiring, and drives their
/// buttons by name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Physics layers for the game's colliders; Register sets which pairs of them never collide.
    /// </summary>
    const int PlayerLayer = 8, PlayerBulletLayer = 9, EnemyLayer = 10, EnemyBulletLayer = 11;

    /// <summary>
    /// Maps each button built for the current scene to its OnClick handler. It is emptied before
    /// every scene build, so a handler from an earlier scene never fires.
    /// </summary>
    static readonly Dictionary<GameObject, Action> buttons = new Dictionary<GameObject, Action>();

    /// <summary>The build list: 0 Start, 1 Scenario, 2 Main, 3 Boss, 4 Result, 5 CharacterSelect, then Test.</summary>
    public static void Register()
    {
        // Repeat calls do nothing, so the layer rules and the scenes are set up only once.
        if (registered) return;
        registered = true;
        // Enemies pass through each other and their own bullets. Player bullets pass through the
        // player and enemy bullets.
        Physics.IgnoreLayerCollision(EnemyLayer, EnemyLayer);
        Physics.IgnoreLayerCollision(EnemyLayer, EnemyBulletLayer);
        Physics.IgnoreLayerCollision(PlayerBulletLayer, PlayerLayer);
        Physics.IgnoreLayerCollision(PlayerBulletLayer, EnemyBulletLayer);
        // These calls are kept in the build-list order given in the summary above.
        Add("Start", StartScene);
        Add("Scenario", ScenarioScene);
        Add("Main", MainScene);
        Add("Boss", BossScene);
        Add("Result", ResultScene);
        Add("CharacterSelect", CharacterSelectScene);
        Add("Test", TestScene);
    }

    static bool registered;

    /// <summary>
    /// Clearing first leaves only the buttons of the scene being built in the lookup.
    /// </summary>
    static void Add(string name, Action build) => Engine.AddScene(name, () =>
    {
        buttons.Clear();
        build();
    });

    /// <summary>
    /// Runs a frame in which the active button with that name is clicked (its OnClick handler);
    /// false when there is none.
    /// </summary>
    public static bool Click(string name)
    {
        // found is set inside the frame callback. A handler that throws is logged rather than
        // rethrown, and still counts as found.
        bool found = false;
        Engine.Frame(() =>
        {
            GameObject go = GameObject.Find(name);
            // GameObject.Find gives the first active object with that name. A same-named object
            // that is not a button, or a button under an inactive panel, makes this return false.
            if (go == null || !buttons.TryGetValue(go, out Action onClick)) return;
            found = true;
            try
            {
                onClick();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        });
        return found;
    }

    /// <summary>The active scene's name, then each active object with what it shows.</summary>
    public static void Show()
    {
        Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // Inactive objects and objects under an inactive parent are left out.
        foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            string line = "  " + go.name + " " + go.transform.position;
            if (go.GetComponent<Text>() is Text text) line += " text=\"" + text.text + "\"";
            if (go.GetComponent<Image>() is Image image)
                line += " sprite=" + (image.overrideSprite?.name ?? "none") + " fill=" + Number(image.fillAmount);
            if (go.GetComponent<CanvasGroup>() is CanvasGroup group) line += " alpha=" + Number(group.alpha);
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// Two decimals and the invariant culture keep the output the same on every locale, for example
    /// 0.5 gives "0.50".
    /// </summary>
    static string Number(float f) => f.ToString("0.00", CultureInfo.InvariantCulture);

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent. With ui set,
    /// the object gets a RectTransform.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool ui = false)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Image Img(string name, Transform parent, float x = 0, float y = 0, Sprite sprite = null)
    {
        Image image = Obj(name, parent, x, y, true).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    static Text Label(string name, Transform parent, string text, float x = 0, float y = 0)
    {
        Text label = Obj(name, parent, x, y, true).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A button is a plain Image registered in the lookup. It reacts only through Click, by its
    /// name.
    /// </summary>
    static GameObject Button(string name, Transform parent, Action onClick, float x = 0, float y = 0)
    {
        GameObject go = Img(name, parent, x, y).gameObject;
        buttons[go] = onClick;
        return go;
    }

    /// <summary>
    /// Blank placeholder sprite; only its name tells what it shows.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    static Transform Canvas() => Obj("Canvas", null, 540, 960, true).transform;

    static GameObject MainCamera()
    {
        GameObject cam = Obj("Main Camera");
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>().orthographicSize = 10f;
        return cam;
    }

    /// <summary>
    /// Box collider of w by h with depth 1, on the given layer.
    /// </summary>
    static GameObject Collidable(string name, int layer, float w, float h, bool trigger = false)
    {
        GameObject go = Obj(name);
        go.layer = layer;
        Collider c = go.AddComponent<Collider>();
        c.size = new Vector3(w, h, 1);
        c.isTrigger = trigger;
        return go;
    }

    static GameObject Effect(string name) => Engine.Prefab(Obj(name));

    static void StartScene()
    {
        MainCamera();
        Transform canvas = Canvas();
        HO_LerpEffect title = Label("Lb_Title", canvas, "SHOOTER", 0, 400).gameObject.AddComponent<HO_LerpEffect>();
        title.udateTime = 1f;
        title.textLerp = true;
        title.lerpInterval = 2f;
        Text touch = Label("Lb_Touch", canvas, "TOUCH TO START", 0, -300);
        FadeEffect fade = touch.gameObject.AddComponent<FadeEffect>();
        fade._fadeTXT = touch;
        fade.fadeInOut = true;
        fade.fadeTime = 1f;
        Image item = Img("Img_Item", canvas, 0, 0, Art("item"));
        item.gameObject.AddComponent<ItemScreenMove>().moveSpeed = 200f;
        StartManager manager = Obj("StartManager").AddComponent<StartManager>();
        // The method group binds to this manager instance, so the manager is created before its
        // button.
        Button("Btn_Start", canvas, manager.OnClickNextScnene, 0, -500);
    }

    static void ScenarioScene()
    {
        Transform canvas = Canvas();
        HO_FadeEffectEdit story = Img("Img_Story", canvas, 0, 0, Art("story")).gameObject.AddComponent<HO_FadeEffectEdit>();
        story._fadeInOut = true;
        story.fadeTime = 1f;
        GameObject cover = Img("Pn_Cover", canvas, 0, 0, Art("cover")).gameObject;
        cover.AddComponent<CanvasGroup>();
        HO_CanvasFade coverFade = cover.AddComponent<HO_CanvasFade>();
        coverFade.crossIn = true;
        coverFade.fadeTime = 1f;
        coverFade.waitTime = 0.5f;
        FirstScenarioManager manager = Obj("FirstScenarioManager").AddComponent<FirstScenarioManager>();
        Button("Btn_Next", canvas, manager.OnClickNextScene, 400, -800);
    }

    static void CharacterSelectScene()
    {
        Transform canvas = Canvas();
        Img("Img_CharacterPos", canvas, 0, 100);
        Transform imgPos = Obj("Pos_Character", canvas, 0, 100, true).transform;
        // The lambdas read select when clicked, not when built, so they reach the manager assigned
        // at the end of this method.
        CharSelectManager select = null;
        Button("Btn_Left", canvas, () => select.OnClickLeftCharacter(), -450, 100);
        Button("Btn_Right", canvas, () => select.OnClickRightCharacter(), 450, 100);
        Button("Img_Weapon1", canvas, () => select.OnClickWeapon1(), -300, -400);
        Button("Img_Weapon2", canvas, () => select.OnClickWeapon2(), 0, -400);
        Button("Img_Weapon3", canvas, () => select.OnClickWeapon3(), 300, -400);
        Button("Btn_Select", canvas, () => select.OnClickSelect(), 0, -700);
        Image popup = Img("Pn_Popup", canvas, 0, 0, Art("popup"));
        FadeEffect popupFade = popup.gameObject.AddComponent<FadeEffect>();
        popupFade._fadeIMG = popup;
        popupFade.fadeTime = 0.5f;
        popupFade.waitTime = 0f;
        // These buttons are children of the popup, so they are hidden whenever the popup is
        // inactive.
        Button("Btn_PopUpSelect", popup.transform, () => select.OnClickPopUpSelect(), -150, -100);
        Button("Btn_PopUpCancel", popup.transform, () => select.OnClickPopUpCancel(), 150, -100);
        select = Obj("CharSelectManager").AddComponent<CharSelectManager>();
        // The cast holds because Pos_Character was made with ui set, which gives it a
        // RectTransform.
        select.imgPos = (RectTransform)imgPos;
    }

    /// <summary>
    /// The parts Main and Boss share: score, HP and level labels, the game-over panel, the
    /// ScoreManager, and the Player with its HUD, helpers and bullet prefab.
    /// </summary>
    static GameObject PlayerPart(Transform canvas)
    {
        ScoreManager score = Obj("ScoreManager").AddComponent<ScoreManager>();
        score.currentTextScore = Label("Lb_Score", canvas, "", -300, 900);
        score.maxTextScore = Label("Lb_MaxScore", canvas, "", 300, 900);
        score.currentLevel = Label("Lb_Level", canvas, "", -300, 850);
        Text hpText = Label("Lb_Hp", canvas, "", 300, 850);

        GameObject gameOver = Obj("Pn_GameOver", canvas, 0, 0, true);
        // The panel starts fully transparent. Its label is added before the panel is deactivated
        // below.
        gameOver.AddComponent<CanvasGroup>().alpha = 0f;
        GameOverPanel panel = gameOver.AddComponent<GameOverPanel>();
        panel.fadeTime = 1f;
        panel.waitTime = 0.5f;
        gameOver.AddComponent<GameOverManager>();
        Label("Lb_GameOver", gameOver.transform, "GAME OVER");
        gameOver.SetActive(false);

        GameObject bullet = Collidable("Py_Bullet", PlayerBulletLayer, 0.3f, 0.6f);
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<Bullet>().speed = 10f;
        bullet.AddComponent<RotateLerpBullet>();
        // The bullet's HUD/Image child is copied along with the bullet whenever the bullet is
        // instantiated.
        Img("Image", Obj("HUD", bullet.transform, 0, 0, true).transform);
        Engine.Prefab(bullet);

        GameObject player = Obj("Player", null, 0, -8);
        player.layer = PlayerLayer;
        player.AddComponent<CapsuleCollider>();
        Img("Img_Player", player.transform, 0, 0, Art("player"));
        // The HP bar hangs 0.8 below the player under HUD and starts hidden.
        GameObject hpDisplay = Obj("HpDisplay", Obj("HUD", player.transform, 0, -0.8f, true).transform, 0, 0, true);
        Image hpBar = Img("Img_HpBar", hpDisplay.transform);
        hpDisplay.SetActive(false);
        // Helper anchors sit 1.2 to either side of the player and 0.5 below it. They move with the
        // player.
        GameObject left = Obj("Pos_Helper1", player.transform, -1.2f, -0.5f);
        GameObject right = Obj("Pos_Helper2", player.transform, 1.2f, -0.5f);

        player.AddComponent<Player>();
        PlayerFire fire = player.AddComponent<PlayerFire>();
        fire.bulletFactory = bullet;
        player.AddComponent<PlayerAnimation>().animChangeTime = 0.3f;
        PlayerHealth health = player.AddComponent<PlayerHealth>();
        health.hpText = hpText;
        health.gameOver = gameOver;
        health.hpBar = hpBar;

        // The helpers are roots, not children of the player, starting at (±3, -10). Each is handed
        // one of the Pos_Helper anchors as its target.
        fire.helper_1 = Obj("helper_1", null, -3f, -10f);
        fire.helper_1.AddComponent<Tail>().target = left;
        fire.helper_2 = Obj("helper_2", null, 3f, -10f);
        fire.helper_2.AddComponent<Tail_Upgrade>().target = right;
        return player;
    }

    static void MainScene()
    {
        MainCamera();
        Obj("BG").AddComponent<BG>();
        Transform canvas = Canvas();
        Label("NextScenePanel", canvas, "NEXT STAGE").gameObject.SetActive(false);
        PlayerPart(canvas);
        Obj("GameManager").AddComponent<GameManager>();

        GameObject m1Points = Obj("M1_SpawnPoints");
        // M1 spawn points at x = -4 + 2i: -4, -2, 0, 2, 4, all at y 11.
        for (int i = 0; i < 5; i++) Obj("M1_Point" + i, m1Points.transform, -4 + 2 * i, 11);
        GameObject m2Points = Obj("M2_SpawnPoints"), atkPoints = Obj("M2_AtkPoints");
        for (int i = 0; i < 3; i++)
        {
            // M2 spawn points at x -3, 0, 3. Their attack points use y = 5 + i % 2, which gives 5,
            // 6, 5.
            Obj("M2_Point" + i, m2Points.transform, -3 + 3 * i, 11);
            Obj("M2_AtkPoint" + i, atkPoints.transform, -3 + 3 * i, 5 + i % 2);
        }

        // One explosion template is shared by both enemy kinds.
        GameObject explosion = Effect("Explosion");
        GameObject m1 = Collidable("M1_Enemy", EnemyLayer, 1f, 1f);
        M1_Enemy m1Enemy = m1.AddComponent<M1_Enemy>();
        m1Enemy.speed = 3f;
        m1Enemy.explosionFactory = explosion;
        GameObject m2 = Collidable("M2_Enemy", EnemyLayer, 1.2f, 1.2f);
        M2_Enemy m2Enemy = m2.AddComponent<M2_Enemy>();
        m2Enemy.moveSpeed = 2f;
        m2Enemy.explosionFactory = explosion;
        m2Enemy.dieEffectFactory = Effect("DieEffect");
        GameObject m2Bullet = Collidable("M2_Bullet", EnemyBulletLayer, 0.4f, 0.4f);
        m2Bullet.AddComponent<M2_Bullet>().moveSpeed = 0.5f;

        EnemyManager enemies = Obj("EnemyManager").AddComponent<EnemyManager>();
        enemies.m1_EnemyFactory = Engine.Prefab(m1);
        enemies.m2_EnemyFactory = Engine.Prefab(m2);
        enemies.m2_BulletFactory = Engine.Prefab(m2Bullet);
        // The boss slot is placed at (0, 7) and starts inactive.
        enemies.bossMonster = Obj("BossMonster", null, 0, 7);
        enemies.bossMonster.SetActive(false);

        ItemManager items = Obj("ItemManager").AddComponent<ItemManager>();
        GameObject itemEffect = Effect("ItemEffect");
        // Items sit on the default layer 0 as triggers.
        GameObject hpItem = Collidable("ItemHp", 0, 0.8f, 0.8f, true);
        hpItem.AddComponent<ItemHp>().effectFactory = itemEffect;
        hpItem.AddComponent<ItemViewMove>().moveSpeed = 4f;
        GameObject weaponItem = Collidable("ItemWeapon", 0, 0.8f, 0.8f, true);
        weaponItem.AddComponent<ItemWeapon>().effectFactory = itemEffect;
        weaponItem.AddComponent<ItemViewMove>().moveSpeed = 4f;
        // Slot 0 holds the HP item and slot 1 the weapon item.
        items._itemFactroy[0] = Engine.Prefab(hpItem);
        items._itemFactroy[1] = Engine.Prefab(weaponItem);
    }

    /// <summary>
    /// The pulse effect is built disabled, so a banner shows no pulse until something enables it.
    /// </summary>
    static Text Banner(string name, Transform parent)
    {
        Text label = Label(name, parent, "");
        HO_LerpEffect pulse = label.gameObject.AddComponent<HO_LerpEffect>();
        pulse.udateTime = 0.5f;
        pulse.textLerp = true;
        pulse.lerpInterval = 2f;
        pulse.enabled = false;
        return label;
    }

    static void BossScene()
    {
        MainCamera().AddComponent<BO_CamMove>();
        Transform canvas = Canvas();
        // obj_GameStart and obj_GameClear are roots, not under the canvas. Each holds its BG label
        // first, then its text label.
        foreach (string part in new[] { "GameStart", "GameClear" })
        {
            Transform banner = Obj("obj_" + part, null, 0, -4, true).transform;
            Banner("Lb_" + part + "BG", banner);
            Banner("Lb_" + part, banner);
        }
        GameObject hpDisplay = Obj("Boss_HpDisplay", canvas, 0, 800, true);
        Image hpBar = Img("Img_BossHpBar", hpDisplay.transform);
        hpDisplay.SetActive(false);

        GameObject bossBullet = Collidable("BossBullet", EnemyBulletLayer, 0.4f, 0.4f);
        GameObject explosion = Effect("Explosion");
        BossBullet bb = bossBullet.AddComponent<BossBullet>();
        bb.speed = 5f;
        bb.explosionFactory = explosion;
        GameObject missile = Collidable("TargetMissile", EnemyBulletLayer, 0.4f, 0.8f);
        TargetMissile tm = missile.AddComponent<TargetMissile>();
        tm.speed = 4f;
        tm.fallowTime = 2f;
        tm.explosionFactory = explosion;
        Obj("Img_Missile", missile.transform, 0, 0, true).AddComponent<P_TargetMissile>();

        // The position is set after creation, so it is a world position. Center sits at the boss
        // origin and FirePos 2 below it.
        GameObject bossObj = Collidable("Boss", EnemyLayer, 4f, 3f);
        bossObj.transform.position = new Vector3(0, 6, 0);
        Transform center = Obj("Center", bossObj.transform).transform;
        Transform firePos = Obj("FirePos", center, 0, -2).transform;
        Image bossImage = Img("Image", Obj("Img_Boss", bossObj.transform, 0, 0, true).transform, 0, 0, Art("boss"));
        Boss boss = bossObj.AddComponent<Boss>();
        boss.damaged_Sprite = new[] { Art("boss_damaged1"), Art("boss_damaged2") };
        boss.bossImage = bossImage;
        boss.princessSprite = Art("princess");
        // This is the same "boss" sprite given to bossImage just above, handed in as the sprite to
        // change back to.
        boss.changeBossSprite = bossImage.sprite;
        boss.hpBar = hpBar;
        boss.hpDisplay = hpDisplay;
        boss.effectFactory = explosion;
        boss.byeEffectFactory = Effect("ByeEffect");
        boss.changeEffectFactory = Effect("ChangeEffect");
        boss.dieEffectFactory = Effect("DieEffect");
        BossFire fire = bossObj.AddComponent<BossFire>();
        fire.firePos = firePos;
        fire.center = center;
        fire.bossBulletFactory = Engine.Prefab(bossBullet);
        fire.targetMissile = Engine.Prefab(missile);

        Obj("ScenarioManager").AddComponent<ScenarioManager>();
        PlayerPart(canvas);
        Obj("BossGameManger").AddComponent<BossGameManger>();
    }

    static void ResultScene()
    {
        Transform canvas = Canvas();
        foreach (string rank in new[] { "1st", "2nd" })
        {
            // The 1st row is at y 200 and the 2nd at y 0. Both rows reuse the same child names, so
            // a label is told apart only through its Horizon_ parent.
            Transform row = Obj("Horizon_" + rank, canvas, 0, rank == "1st" ? 200 : 0, true).transform;
            Label("Lb_Rank", row, rank, -400);
            Label("Lb_Score", row, "", -150);
            Label("Lb_Name", row, "", 100);
            Label("Lb_Time", row, "", 350);
        }
        Obj("ScoreSetManager").AddComponent<ScoreSetManager>();
    }

    static void TestScene()
    {
        Transform canvas = Canvas();
        Image display = Img("Img_Display", canvas, 0, 200, Art("display"));
        Test test = Obj("Test").AddComponent<Test>();
        // Two empty sprite slots.
        test.img = new Sprite[2];
        // img2 and display are the same object.
        test.img2 = display;
        test.display = display.gameObject;
        Button("Btn_Blue", canvas, test.OnClickBlue, -200, -400);
        Button("Btn_Orange", canvas, test.OnClickOrange, 200, -400);

        GameObject enemy = Obj("Enemy");
        enemy.AddComponent<Shake>();
        GameObject god = Obj("EnemyGOD", null, 0, 8);
        god.AddComponent<EnemyGOD>().enemyFactory = Engine.Prefab(enemy);
        GameObject center = Obj("Center", null, 0, -2);
        Obj("Spread").AddComponent<Spread>().center = center;
    }
}
