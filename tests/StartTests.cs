/*
 * Checks the game's start: booting from a save into the menu, language labels, menu buttons,
 * starting or continuing the story, quitting, the title screen and the text adventure mode. Saved
 * writes the given JSON as SaveFile.es3 in a fresh temp folder and starts a run on it; other tests
 * use GameRun's own folder. Each test feeds commands to Do and searches the returned text, reading
 * static state through Static where output is not enough.
 */
using System.Collections;
using System.IO;
using Xunit;

public class StartTests
{
    static GameRun Saved(string save, string configJson = null)
    {
        // Each call gets its own temp folder, so no two tests share a save.
        string dir = Directory.CreateTempSubdirectory("game-save").FullName;
        File.WriteAllText(dir + "/SaveFile.es3", save);
        return new GameRun(dir, configJson);
    }

    [Fact]
    public void BootOpensMainMenuInSavedLanguageWithSaveLoaded()
    {
        // AppLanguage 1 is the language the settings test saves for dropdown item 0; two
        // achievements are preloaded.
        using var run = Saved("{\"AppLanguage\":1,\"UnlockAchievementList\":[1,5]}");
        string output = run.Do("wait 2", "show");
        Assert.Contains("Get AuthToken", output);
        Assert.Contains("startTxt \"开始游戏\"", output);
        Assert.Contains("Text \"故事线\"", output);
        var data = run.Static("DataManager", "Instance");
        // GetField without binding flags finds only public members, so unlockAchievementList must
        // be a public field; its two entries come from the save.
        Assert.Equal(2, ((IList)data.GetType().GetField("unlockAchievementList").GetValue(data)).Count);
    }

    [Fact]
    public void MenuLabelsFollowALanguageChangedAndChangedBack()
    {
        using var run = new GameRun();
        // Shared prefix ending in "click Item ", completed with the item text and split on '|'
        // into commands.
        const string settings = "wait 2|click settingBtn|wait 0.5|click languageDropdown|click Item ";
        // The new tag follows the language both ways: item 0, then item 2, English.
        Assert.Contains("newTag \"新\"", run.Do((settings + "0: 简体中文|click backBtn|wait 0.5|show").Split('|')));
        Assert.Contains("newTag \"New\"", run.Do((settings + "2: English|click backBtn|wait 0.5|show").Split('|')));
    }

    [Fact]
    public void MainMenuButtonsOpenTheirScreens()
    {
        using var run = new GameRun();
        // Each step closes the panel opened before it with that panel's own button, so the order
        // of these lines matters.
        Assert.Contains("PhotoAlbumPanel(Clone)", run.Do("wait 2", "click archivesBtn", "wait 1", "show"));
        Assert.Contains("StoryLinePanel(Clone)", run.Do("click backBtn", "wait 1", "click storyBtn", "wait 1", "show"));
        Assert.Contains("SettingPanel(Clone)", run.Do("click close", "wait 1", "click settingBtn", "wait 1", "show"));
        Assert.Contains("AchievementPanel(Clone)", run.Do("click backBtn", "wait 1", "click settingBtn(Clone)", "wait 1", "show"));
    }

    [Theory]
    [InlineData("{}", "Start", "ID:100101")]
    [InlineData("{\"MovieClipID\":100201,\"AppLanguage\":4}", "つづきから", "ID:100201")]
    public void StartEntersTheSavedClipOrTheFirstStoryline(string save, string label, string clip)
    {
        // An empty save shows Start and plays 100101; a saved clip 100201 with AppLanguage 4 shows
        // the continue label in that language and resumes there.
        using var run = Saved(save);
        Assert.Contains("startTxt \"" + label + "\"", run.Do("wait 2", "show"));
        // Within 0.5 s the loading panel and game window are both up and the clip ID is already
        // shown.
        string output = run.Do("click enterBtn", "wait 0.5", "show");
        Assert.Contains("LoadingPanel(Clone)", output);
        Assert.Contains("GameWin(Clone)", output);
        Assert.Contains(clip, output);
    }

