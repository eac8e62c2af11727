using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Boss scene: intro, fight, phases and the clear.</summary>
public class BossTests : GameTest
{
    static Boss TheBoss => Get<Boss>("Boss");
    /// <summary>
    /// The shown boss picture is the overrideSprite of the child named Image under Img_Boss; tests
    /// follow its sprite name.
    /// </summary>
    static Image BossImage => Find("Img_Boss").transform.Find("Image").GetComponent<Image>();
    static Vector3 ShipPos => Find("Player").transform.position;

    /// <summary>The Boss scene with its intro played out and control handed over.</summary>
    static void LoadFight()
    {
        Load("Boss");
        // Fifteen seconds clears the intro: the first test finds control handed over after 1 + 2 +
        // 5 + 5.8 + 0.5 + 0.7 = 15 seconds.
        Wait(15f);
        Assert.True(TheBoss.enabled);
    }

    [Fact]
    public void IntroClimbsShakesChangesBossAndHandsOverAfterStart()
    {
        Load("Boss");
        Assert.Equal("princess", BossImage.overrideSprite.name);
        Assert.False(Get<Player>("Player").enabled);
        Assert.False(Get<PlayerFire>("Player").enabled);
        Assert.False(TheBoss.enabled);
        Assert.False(Get<BossFire>("Boss").enabled);

        Wait(1f);
        // One second in, the ship is expected partway up its climb, between -6.8 and -6.
        Assert.InRange(ShipPos.y, -6.8f, -6f);
        Wait(2f);
        // At 3 seconds the camera is away from its rest point (0, 0, -10) by more than the 1e-5
        // that Vector3 equality allows, which shows the shake.
        Assert.NotEqual(new Vector3(0, 0, -10), Find("Main Camera").transform.position);
        Wait(5f);
        Assert.Equal("boss", BossImage.overrideSprite.name);
        Wait(5.8f);
        // By 13.8 seconds the camera is back at rest, and the START label is up and scaling while
        // the ship is still locked.
        Assert.Equal(new Vector3(0, 0, -10), Find("Main Camera").transform.position);
        Assert.Equal("S T A R T", TextOf("Lb_GameStart"));
        Assert.True(Get<HO_LerpEffect>("Lb_GameStart").enabled);
        Wait(0.5f);
        Assert.True(Find("Lb_GameStart").transform.localScale.x > 1.01f);
        Assert.False(Get<Player>("Player").enabled);

        Wait(0.7f);
        // Find returns only active objects, so null here means obj_GameStart is gone or hidden at
        // 15 seconds, when all four scripts switch on.
        Assert.Null(Find("obj_GameStart"));
        Assert.True(Get<Player>("Player").enabled);
        Assert.True(Get<PlayerFire>("Player").enabled);
        Assert.True(TheBoss.enabled);
        Assert.True(Get<BossFire>("Boss").enabled);
    }

    [Fact]
    public void ShipBulletsHitTheBossForPointsWithBarAndFlash()
    {
        LoadFight();
        // After 0.6 seconds of fight, boss bullets are already active in the scene.
        Wait(0.6f);
        Assert.NotEmpty(Active("BossBullet(Clone)"));
        Wait(0.6f);
        int hp = TheBoss.BossHP;
        // Score is 100 per hp lost, so hp 95 must come with a score of 500.
        Assert.InRange(hp, 90, 99);
        Assert.Equal((100 - hp) * 100, ScoreManager.instance.Score);
        Assert.NotNull(Find("Boss_HpDisplay"));
        Assert.True(Get<Image>("Img_BossHpBar").fillAmount < 1f);
        Assert.Equal("boss_damaged2", BossImage.overrideSprite.name);
    }

    [Fact]
    public void SavedTierZeroStillFiresAtTierOne()
    {
        // A saved tier of 0 is expected to be raised to 1, and those shots must still cut the
        // boss's hp within 2 seconds.
        PlayerPrefs.SetInt("WeaponLV", 0);
        LoadFight();
        Assert.Equal(1, Get<PlayerFire>("Player").Weapon);
        Wait(2f);
        Assert.True(TheBoss.BossHP < 100);
    }

