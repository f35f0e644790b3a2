/*
 * Checks the menu script. The tests cover saved preferences applied at start-up, the menu bar and
 * its MsgMenu messages, and the settings, top score, help, info, licence and exit dialogs. They
 * also cover starting a game from the menu. Preferences are set with PlayerPrefs.SetInt before
 * Load so that start-up reads them. Results are read back from active states, toggles, texts,
 * materials and the saved preferences.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Table
{
    [Fact]
    public void SavedSettingsAreAppliedAtStartUp()
    {
        // ARay 0 should hide RayA, Sounds 0 should mute the AudioListener, and TCloth 1 should
        // pick the second cloth and cushion materials.
        PlayerPrefs.SetInt("ARay", 0);
        PlayerPrefs.SetInt("Sounds", 0);
        PlayerPrefs.SetInt("TCloth", 1);
        Load();
        Assert.False(Find("RayA").activeSelf);
        Assert.True(Find("RayB").activeSelf);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("tappeto2", Get<Renderer>("Bed").material.name);
        Assert.Equal("sponda2", Get<Renderer>("Cushion2").material.name);
        Assert.True(Find("StartBar").activeSelf);
        Assert.False(Find("PlayBar").activeSelf);
    }

    [Fact]
    public void MenuBarOpensClosesAndGoesBackWithMsgMenuPaired()
    {
        LoadListening();
        // Before any game the bar opens with MenuExit in place of MenuStop, and neither opening
        // nor going back sends MsgMenu.
        Do("Menu.OpenMenu", "Menu.BackMenu");
        Assert.True(Find("MenuExit").activeSelf);
        Assert.False(Find("MenuStop").activeSelf);
        Assert.True(Find("MenuBar").activeSelf);
        Assert.Empty(Heard("MsgMenu"));

        Do("Menu.Play", "Menu.OpenMenu");
        Assert.True(Find("MenuStop").activeSelf);
        Assert.False(Find("PlayBar").activeSelf);
        // CloseMenu also closes a dialog left open over the bar.
        Do("Menu.OpenDialog 3", "Menu.CloseMenu");
        Assert.False(Find("infoDialog").activeSelf);
        Assert.True(Find("PlayBar").activeSelf);
        Do("Menu.OpenMenu", "Menu.BackMenu");
        Assert.False(Find("MenuBar").activeSelf);
        // Only the three open and close pairs after Play send MsgMenu, each as True then False.
        Assert.Equal(new[] { "MsgMenu True", "MsgMenu False", "MsgMenu True", "MsgMenu False", "MsgMenu True", "MsgMenu False" }, Heard("MsgMenu"));
    }

    [Fact]
    public void SettingsDialogShowsSavesAndAppliesTheSettings()
    {
        PlayerPrefs.SetInt("CRay", 0);
        Load();
        Do("Menu.OpenDialog 0");
        Assert.True(Get<Toggle>("checkRay1").isOn);
        Assert.False(Get<Toggle>("checkRay3").isOn);
        Assert.True(Get<Toggle>("checkClth1").isOn);
        Assert.True(Get<Image>("Dialog").enabled);

        Do("set checkSound false", "set checkClth2 true", "set checkRay1 false", "Menu.SaveSettings");
        // Each GetInt default is the opposite of the expected value, so a key the save left out
        // fails the check instead of passing on its default.
        Assert.Equal(0, PlayerPrefs.GetInt("Sounds", 1));
        Assert.Equal(1, PlayerPrefs.GetInt("TCloth", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("ARay", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("CRay", 1));
        Assert.False(Find("RayA").activeSelf);
        Assert.Equal(0, AudioListener.volume);
        // The cloth choice takes effect on the cushions at once, and saving closes the settings
        // form.
        Assert.Equal("sponda2", Get<Renderer>("Cushion1").material.name);
        Assert.False(Find("settForm").activeSelf);
    }

    [Fact]
    public void TopScoresShowDashesAndZeroPadding()
    {
        PlayerPrefs.SetInt("Score1", 1500);
        PlayerPrefs.SetInt("Score2", 99);
        PlayerPrefs.SetInt("GameP1", 2);
        PlayerPrefs.SetInt("Accy1", 40);
        Load();
        Do("Menu.OpenDialog 1");
        // Scores are zero-padded to six digits; the saved 99 and the unset Point1 both show a
        // dash.
        Assert.Equal("001500", TextOf("Score1"));
        Assert.Equal("-", TextOf("Score2"));
        Assert.Equal("2", TextOf("GameP1"));
        Assert.Equal("-", TextOf("Point1"));
        Assert.Equal("40", TextOf("Accy1"));
        // Opening the same dialog a second time closes the score table.
        Do("Menu.OpenDialog 1");
        Assert.False(Find("statTable").activeSelf);
    }

    [Fact]
    public void HelpGuideOpensAChapterAndALeafAndGoesBack()
    {
        Load();
        Do("Menu.OpenDialog 2");
        Assert.True(Find("helpDialog").activeSelf);
        Assert.False(Find("helpBackTop").activeSelf);
        // Page 5 from the contents opens a chapter, and page 5 again inside it opens a leaf with
        // its own image; each BackHelp goes up one level.
        Do("Menu.OpenHelpPage 5");
        Assert.Equal("Using gaming functions", TextOf("helpTitle"));
        Do("Menu.OpenHelpPage 5");
        Assert.Equal("Using the aiming lines", TextOf("helpTitle"));
        Assert.Equal("helprr", Get<Image>("helpImg").sprite.name);
        Do("Menu.BackHelp");
        Assert.Equal("Using gaming functions", TextOf("helpTitle"));
        Do("Menu.BackHelp");
        Assert.False(Find("helpBackTop").activeSelf);
        // Back at the contents, the chapter's link shows an arrow before its title.
        Assert.Equal("→ Using gaming functions", TextOf("helpLink5"));
    }

    [Fact]
    public void InfoDialogOpensAndGivesWayToAnother()
    {
        Load();
        Do("Menu.OpenDialog 3");
        Assert.True(Find("infoDialog").activeSelf);
        // Opening another dialog closes the info dialog first.
        Do("Menu.OpenDialog 0");
        Assert.False(Find("infoDialog").activeSelf);
        Assert.True(Find("settForm").activeSelf);
        Do("Menu.CloseDialog 4");
        Assert.False(Find("settForm").activeSelf);
    }

    [Fact]
    public void LicenceTextsShowOneAtATimeUntilAccepted()
    {
        Load();
        Do("Menu.OpenEULA");
        Assert.True(Find("EULADialog").activeSelf);
        Assert.True(Find("EULAText").activeSelf);
        Assert.False(Find("PrivacyText").activeSelf);
        Do("Menu.OpenPPolicy");
        Assert.False(Find("EULAText").activeSelf);
        Assert.True(Find("PrivacyText").activeSelf);
        // AcceptLicense hides the shown text and the dialog together.
        Do("Menu.AcceptLicense");
        Assert.False(Find("PrivacyText").activeSelf);
        Assert.False(Find("EULADialog").activeSelf);
    }

    [Fact]
    public void ExitQuestionOpensClosesAndQuits()
    {
        Load();
        Do("Menu.QuestionExit");
        Assert.True(Find("questionDialog").activeSelf);
        Do("Menu.QuestionClose");
        Assert.False(Find("questionDialog").activeSelf);
        // QuestionClose leaves Application.quitRequested false; only the later Exit sets it.
        Assert.False(Application.quitRequested);
        Do("Menu.Exit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void PlayAndCloseMenuBeforeAGameStartAGame()
    {
        LoadListening();
        // Closing the menu before any game starts one as Play would, with a single Welcome 3 and
        // no MsgMenu.
        Do("Menu.OpenMenu", "Menu.OpenDialog 1", "Menu.CloseMenu");
        Assert.Equal(new[] { "Welcome 3" }, Heard("Welcome"));
        Assert.Empty(Heard("MsgMenu"));
        Assert.False(Find("StartBar").activeSelf);
        Assert.False(Find("MenuBar").activeSelf);
        Assert.False(Find("statTable").activeSelf);
        Assert.True(Find("PlayBar").activeSelf);
        Assert.True(Find("ScoreBar").activeSelf);
        Assert.True(Get<Image>("scoreBall").enabled);
        Assert.True(Find("StatoP").activeSelf);
    }
}