    [Fact]
    public void QuitAsksFirstCancelKeepsTheMenuConfirmQuits()
    {
        using var run = new GameRun();
        Assert.Contains("text \"Quit the game?\"", run.Do("wait 2", "click quitBtn", "show"));
        string output = run.Do("click cancelButton", "wait 1", "show");
        Assert.DoesNotContain("PopUpPanel(Clone)", output);
        Assert.Contains("LoginPanel(Clone)", output);
        // Cancel leaves the quit flag unset; confirm sets it and closes the game window.
        Assert.False(Quit(run));
        output = run.Do("click quitBtn", "click confirmButton", "wait 1", "show");
        Assert.True(Quit(run));
        Assert.DoesNotContain("GameWin", output);
    }

    [Fact]
    public void TitleScreenPlaysLogoThenEntersMainMenu()
    {
        // With the title screen on, the logo panel is up at 1 s and gives way to the second panel
        // by 6 s.
        using var run = new GameRun(configJson: "{\"isSkipStartPanel\":false}");
        Assert.Contains("StartPanel(Clone)", run.Do("wait 1", "show"));
        Assert.Contains("StartAddPanel(Clone)", run.Do("wait 5", "show"));
        Assert.Contains("LoginPanel(Clone)", run.Do("click enterBtn", "wait 1", "show"));
        // Once the title screen has been seen, the save records that its jump button may be shown.
        Assert.Contains("\"ShowStartPanelJumpBtn\":true", File.ReadAllText(run.SaveDir + "/SaveFile.es3"));
    }

    [Fact]
    public void TitleScreenSkipShowsItAtOnceAndExitAsksToQuit()
    {
        using var run = new GameRun(configJson: "{\"isSkipStartPanel\":false}");
        string output = run.Do("wait 1", "click skipBtn", "show");
        Assert.Contains("StartAddPanel(Clone)", output);
        // skipBtn reaches the second panel at once, without the 5 s wait the previous test needs.
        Assert.DoesNotContain(" StartPanel(Clone)", output);
        Assert.Contains("text \"Quit the game?\"", run.Do("click exitBtn", "show"));
    }

    [Fact]
    public void TextAdventureTypesChoosesSavesAndResumes()
    {
        using var run = new GameRun(configJson: "{\"isEnterTextGame\":true}");
        Assert.Contains("MainPanel(Clone)", run.Do("wait 1", "show"));
        // At 1.5 s the line is still typing: its start is shown, its end not yet; one click
        // finishes it.
        string output = run.Do("click enterBtn", "wait 1.5", "show");
        Assert.Contains("dialogueText \"The bell", output);
        Assert.DoesNotContain("Class is over.\"", output);
        Assert.Contains("dialogueText \"The bell rings. Class is over.\"", run.Do("key Mouse0", "show"));
        output = run.Do("key Mouse0", "key Mouse0", "key Mouse0", "show");
        Assert.Contains("Text (TMP) \"I will stay\"", output);
        Assert.Contains("Text (TMP) \"Leave quietly\"", output);
        // Reaching the choice saves dialogue ID 1002, and selectBtns1 below is the second option.
        Assert.Contains("\"DiaLogID\":1002", File.ReadAllText(run.SaveDir + "/SaveFile.es3"));
        Assert.Contains("\"You slip out of the door.\"", run.Do("click selectBtns1", "key Mouse0", "show"));
        output = run.Do("key Mouse0", "wait 1.5", "key Mouse0", "key Mouse0", "wait 0.1", "show");
        Assert.Contains("MainPanel(Clone)", output);
        Assert.Contains("A girl waits at the gate.", run.Do("click storyBtn", "wait 3", "show"));
    }

    /// <summary>
    /// Reads the static flag set when the game asks to quit.
    /// </summary>
    static bool Quit(GameRun run) => (bool)run.Static("UnityEngine.EngineHost", "QuitRequested");
}