    [Fact]
    public void BossBulletsAndMissilesCostTheShipHp()
    {
        Load("Boss");
        Wait(1f);
        // The missile is spawned during the intro at (3, 0, 0). Each hit is expected to cost one
        // hp: 9 after the missile, then 8 after the bullet.
        GameObject missile = Object.Instantiate(Get<BossFire>("Boss").targetMissile);
        missile.transform.position = new Vector3(3, 0, 0);
        Wait(1.8f);
        Assert.Equal(9, PlayerHealth.Instance.PlayerHP);
        Assert.Empty(Active("TargetMissile(Clone)"));

        // The bullet is taken out of the pool list and placed on the ship. One frame later it is
        // expected back in bossBulletList.
        GameObject bullet = BossFire.Instance.bossBulletList[0];
        BossFire.Instance.bossBulletList.RemoveAt(0);
        bullet.SetActive(true);
        bullet.transform.position = ShipPos;
        Wait(1 / 60f);
        Assert.Equal(8, PlayerHealth.Instance.PlayerHP);
        Assert.Contains(bullet, BossFire.Instance.bossBulletList);
    }

    [Fact]
    public void PhasesStepAtEightySixtyFortyAndZeroHpDestroysTheBoss()
    {
        LoadFight();
        Boss boss = TheBoss;
        Assert.Equal(Boss.State.Attack1, boss.m_state);
        // Phases change below a threshold, not at it: 80 keeps Attack1 and 79 gives Attack2. The
        // same holds at 59 and 39.
        boss.BossHP = 80;
        Wait(1 / 60f);
        Assert.Equal(Boss.State.Attack1, boss.m_state);
        boss.BossHP = 79;
        Wait(1 / 60f);
        Assert.Equal(Boss.State.Attack2, boss.m_state);
        Assert.True(BossFire.Instance.atk2 || BossFire.Instance.atk3);
        boss.BossHP = 59;
        Wait(1 / 60f);
        Assert.Equal(Boss.State.Attack3, boss.m_state);
        Assert.True(BossFire.Instance.atk1 && BossFire.Instance.atk2 && BossFire.Instance.atk3);
        Assert.Equal(0.3f, BossFire.Instance.fire1Time);
        boss.BossHP = 39;
        Wait(1 / 60f);
        Assert.Equal(Boss.State.Attack4, boss.m_state);
        Assert.Equal(0.15f, BossFire.Instance.fire1Time);
        Wait(1.3f);
        Assert.NotEmpty(Active("TargetMissile(Clone)"));

        // The state is checked before any Wait, so setting BossHP to 0 moves to Die at once; the
        // boss object is gone one frame later.
        boss.BossHP = 0;
        Assert.Equal(Boss.State.Die, boss.m_state);
        Wait(1 / 60f);
        Assert.Null(Find("Boss"));
        Assert.NotEmpty(Active("DieEffect(Clone)"));
    }

    [Fact]
    public void BurstWaitsForEighteenFreeBullets()
    {
        LoadFight();
        BossFire fire = BossFire.Instance;
        fire.atk1 = false;
        fire.atk2 = true;
        // This leaves 20 bullets in the pool. A burst takes 18 and leaves 2. The count staying at
        // 2 shows that no burst starts with fewer than 18 free, and NoException is checked after
        // that.
        fire.bossBulletList.RemoveRange(0, fire.bossBulletList.Count - 20);
        Wait(2.1f);
        Assert.Equal(2, fire.bossBulletList.Count);
        Wait(2.1f);
        Assert.Equal(2, fire.bossBulletList.Count);
        NoException();
    }

    [Fact]
    public void LastHitShowsClearSavesScoreAndTimeAndOpensResult()
    {
        PlayerPrefs.SetFloat("GameTime", 150f);
        LoadFight();
        // The field is set directly, so a few hits finish the boss within 2 seconds. The saved 150
        // seconds of play grows by about the 17 seconds since loading: 150 + 15 + 2 = 167, inside
        // 165 to 168.
        TheBoss._bossHp = 3;
        Wait(2f);
        Assert.Null(Find("Boss"));
        Assert.Equal(ScoreManager.instance.Score, PlayerPrefs.GetInt("CurScore"));
        Assert.True(ScoreManager.instance.Score >= 100);
        Assert.InRange(PlayerPrefs.GetFloat("GameTime"), 165f, 168f);
        Wait(1f);
        Assert.Equal("C L E A R", TextOf("Lb_GameClear"));
        // Three more seconds after the CLEAR label, the Result scene is expected to be loaded.
        Wait(3f);
        Assert.Equal("Result", Scene);
    }
}
