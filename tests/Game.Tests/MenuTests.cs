using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Title, intro, character select, result table and the Test scene.</summary>
public class MenuTests : GameTest
{
    static Image[] Portraits() =>
        Engine.Objects.Where(o => o.name == "Img_CharacterPos(Clone)").Select(o => o.GetComponent<Image>()).ToArray();

    static float[] PortraitXs() => Portraits().Select(p => p.transform.position.x).ToArray();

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
    public void ArrowsBrowseCharactersAndWeaponIconChangesPortrait()
    {
        Load("CharacterSelect");
        Assert.Equal(new[] { "character1_1", "character2_1", "character3_1" }, Portraits().Select(p => p.overrideSprite.name));
        Assert.Equal(new[] { 540f, 940f, 1340f }, PortraitXs());

        Click("Btn_Right");
        Assert.Equal(new[] { 140f, 540f, 940f }, PortraitXs());
        Assert.Equal("ch2_weapon1", SpriteOf("Img_Weapon1"));
        Assert.Equal("ch2_weapon3", SpriteOf("Img_Weapon3"));

        Click("Img_Weapon3");
        Assert.Equal("character2_3", Portraits()[1].overrideSprite.name);
    }

    [Fact]
    public void ArrowsHideAtEachEndAndStepLeftKeepsRowInOrder()
    {
        Load("CharacterSelect");
        Assert.Null(Find("Btn_Left"));
        Assert.False(Scenes.Click("Btn_Left"));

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

        Click("Btn_Select");
        Assert.Equal(0f, Get<Image>("Pn_Popup").color.a);
        Wait(0.6f);
        Assert.Equal(1f, Get<Image>("Pn_Popup").color.a, 2);

        Click("Btn_PopUpCancel");
        Wait(0.2f);
        Assert.InRange(Get<Image>("Pn_Popup").color.a, 0.1f, 0.9f);
        Wait(0.2f);
        Assert.Null(Find("Pn_Popup"));

        Click("Btn_Select");
        Click("Btn_PopUpSelect");
        Assert.Equal(1, PlayerPrefs.GetInt("CharIndex"));
        Assert.Equal(2, PlayerPrefs.GetInt("WeaponIndex"));
        Assert.Equal("Main", Scene);
    }

    [Fact]
    public void ResultShowsRecordAboveRunAndClickReturnsToTitle()
    {
        PlayerPrefs.SetInt("CurScore", 500);
        PlayerPrefs.SetInt("MaxScore", 800);
        PlayerPrefs.SetFloat("GameTime", 123f);
        Load("Result");
        var first = Find("Horizon_1st").GetComponentsInChildren<Text>().Select(t => t.text);
        var second = Find("Horizon_2nd").GetComponentsInChildren<Text>().Select(t => t.text);
        Assert.Equal(new[] { "1st", "800", "Handsome Guy", "..." }, first);
        Assert.Equal(new[] { "2nd", "500", "You!!", "123" }, second);

        Drag(100, 100, 100, 100);
        Assert.Equal("Start", Scene);
    }

    [Fact]
    public void ResultPutsRunOnTopWhenItEqualsTheRecord()
    {
        PlayerPrefs.SetInt("CurScore", 800);
        PlayerPrefs.SetInt("MaxScore", 800);
        PlayerPrefs.SetFloat("GameTime", 61.5f);
        Load("Result");
        var first = Find("Horizon_1st").GetComponentsInChildren<Text>().Select(t => t.text);
        Assert.Equal(new[] { "1st", "800", "You!!", "61.5" }, first);
        Assert.Equal("800", Find("Horizon_2nd").GetComponentsInChildren<Text>()[1].text);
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
