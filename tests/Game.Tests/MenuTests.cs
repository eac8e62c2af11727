/*
 * Drives the menu scenes through GameTest's helpers. It loads Start, Scenario, CharacterSelect,
 * Result or Test, clicks named buttons, and checks the active scene, sprite names, portrait
 * positions, popup alpha and the PlayerPrefs keys those scenes write. Portraits and PortraitXs
 * read the spawned portrait clones in Engine.Objects order, so every expected array lists them in
 * that order. LoadResult writes the three keys the Result table shows before loading the scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Title, intro, character select, result table and the Test scene.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Matches by name only, with no activity filter unlike Active, and keeps Engine.Objects order.
    /// </summary>
    static Image[] Portraits() =>
        Engine.Objects.Where(o => o.name == "Img_CharacterPos(Clone)").Select(o => o.GetComponent<Image>()).ToArray();

    /// <summary>
    /// Neighbouring portraits sit 400 apart, and each arrow step shifts the whole row by 400.
    /// </summary>
    static float[] PortraitXs() => Portraits().Select(p => p.transform.position.x).ToArray();

    /// <summary>The result table's two rows of texts for a run, a record and a time.</summary>
    static string[][] LoadResult(int score, int maxScore, float gameTime)
    {
        // The constructor cleared PlayerPrefs, so all three keys are set here on every call.
        PlayerPrefs.SetInt("CurScore", score);
        PlayerPrefs.SetInt("MaxScore", maxScore);
        PlayerPrefs.SetFloat("GameTime", gameTime);
        Load("Result");
        // Each row's Text children come in hierarchy order: rank, score, name, time.
        return new[] { "Horizon_1st", "Horizon_2nd" }
            .Select(row => Find(row).GetComponentsInChildren<Text>().Select(t => t.text).ToArray()).ToArray();
    }

    [Fact]
    public void TitleAndIntroButtonsLeadToCharacterSelect()
    {
        Load("Start");
        Click("Btn_Start");
        Assert.Equal("Scenario", Scene);
        Click("Btn_Next");
        Assert.Equal("CharacterSelect", Scene);
    }

    [Fact]
    public void EffectsFadeASpriteWithoutImageAndKeepTheRestAngle()
    {
        Load("Scenario");
        GameObject sprite = Engine.Prefab(new GameObject("Sprite"));
        sprite.AddComponent<SpriteRenderer>();
        HO_FadeEffectEdit fade = sprite.AddComponent<HO_FadeEffectEdit>();
        fade._fadeIn = true;
        fade.fadeTime = 1f;
        GameObject tilted = Engine.Prefab(new GameObject("Tilted", typeof(RectTransform)));
        tilted.transform.rotation = Quaternion.Euler(0, 0, 30);
        HO_LerpEffect pulse = tilted.AddComponent<HO_LerpEffect>();
        pulse.rotLerp = true;
        pulse.udateTime = 1f;
        SpriteRenderer renderer = Object.Instantiate(sprite).GetComponent<SpriteRenderer>();
        tilted = Object.Instantiate(tilted);

        // Half of the one-second fadeTime, so a fade in from alpha 0 is near 0.5. The rotation
        // lerp starts from the 30 degrees set before Instantiate and may have turned at most 10
        // more.
        Wait(0.5f);
        NoException();
        Assert.InRange(renderer.color.a, 0.4f, 0.6f);
        Assert.InRange(tilted.transform.eulerAngles.z, 30f, 40f);
    }

    [Fact]
    public void ArrowsBrowseCharactersAndWeaponIconChangesPortrait()
    {
        Load("CharacterSelect");
        // The row starts at x 540, 940 and 1340, each portrait showing its character's first
        // weapon.
        Assert.Equal(new[] { "character1_1", "character2_1", "character3_1" }, Portraits().Select(p => p.overrideSprite.name));
        Assert.Equal(new[] { 540f, 940f, 1340f }, PortraitXs());

        // One step right moves every portrait by -400, putting character 2 at 540, and the weapon
        // icons switch to character 2's set.
        Click("Btn_Right");
        Assert.Equal(new[] { 140f, 540f, 940f }, PortraitXs());
        Assert.Equal("ch2_weapon1", SpriteOf("Img_Weapon1"));
        Assert.Equal("ch2_weapon3", SpriteOf("Img_Weapon3"));

        // The middle portrait (index 1, character 2) takes the clicked icon's third weapon sprite.
        Click("Img_Weapon3");
        Assert.Equal("character2_3", Portraits()[1].overrideSprite.name);
    }

    [Fact]
    public void ArrowsHideAtEachEndAndStepLeftKeepsRowInOrder()
    {
        Load("CharacterSelect");
        // At the first character the left arrow does not exist, so the raw Scenes.Click is used to
        // expect false instead of Click's assert.
        Assert.Null(Find("Btn_Left"));
        Assert.False(Scenes.Click("Btn_Left"));

        // Two steps reach the last of three characters: the row ends at -260, 140, 540 and the
        // right arrow is gone.
        Click("Btn_Right");
        Click("Btn_Right");
        Assert.Null(Find("Btn_Right"));
        Assert.NotNull(Find("Btn_Left"));
        Assert.False(Scenes.Click("Btn_Right"));
        Assert.Equal(new[] { -260f, 140f, 540f }, PortraitXs());

        Click("Btn_Left");
        Assert.NotNull(Find("Btn_Right"));
        Assert.Equal(new[] { 140f, 540f, 940f }, PortraitXs());
        Assert.Equal("ch2_weapon2", SpriteOf("Img_Weapon2"));

        Click("Btn_Left");
        Assert.Null(Find("Btn_Left"));
        Assert.Equal(new[] { 540f, 940f, 1340f }, PortraitXs());
    }

    [Fact]
    public void SelectOpensPopupCancelHidesItConfirmSavesAndStartsMain()
    {
        Load("CharacterSelect");
        Assert.False(Scenes.Click("Btn_PopUpSelect"));
        Click("Btn_Right");
        Click("Img_Weapon3");

        // The popup fades in from alpha 0, and 0.6 s brings it to 1 within two decimals.
        Click("Btn_Select");
        Assert.Equal(0f, Get<Image>("Pn_Popup").color.a);
        Wait(0.6f);
        Assert.Equal(1f, Get<Image>("Pn_Popup").color.a, 2);

        // Cancel fades it out: partly faded at 0.2 s and removed by 0.4 s.
        Click("Btn_PopUpCancel");
        Wait(0.2f);
        Assert.InRange(Get<Image>("Pn_Popup").color.a, 0.1f, 0.9f);
        Wait(0.2f);
        Assert.Null(Find("Pn_Popup"));

        // The saved indices are zero-based, so the second character gives 1 and the third weapon
        // gives 2.
        Click("Btn_Select");
        Click("Btn_PopUpSelect");
        Assert.Equal(1, PlayerPrefs.GetInt("CharIndex"));
        Assert.Equal(2, PlayerPrefs.GetInt("WeaponIndex"));
        Assert.Equal("Main", Scene);
    }

    [Fact]
    public void ResultShowsRecordAboveRunAndClickReturnsToTitle()
    {
        // A record of 800 above a run of 500 puts the record on the first row, with its fixed name
        // and "..." as time.
        string[][] rows = LoadResult(500, 800, 123f);
        Assert.Equal(new[] { "1st", "800", "Handsome Guy", "..." }, rows[0]);
        Assert.Equal(new[] { "2nd", "500", "You!!", "123" }, rows[1]);

        // A press and release at one pixel, anywhere, returns to the title.
        Drag(100, 100, 100, 100);
        Assert.Equal("Start", Scene);
    }

    [Fact]
    public void ResultPutsRunOnTopWhenItEqualsTheRecord()
    {
        // A tie ranks the run first; the record row below it then shows an empty time, and 61.5
        // keeps its decimal.
        string[][] rows = LoadResult(800, 800, 61.5f);
        Assert.Equal(new[] { "1st", "800", "You!!", "61.5" }, rows[0]);
        Assert.Equal(new[] { "2nd", "800", "Handsome Guy", "" }, rows[1]);
    }

    [Fact]
    public void TestSceneButtonsSwapTheDisplaySprite()
    {
        Load("Test");
        Click("Btn_Blue");
        Assert.Equal("blue", SpriteOf("Img_Display"));
        Click("Btn_Orange");
        Assert.Equal("orange", SpriteOf("Img_Display"));
    }
}
