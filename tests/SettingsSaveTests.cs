/*
 * Drives whole game runs through GameRun command strings and checks the settings pages, key
 * bindings and the JSON save file they write. A test reaches the settings panel through Settings,
 * then reads results in three ways: the text Do returns, static objects fetched with Static and
 * opened by reflection through Get, and SaveFile.es3 parsed by Save. Tests that restart the game
 * share one save folder, so each run is disposed before the next one reads what it wrote. Steam
 * tests start through PaidSteam and TitleToMenu instead of the default start.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Xunit;

public class SettingsSaveTests
{
    /// <summary>
    /// Lets Get reach public and non-public instance members alike; static members are read through
    /// GameRun.Static instead.
    /// </summary>
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>
    /// Reads the save as written so far; a missing file or invalid JSON makes File or JObject.Parse
    /// throw.
    /// </summary>
    static JObject Save(GameRun run) => JObject.Parse(File.ReadAllText(run.SaveDir + "/SaveFile.es3"));

    /// <summary>
    /// Tries an instance field of that name first and falls back to a property, so callers can
    /// chain through objects without knowing which kind each member is; the result comes back as
    /// object, so value types need a cast.
    /// </summary>
    static object Get(object o, string member) => (object)o.GetType().GetField(member, All)?.GetValue(o) ?? o.GetType().GetProperty(member, All).GetValue(o);

    // A Steam start, paid by the test's own call, and the title screen's ownership check it passes to the menu.
    static GameRun PaidSteam(string dir) => new GameRun(dir, "{\"platform\":\"Steam\",\"isSkipStartPanel\":false}", r => r.Type("Steamworks.SteamApps").GetField("StandInSubscribed").SetValue(null, true));

    /// <summary>
    /// Skips the title screen's logo and enters the main menu; used after PaidSteam, whose config
    /// turns the title screen on.
    /// </summary>
    static readonly string[] TitleToMenu = { "wait 2", "click skipBtn", "wait 1", "click enterBtn", "wait 1" };

    /// <summary>
    /// Boots to the menu (2 s), opens settings and gives the panel 0.5 s; only the output of the
    /// given commands is returned.
    /// </summary>
    static string Settings(GameRun run, params string[] commands)
    {
        run.Do("wait 2", "click settingBtn", "wait 0.5");
        return run.Do(commands);
    }

    [Fact]
    public void DisplayPageSetsBrightnessModeLanguageAndSubtitles()
    {
        using var run = new GameRun();
        // Switching the display mode raises the keep-settings prompt, which the final show catches
        // before it is answered.
        string shown = Settings(run, "drag brightnessSlider 20 0", "click subtitleToggle1", "click displayModeToggle1", "show");
        Assert.Contains("text \"Keep these display settings?\"", shown);
        // The cancel keeps the resolution in use, 1920x1080, the third.
        Assert.Contains("resolutionDropdown [dropdown=2]", run.Do("click confirmButton", "click displayModeToggle0", "click cancelButton", "show"));
        // The confirmed pick of 1280x720 is what leaves the screen at the width checked below.
        run.Do("click resolutionDropdown", "click Item 3: 1280x720", "click confirmButton");
        // Language item 0 switches the menu labels; after backBtn and 0.5 s no PopUpPanel is left.
        shown = run.Do("click languageDropdown", "click Item 0: 简体中文", "click backBtn", "wait 0.5", "show");
        Assert.Contains("Text \"故事线\"", shown);
        Assert.DoesNotContain("PopUpPanel", shown);
        // The confirmed mode and resolution reach UnityEngine.Screen, and the cancelled switch
        // back left the mode alone.
        Assert.Equal("Windowed 1280", run.Static("UnityEngine.Screen", "fullScreenMode") + " " + run.Static("UnityEngine.Screen", "width"));
        // Brightness lands in the post-exposure of DataManager's color adjustments: a 20-pixel
        // drag gives 0.64, checked to three decimals.
        var exposure = Get(Get(run.Static("DataManager", "Instance"), "colorAdjustments"), "postExposure");
        Assert.Equal(0.64f, (float)Get(exposure, "value"), 3);
        var save = Save(run);
        // Both arrays are double[], so Brightness must parse to exactly 0.64; language item 0 is
        // stored as AppLanguage 1, the value StartTests seeds to boot in that language.
        Assert.Equal(new[] { 0.64, 1, 1, 1 }, new[] { (double)save["Brightness"], (int)save["DisplayMode"], (int)save["SubtitlesType"], (int)save["AppLanguage"] });
    }

    [Fact]
    public void ResolutionListClosedByAPickReopensWithOneClick()
    {
        using var run = new GameRun();
        // Each click on the dropdown is followed by the mouse release its close-on-click script reads.
        string shown = Settings(run, "click resolutionDropdown", "key Mouse0", "click Item 3: 1280x720", "click confirmButton", "click resolutionDropdown", "key Mouse0", "show");
        // The list opens again after one click, so the pick that closed it left the dropdown
        // ready.
        Assert.Contains("Dropdown List", shown);
    }

    [Fact]
    public void SoundPageSetsVolumesAndMaleVoice()
    {
        using var run = new GameRun();
        // voiceToggle opens the sound page; the drags set master to 0.3, music to 0.6 and effects
        // to 0.
        Settings(run, "click voiceToggle", "drag masterVolumeSlider -20 0", "drag musicVolumeSlider 10 0", "drag soundEffectVolumeSlider -50 0", "click maleVoiceToggle1");
        var audio = run.Static("AudioManager", "Instance");
        // The music source plays at 0.18, which is master 0.3 times music 0.6.
        Assert.Equal(0.18f, (float)Get(Get(audio, "bgmSource"), "volume"), 3);
        Assert.Equal(0f, (float)Get(Get(audio, "manSource"), "AudioVolume"));
        var save = Save(run);
        Assert.Equal(new[] { 0.3, 0.6, 0, 1 }, new[] { (double)save["MasterVolume"], (double)save["BgmVolume"], (double)save["SfxVolume"], (double)save["ManVoiceOpenstate"] });
        // Switching back to option 0 reaches the save at once, with no restart.
        run.Do("click maleVoiceToggle0");
        Assert.Equal(0, (int)Save(run)["ManVoiceOpenstate"]);
    }

    [Fact]
    public void ControlsPageRebindsAndAsksBeforeTakingABoundKey()
    {
        using var run = new GameRun();
        // Binding Forward to R, already held by Rewind, leaves Rewind bound and raises a prompt
        // instead of applying the key.
        string shown = Settings(run, "click controllerToggle", "click Rewind/KeySettingButton", "key R", "click Forward/KeySettingButton", "key R", "show");
        // The expected text includes show's indentation, so these matches depend on how deep the
        // buttons sit in the panel's hierarchy.
        Assert.Contains("Rewind\n              KeySettingButton [button]\n              KeySettingText \"R\"", shown);
        Assert.Contains("text \"此键位已被其他功能占用,是否修改？\"", shown);
        // After cancel the pending rebind is dropped: the Q pressed next changes nothing and
        // Forward keeps its starting arrow.
        shown = run.Do("click cancelButton", "key Q", "show");
        Assert.Contains("KeySettingText \"R\"", shown);
        Assert.Contains("KeySettingText \"→\"", shown);
        // Confirming moves R to Forward and leaves Rewind with an empty text line.
        shown = run.Do("click Forward/KeySettingButton", "key R", "click confirmButton", "show");
        Assert.Contains("Forward\n              KeySettingButton [button]\n              KeySettingText \"R\"", shown);
        Assert.Contains("Rewind\n              KeySettingButton [button]\n              KeySettingText\n", shown);
        // Gamepad mode replaces the keyboard view rather than showing both.
        shown = run.Do("click inputModeDropdown", "click Item 1: Gamepad", "show");
        Assert.Contains("gamepadBindingView", shown);
        Assert.DoesNotContain("keyboardAndMouseBindingView", shown);
    }

    [Fact]
    public void BindingsAreSavedLoadedAndResetToTheStartingKeys()
    {
        string dir;
        using (var run = new GameRun())
        {
            // Kept so the second run opens this save folder after the first is disposed.
            dir = run.SaveDir;
            // Binds PlayPause to P on the keyboard list and Skip to G on the gamepad list, then
            // quits so both reach the save.
            string bound = Settings(run, "click controllerToggle", "click PlayPause/KeySettingButton", "key P",
                "click inputModeDropdown", "click Item 1: Gamepad", "click gamepadBindingView/Skip/KeySettingButton", "key G", "show", "quit");
            Assert.Contains("KeySettingText \"G\"", bound);
        }
        using (var run = new GameRun(dir))
        {
            string shown = Settings(run, "click controllerToggle", "show");
            Assert.Contains("KeySettingText \"P\"", shown);
            shown = run.Do("click resetAllBtn", "show");
            Assert.Contains("KeySettingText \"Space\"", shown);
            // Reset also writes the starting keys to the save: the first keyboard entry holds 32,
            // the code stored for Space.
            Assert.Equal(32, (int)Save(run)["KeyBindingsKeyboardAndMouse"][0]["Key"]);
            // The gamepad list, not shown since the restart, is reset as well.
            Assert.DoesNotContain("KeySettingText \"G\"", run.Do("click inputModeDropdown", "click Item 1: Gamepad", "show"));
        }
    }

    [Fact]
    public void SettingsAndProgressReadBackAfterRestart()
    {
        // Turns off unlockAllVideo in all three runs, so progress comes only from what is played.
        const string locked = "{\"unlockAllVideo\":false}";
        // Progress is played: clip 101706 to its chapter end, then, resumed at 100401, its clues to the letter.
        string dir = Directory.CreateTempSubdirectory("game-save").FullName;
        // Seeds Continue at 101706, the clip whose chapter end unlocks achievement 9 in
        // StoryTests.
        File.WriteAllText(dir + "/SaveFile.es3", "{\"MovieClipID\":101706}");
        using (var run = new GameRun(dir, locked))
        {
            // Changes brightness, language and music, leaves settings, then plays the seeded clip
            // 16 s to its chapter end before quitting.
            Settings(run, "drag brightnessSlider 20 0", "click languageDropdown", "click Item 0: 简体中文", "click voiceToggle", "drag musicVolumeSlider 10 0", "click backBtn", "click enterBtn", "wait 16", "quit");
        }
        var resumed = JObject.Parse(File.ReadAllText(dir + "/SaveFile.es3"));
        // Only the clip ID is rewritten, keeping what the first run saved, so the second run
        // resumes at the clue hub.
        resumed["MovieClipID"] = 100401;
        File.WriteAllText(dir + "/SaveFile.es3", resumed.ToString());
        using (var run = new GameRun(dir, locked))
        {
            // Same timings as the clue test in StoryTests: first clue, back to the hub, second
            // clue, then the item popup at 100403.
            run.Do("wait 2", "click enterBtn", "wait 9.5", "click items0/btn", "wait 11", "click items1/btn", "wait 6.8", "quit");
        }
        using (var again = new GameRun(dir, locked))
        {
            // The two shows are concatenated, so the display page and the sound page are searched
            // together.
            string shown = Settings(again, "show", "click voiceToggle", "show");
            // The 20-pixel brightness drag reads back as slider value 21, the 10-pixel music drag
            // as 6.
            Assert.Contains("brightnessSlider [slider=21]", shown);
            Assert.Contains("musicVolumeSlider [slider=6]", shown);
            Assert.Contains("Text \"故事线\"", shown);
            var data = again.Static("DataManager", "Instance");
            Assert.Equal(new[] { 2 }, (List<int>)Get(data, "GotItemList"));
            Assert.Equal(new[] { 1 }, (List<int>)Get(data, "unlockPhotoAlbumList"));
            // The order follows the runs: 9 from the first run's chapter end, then 1 and 5 from
            // the clues.
            Assert.Equal(new[] { 9, 1, 5 }, (List<int>)Get(data, "unlockAchievementList"));
            Assert.Equal(new[] { false, false, false, false, true, true }, ((Dictionary<int, bool[]>)Get(data, "archivesInfoList"))[1]);
            Assert.Equal(100403, (int)Save(again)["MovieClipID"]);
        }
    }

    [Fact]
    public void SteamStartDropsAnInvalidSaveAndThrottledSaveBacksUp()
    {
        string dir = Directory.CreateTempSubdirectory("game-save").FullName;
        Directory.CreateDirectory(dir + "/steam_remote");
        File.WriteAllText(dir + "/SaveFile.es3", "{ not json");
        File.WriteAllText(dir + "/steam_remote/SaveFile.es3", "{ not json");
        using var run = PaidSteam(dir);
        Assert.False(File.Exists(dir + "/SaveFile.es3"));
        run.Do(TitleToMenu);
        // Waits 61 s on the settings page before the subtitle change that is expected to bring the
        // saved-game notice.
        string output = Settings(run, "wait 61", "click subtitleToggle1");
        Assert.Contains("游戏已成功存档！", output);
        Assert.False(File.Exists(dir + "/SaveFile_Backup.es3"));
        // The change reaches the steam_remote copy, and no SaveFile_Backup.es3 is left in the save
        // folder.
        Assert.Equal(1, (int)JObject.Parse(File.ReadAllText(dir + "/steam_remote/SaveFile.es3"))["SubtitlesType"]);
    }

    [Fact]
    public void ResetProgressNeedsALongPressAndClearDataWipesSaveAndCloud()
    {
        string dir = Directory.CreateTempSubdirectory("game-save").FullName;
        using (var run = PaidSteam(dir))
        {
            run.Do(TitleToMenu);
            // Entering the game saves a MovieClipID, which the second run shows as Continue.
            run.Do("click enterBtn", "wait 1", "quit");
        }
        using var again = PaidSteam(dir);
        again.Do(TitleToMenu);
        Assert.Contains("startTxt \"Continue\"", again.Do("show"));
        // A plain click on the reset prompt's confirm button is not enough; the clip stays saved.
        again.Do("click resetBtn", "click confirmButton");
        Assert.True(Save(again).ContainsKey("MovieClipID"));
        // Holding Mouse0 over confirm for 3.2 s clears the progress, resets the start label and
        // closes the popup, while the steam_remote copy survives.
        string shown = again.Do("hover confirmButton", "hold Mouse0", "wait 3.2", "release Mouse0", "show");
        Assert.False(Save(again).ContainsKey("MovieClipID"));
        Assert.Contains("startTxt \"Start\"", shown);
        Assert.DoesNotContain("PopUpPanel", shown);
        Assert.True(File.Exists(dir + "/steam_remote/SaveFile.es3"));
        again.Do("click clearDataBtn");
        // Clear data requests a quit and removes every file under the save folder, the
        // steam_remote copy included.
        Assert.True((bool)again.Static("UnityEngine.EngineHost", "QuitRequested"));
        Assert.Empty(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
    }
}
