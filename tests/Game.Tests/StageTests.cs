/*
 * Plays the Main scene, and on into Boss, reading the managers' singletons and pools directly.
 * PlayerFire.bulletList, EnemyManager's M1, M2 and bullet lists and ItemManager's item lists hold
 * idle objects. A drop in a count therefore means objects were taken, and Contains after
 * deactivation means one was returned. LoadQuietMain stretches the M1 spawn interval, so only
 * enemies a test places with DiveM1 or by hand are present. Static fields such as Player.level and
 * M1_Enemy.moveTarget outlive scene loads, so tests set them before the frames that read them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Main scene: ship, fire, enemies, pickups, HP, score and the stage clock.</summary>
public class StageTests : GameTest
{
    /// <summary>
    /// Looked up on every use, so after a scene reload it returns the new ship.
    /// </summary>
    static PlayerFire Fire => Get<PlayerFire>("Player");
    static Vector3 ShipPos => Find("Player").transform.position;

    /// <summary>Bullets taken from the pool over the given time.</summary>
    static int Shots(float seconds)
    {
        // The count is net: bullets that return to the pool during the wait cancel out ones taken.
        int before = Fire.bulletList.Count;
        Wait(seconds);
        return before - Fire.bulletList.Count;
    }

    /// <summary>Bullets taken from the pool at once by moving up one weapon tier, as a weapon item does.</summary>
    static int Upgrade()
    {
        int before = Fire.bulletList.Count;
        // The Weapon setter takes its bullets at once, with no frame run, so this counts only the
        // upgrade's own volley.
        Fire.Weapon++;
        return before - Fire.bulletList.Count;
    }

    /// <summary>Main with no enemy spawning, so only what a test places meets the ship's bullets.</summary>
    static void LoadQuietMain()
    {
        Load("Main");
        // A 1000-second interval keeps automatic M1 spawns out of every test's time span.
        EnemyManager.Instance.m1_createTime = 1000f;
    }

    /// <summary>Sends a pooled M1 straight down from a point, as EnemyManager does.</summary>
    static GameObject DiveM1(float x, float y)
    {
        // Removing the M1 from the list keeps it from being handed out again. moveTarget false
        // makes it dive straight down instead of aiming.
        GameObject m1 = EnemyManager.Instance.m1_EnemyList[0];
        EnemyManager.Instance.m1_EnemyList.RemoveAt(0);
        M1_Enemy.moveTarget = false;
        m1.transform.position = new Vector3(x, y, 0);
        m1.SetActive(true);
        return m1;
    }

    [Fact]
    public void SavedCharacterAndWeaponPickShipSpriteFramesAndBullets()
    {
        // The indices are zero-based: the third character with the second weapon, hence
        // ch3_weapon2.
        PlayerPrefs.SetInt("CharIndex", 2);
        PlayerPrefs.SetInt("WeaponIndex", 1);
        Engine.Start("Main");
        // Animation is off for the first frame so the still sprite chosen at start can be checked
        // before animation frames replace it.
        Get<PlayerAnimation>("Player").enabled = false;
        Engine.Frame();
        Assert.Equal("ch3_weapon2", SpriteOf("Img_Player"));

        Get<PlayerAnimation>("Player").enabled = true;
        Wait(0.1f);
        Assert.Equal("ch3_w2_anim3", SpriteOf("Img_Player"));
        Wait(0.3f);
        Assert.Equal("ch3_w2_anim2", SpriteOf("Img_Player"));
        // The bullet's HUD child image carries the same weapon sprite as the ship.
        GameObject bullet = Active("Py_Bullet(Clone)")[0];
        Assert.Equal("ch3_weapon2", bullet.transform.Find("HUD").GetChild(0).GetComponent<Image>().overrideSprite.name);
    }

    [Fact]
    public void DraggingTheShipMovesItSidewaysWithinBounds()
    {
        Load("Main");
        // Only x follows the pointer. 1920 pixels span 20 world units (96 pixels each), so 260
        // pixels move the ship about 2.708; the 408-pixel climb leaves y at -8.
        Drag(540, 192, 800, 600);
        Assert.Equal(260f * 20f / 1920f, ShipPos.x, 3);
        Assert.Equal(-8f, ShipPos.y);

        // Another 280 pixels would reach 5.625, which is clamped to 4.8. The next drag starts at
        // pixel 1000, on the ship at 540 + 4.8 × 96 ≈ 1001, and its -1000 pixels clamp at -4.8.
        Drag(800, 192, 1080, 192);
        Assert.Equal(4.8f, ShipPos.x, 3);
        Drag(1000, 192, 0, 192);
        Assert.Equal(-4.8f, ShipPos.x, 3);
    }

    [Fact]
    public void DragThatStartsOffTheShipDoesNotMoveIt()
    {
        Load("Main");
        // Pixel 900 is 360 pixels, or 3.75 units, right of the ship at x 0, so this press misses
        // it and the drag is ignored.
        Drag(900, 192, 100, 192);
        Assert.Equal(0f, ShipPos.x);
    }

    [Fact]
    public void ShipAutoFiresSingleShotsFromThePool()
    {
        LoadQuietMain();
        // The pool holds 30 bullets (the empty-pool test counts 30 active), and one was already
        // fired in the first frame.
        Assert.Equal(29, Fire.bulletList.Count);
        Assert.Equal(2, Shots(1f));
        Assert.Single(Active("Py_Bullet(Clone)").Where(b => b.transform.position.y < -7f));
    }

    [Fact]
    public void EachWeaponTierChangesTheFiringUpToFive()
    {
        LoadQuietMain();
        // A larger refilled pool keeps the high tiers from running dry mid-count.
        Fire.bulletPoolSize = 400;
        Fire.FillBullet();
        Wait(0.5f);
        // Expected per tier: 1 fires 2 a second; 2 fires 5 a second; 3 takes 2 at once, then fires
        // 10 a second; 4 fires 2 a frame (20 in 10 frames); 5 takes 3 at once, then fires 3 a
        // frame. A sixth step changes nothing.
        Assert.Equal(2, Shots(1f));
        Assert.Equal(0, Upgrade());
        Wait(0.5f);
        Assert.Equal(5, Shots(1f));
        Assert.Equal(2, Upgrade());
        Assert.Equal(10, Shots(1f));
        Assert.Equal(0, Upgrade());
        Wait(0.2f);
        Assert.Equal(20, Shots(10 / 60f));
        Assert.Equal(3, Upgrade());
        Assert.Equal(30, Shots(10 / 60f));
        Assert.Equal(0, Upgrade());
        Assert.Equal(30, Shots(10 / 60f));
    }

    [Fact]
    public void ShotIsSkippedWhileThePoolIsEmpty()
    {
        LoadQuietMain();
        // Four steps reach tier 5, whose three-a-frame firing drains all 30 bullets within 0.5 s.
        for (int tier = 2; tier <= 5; tier++) Fire.Weapon++;
        Wait(0.5f);
        Assert.Empty(Fire.bulletList);
        Assert.Equal(30, Active("Py_Bullet(Clone)").Length);
        NoException();

        // One pooled bullet is still there after 0.1 s of tier-5 firing, yet three are all taken
        // within one frame: a volley is skipped unless the pool has enough bullets for it.
        Fire.AddDeactiveBullet(Active("Py_Bullet(Clone)")[0]);
        Assert.Single(Fire.bulletList);
        Wait(0.1f);
        Assert.Single(Fire.bulletList);
        Fire.AddDeactiveBullet(Active("Py_Bullet(Clone)")[0]);
        Fire.AddDeactiveBullet(Active("Py_Bullet(Clone)")[0]);
        Wait(1 / 60f);
        Assert.Empty(Fire.bulletList);
    }

    [Fact]
    public void EnemiesSpawnByLevelAndM2FiresAimedBullets()
    {
        // At level 1, one M1 appears within 2.1 s and keeps moving down.
        Load("Main");
        Wait(2.1f);
        GameObject m1 = Assert.Single(Active("M1_Enemy(Clone)"));
        float y = m1.transform.position.y;
        Wait(0.2f);
        Assert.True(m1.transform.position.y < y);

        // At level 2 an M2 appears and flies to one of the attack points. GetComponentsInChildren
        // includes the parent's own Transform at index 0, which the targetPoint index counts from.
        Player.level = 2;
        Wait(4.1f);
        GameObject m2 = Assert.Single(Active("M2_Enemy(Clone)"));
        M2_Enemy enemy = m2.GetComponent<M2_Enemy>();
        Vector3 goal = Find("M2_AtkPoints").GetComponentsInChildren<Transform>()[enemy.targetPoint].position;
        Wait(2f);
        Assert.Equal(M2_Enemy.State.attack, enemy.m_state);
        Assert.True(Vector3.Distance(m2.transform.position, goal) < 0.2f);
        Wait(4f);
        GameObject shot = Active("M2_Bullet(Clone)").First();
        Vector3 from = shot.transform.position;
        Wait(0.1f);
        Vector3 heading = shot.transform.position - from, toShip = ShipPos - from;
        // Compares only x and y: a cosine above 0.99 keeps the bullet's heading within about 8
        // degrees of the line to the ship.
        Assert.True(heading.x * toShip.x + heading.y * toShip.y > 0.99f * heading.magnitude * toShip.magnitude);
    }

    [Fact]
    public void AimedM1DivesTowardTheShip()
    {
        Load("Main");
        GameObject m1 = EnemyManager.Instance.m1_EnemyList[0];
        // Aimed mode, from (4, 10) toward the ship at (0, -8): the line drops 18 for every 4 it
        // moves left, a slope of 4.5.
        M1_Enemy.moveTarget = true;
        m1.transform.position = new Vector3(4, 10, 0);
        m1.SetActive(true);
        Wait(0.5f);
        Assert.True(m1.transform.position.x < 4f);
        Assert.Equal(18f / 4f, (m1.transform.position.y - 10f) / (m1.transform.position.x - 4f), 2);
    }

    [Fact]
    public void ShotM1Scores50AndExplodesAndM1ReachingTheShipCostsHp()
    {
        LoadQuietMain();
        // Starting 5 units above the ship at (0, -8), the M1 meets its bullets within 0.5 s, for
        // 50 points.
        DiveM1(0, -3);
        Wait(0.5f);
        Assert.Equal(50, ScoreManager.instance.Score);
        Assert.NotEmpty(Active("Explosion(Clone)"));

        // This M1 touches the ship: HP drops from 10 to 9 and the score stays at 50.
        DiveM1(0.8f, -7.5f);
        Wait(1 / 60f);
        Assert.Equal(9, PlayerHealth.Instance.PlayerHP);
        Assert.Equal(50, ScoreManager.instance.Score);
    }

    [Fact]
    public void M2DiesOnTheThirdHitFor300AndItsBulletCostsTwoHp()
    {
        LoadQuietMain();
        GameObject m2 = EnemyManager.Instance.m2_EnemyList[0];
        EnemyManager.Instance.m2_EnemyList.RemoveAt(0);
        m2.GetComponent<M2_Enemy>().targetPoint = 0;
        m2.transform.position = new Vector3(0, 0, 0);
        m2.SetActive(true);
        // Two hits leave 1 HP without scoring, and the next hit kills it for 300 points.
        Wait(1.3f);
        Assert.Equal(1, m2.GetComponent<M2_Enemy>().M2_EnemyHP);
        Assert.Equal(0, ScoreManager.instance.Score);
        Wait(0.5f);
        Assert.False(m2.activeSelf);
        Assert.Equal(300, ScoreManager.instance.Score);
        Assert.NotEmpty(Active("DieEffect(Clone)"));

        // An M2 bullet on the ship costs 2 HP (10 to 8) and goes back to its pool.
        GameObject shot = EnemyManager.Instance.m2_BulletList[0];
        shot.transform.position = ShipPos;
        shot.SetActive(true);
        Wait(0.1f);
        Assert.Equal(8, PlayerHealth.Instance.PlayerHP);
        Assert.Contains(shot, EnemyManager.Instance.m2_BulletList);
    }

    [Fact]
    public void M1KillDropsItemsThatTheShipPicksUp()
    {
        LoadQuietMain();
        // Drops are random, but the constructor's fixed seed makes the kill count repeatable. Up
        // to 60 kills are tried until both item kinds are out.
        for (int kill = 0; kill < 60 && (Active("ItemHp(Clone)").Length == 0 || Active("ItemWeapon(Clone)").Length == 0); kill++)
        {
            DiveM1(0, -4);
            Wait(0.5f);
        }
        GameObject hp = Active("ItemHp(Clone)").First(), weapon = Active("ItemWeapon(Clone)").First();
        // Both items are picked up in one frame: HP goes from 10 to 11, past the starting value,
        // and the weapon tier goes from 1 to 2.
        hp.transform.position = ShipPos;
        weapon.transform.position = ShipPos;
        Wait(1 / 60f);
        Assert.Equal(11, PlayerHealth.Instance.PlayerHP);
        Assert.Equal(2, Fire.Weapon);
        Assert.False(hp.activeSelf);
        Assert.Contains(hp, ItemManager.Instance.hpItemList);
    }

    [Fact]
    public void ItemsBounceInTheFieldAndTimeOut()
    {
        LoadQuietMain();
        GameObject hp = ItemManager.Instance.hpItemList[0], weapon = ItemManager.Instance.weaponItemList[0];
        hp.transform.position = new Vector3(4.4f, 10.4f, 0);
        weapon.transform.position = new Vector3(-4.4f, 0, 0);
        hp.SetActive(true);
        weapon.SetActive(true);
        Wait(1f);
        // After one second the HP item has travelled about 3.6 left and 3.6 down from (4.4, 10.4).
        Assert.InRange(hp.transform.position.x, 0.5f, 1f);
        Assert.InRange(hp.transform.position.y, 6.5f, 7f);
        Wait(6.3f);
        // The weapon item's lifetime ends between 7.3 s and 8.1 s, and the HP item's ends after
        // 8.1 s but before 14.1 s.
        Assert.True(weapon.activeSelf);
        Assert.True(weapon.transform.position.y < ShipPos.y);
        Wait(0.8f);
        Assert.False(weapon.activeSelf);
        Assert.True(hp.activeSelf);
        Wait(6f);
        Assert.False(hp.activeSelf);
        Assert.Contains(weapon, ItemManager.Instance.weaponItemList);
    }

    [Fact]
    public void HpBarShowsOnEveryChangeAndGameOverPanelFire1ReturnsToTitle()
    {
        Load("Main");
        // The bar is hidden until HP changes. It then shows a fill still sliding toward 5/10,
        // hides again by 2.1 s, and leaves the fill at 0.5.
        Assert.Null(Find("HpDisplay"));
        PlayerHealth.Instance.PlayerHP -= 5;
        Wait(0.5f);
        Assert.NotNull(Find("HpDisplay"));
        Assert.InRange(Get<Image>("Img_HpBar").fillAmount, 0.5f, 0.99f);
        Wait(1.6f);
        Assert.Null(Find("HpDisplay"));
        Assert.Equal(0.5f, PlayerHealth.Instance.hpBar.fillAmount, 2);

        // Half a second of wait, then half of the one-second fade.
        PlayerHealth.Instance.PlayerHP = 0;
        Wait(1f);
        Assert.NotNull(Find("Pn_GameOver"));
        Assert.InRange(Get<CanvasGroup>("Pn_GameOver").alpha, 0.4f, 0.6f);
        // Once the panel is showing, a press and release returns to the title.
        Drag(10, 10, 10, 10);
        Assert.Equal("Start", Scene);
    }

    [Fact]
    public void HpZeroStopsTheShipAndReloadsTheStage()
    {
        Load("Main");
        GameManager.Instance.currentTime = 40f;
        ScoreManager.instance.Score = 500;
        // Dropping from 10 to 0 ends the game inside the setter itself, before any frame: the log
        // line, the panel and both disabled ship components are checked without Wait.
        PlayerHealth.Instance.PlayerHP -= 10;
        Assert.Contains("Game Over", log.ToString());
        Assert.NotNull(Find("Pn_GameOver"));
        Assert.False(Get<Player>("Player").enabled);
        Assert.False(Fire.enabled);

        // During the 2.9 s wait the clock passes 30 s from 40, so the level rises to 2 while the
        // score holds 500. The reload comes before 3.1 s.
        Wait(2.9f);
        Assert.Equal(500, ScoreManager.instance.Score);
        Assert.Equal(2, Player.level);
        Wait(0.2f);
        Assert.Equal("Main", Scene);
        Assert.Equal(0, ScoreManager.instance.Score);
        // After the reload the score is 0, the label shows level 1, HP is full and no panel
        // remains, and no M2 appears in the next 10 s.
        Assert.Equal("Lv : 1", TextOf("Lb_Level"));
        Wait(10f);
        Assert.Empty(Active("M2_Enemy(Clone)"));
        Assert.Equal(10, PlayerHealth.Instance.PlayerHP);
        Assert.Null(Find("Pn_GameOver"));
    }

    [Fact]
    public void ScoreAndBestScoreLabelsKeepTheRecordInPlayerPrefs()
    {
        PlayerPrefs.SetInt("MaxScore", 1000);
        Load("Main");
        // The label format at load is "SCORE" in capitals, while the score setter writes "Score".
        Assert.Equal("SCORE  : 0", TextOf("Lb_Score"));
        Assert.Equal("Max Score  : 1000", TextOf("Lb_MaxScore"));

        ScoreManager.instance.Score += 300;
        Assert.Equal("Score  : 300", TextOf("Lb_Score"));
        Assert.Equal("Max Score  : 1000", TextOf("Lb_MaxScore"));
        // Going past the 1000 record to 1200 updates the label and saves the new record at once.
        ScoreManager.instance.Score += 900;
        Assert.Equal("Max Score  : 1200", TextOf("Lb_MaxScore"));
        Assert.Equal(1200, PlayerPrefs.GetInt("MaxScore"));
    }

    [Fact]
    public void StageClockRaisesLevelAt30And90Seconds()
    {
        Load("Main");
        // Starting just under each threshold, 0.05 s stays below it and another 0.1 s crosses it.
        GameManager.Instance.currentTime = 29.9f;
        Wait(0.05f);
        Assert.Equal(1, Player.level);
        Wait(0.1f);
        Assert.Equal(2, Player.level);
        GameManager.Instance.currentTime = 89.9f;
        Wait(0.05f);
        Assert.Equal(2, Player.level);
        Wait(0.1f);
        Assert.Equal(3, Player.level);
    }

    [Fact]
    public void BackgroundScrollsDownWithoutEnd()
    {
        Load("Main");
        // At speed 30, 120 frames scroll 60 units, three loops of 20. The lowest point comes near
        // -20 and never passes it, because the position wraps back.
        Get<BG>("BG").speed = 30f;
        float lowest = 0f;
        for (int frame = 0; frame < 120; frame++)
        {
            Wait(1 / 60f);
            lowest = System.Math.Min(lowest, Find("BG").transform.position.y);
        }
        // Nearly a whole loop down, and never past it, over three loops' worth of scrolling.
        Assert.InRange(lowest, -20f, -19f);
        Assert.InRange(Find("BG").transform.position.y, -20f, 0f);
    }

    [Fact]
    public void StageEndsWithWalkOffIntoBossCarryingWeaponAndScore()
    {
        Load("Main");
        // Three steps raise the weapon to tier 4. A clock of 144.9 s ends the stage within 0.2 s
        // and switches the enemy manager off.
        for (int tier = 2; tier <= 4; tier++) Fire.Weapon++;
        ScoreManager.instance.Score = 750;
        GameManager.Instance.currentTime = 144.9f;
        Wait(0.2f);
        Assert.False(EnemyManager.Instance.gameObject.activeSelf);
        Wait(5f);
        NoException();
        Assert.Equal(4, Player.level);
        // The score and weapon tier saved here are what the Boss scene shows later.
        Assert.Equal(750, PlayerPrefs.GetInt("CurScore"));
        Assert.Equal(4, PlayerPrefs.GetInt("WeaponLV"));
        Wait(3f);
        Assert.Equal(0.3f, Get<BG>("BG").speed);
        float y = Find("BG").transform.position.y;
        Wait(1f);
        // Adding 20 and taking % 20 turns one second of downward travel into a positive distance
        // even if the background wrapped in between. At speed 0.3 the result is 0.3.
        Assert.Equal(0.3f, (y - Find("BG").transform.position.y + 20f) % 20f, 2);
        Assert.True(Find("Player").transform.position.y > -8f);
        Wait(4.5f);
        // The next-scene panel shows about 12.7 s after the stage ends, and the switch to Boss
        // comes within 5 s more.
        Assert.NotNull(Find("NextScenePanel"));
        Assert.Equal("Main", Scene);
        Wait(5f);
        Assert.Equal("Boss", Scene);
        Assert.Equal("SCORE  : 750", TextOf("Lb_Score"));
        Wait(17f);
        // The Boss scene keeps tier 4, and 17 s of fire brings the boss below 100 HP.
        Assert.Equal(4, Fire.Weapon);
        Assert.True(Get<Boss>("Boss").BossHP < 100);
    }

    [Fact]
    public void UnusedPublicCallsWorkWhenCalled()
    {
        // These zero-based indices choose character 2 with weapon 3, which gives the ch2_weapon3
        // sprite and the c2w3 log text.
        PlayerPrefs.SetInt("CharIndex", 1);
        PlayerPrefs.SetInt("WeaponIndex", 2);
        LoadQuietMain();
        int pool = Fire.bulletList.Count;
        WithFire1(Fire.FireOneLine);
        WithFire1(Fire.FireTowLine);
        WithFire1(Fire.FireHelper);
        // The three calls take 9 bullets from the pool in total, one frame each.
        Assert.Equal(pool - 9, Fire.bulletList.Count);
        Assert.NotNull(Find("helper_1"));
        Wait(1f);
        // After a second, helper_2 sits exactly on its point and helper_1 within 0.1 of its own.
        Assert.Equal(Find("Pos_Helper2").transform.position, Find("helper_2").transform.position);
        Assert.True(Vector3.Distance(Find("Pos_Helper1").transform.position, Find("helper_1").transform.position) < 0.1f);

        Player.level = 4;
        // The label ends at 500, the last value passed, not the 2750 sum. At level 4 this raises
        // the level to 5, and a BossMonster appears within 0.1 s.
        for (int kill = 1; kill <= 10; kill++) ScoreManager.instance.SetScore(kill * 50);
        Assert.Equal(5, Player.level);
        Assert.Equal("SCORE  : 500", TextOf("Lb_Score"));
        Wait(0.1f);
        Assert.NotNull(Find("BossMonster"));

        GameManager.Instance.LoadWeapon();
        Assert.Equal("ch2_weapon3", GameManager.Instance.weaponImage.name);
        Get<PlayerAnimation>("Player").LoadWeapon();
        // Split gives one more part than there are matches, so Length - 2 == 2 means c2w3 appears
        // three times in the log.
        Assert.Equal(2, log.ToString().Split("c2w3").Length - 2);
    }
}
