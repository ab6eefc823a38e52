/*
 * Exercises the phone, the moments feed, the album and archives, and the achievement book through
 * GameRun. Command scripts are written as one '|'-separated string and split by Do; Get reads a
 * component property from a scene path by reflection, Save parses the save JSON, and Value renders
 * one save key as compact JSON for exact comparison. Several tests run the game twice on the same
 * save folder to show that state such as a closed guide, a liked moment or a played clip lasts
 * across restarts. Most checks match whole fragments of the show dump, indentation and newlines
 * included.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

public class PhoneAlbumTests
{
    /// <summary>
    /// Goes from the story list to clip 100301, which ends in an incoming call; it starts with no
    /// wait, so callers add one.
    /// </summary>
    const string Clip100301 = "click storyBtn|wait 1|click CardObj(Clone)|wait 2|click 100301/btn|wait 12";

    /// <summary>
    /// Splits a '|'-joined script into the separate commands run.Do takes.
    /// </summary>
    static string Do(GameRun run, string commands) => run.Do(commands.Split('|'));

    /// <summary>
    /// Finds the object at path, picks the GetComponent(Type) overload by its parameter types to
    /// get the named component, and reads the property; a Transform's childCount comes back as a
    /// boxed int.
    /// </summary>
    static object Get(GameRun run, string path, string type, string property)
    {
        var go = run.Type("UnityEngine.EngineHost").GetMethod("FindPath").Invoke(null, new object[] { path });
        var c = go.GetType().GetMethod("GetComponent", new[] { typeof(Type) }).Invoke(go, new object[] { run.Type(type) });
        return c.GetType().GetProperty(property).GetValue(c);
    }

    /// <summary>
    /// Reads the file on each call, so it reflects whatever the game has written so far.
    /// </summary>
    static JObject Save(GameRun run) => JObject.Parse(File.ReadAllText(run.SaveDir + "/SaveFile.es3"));

    /// <summary>
    /// Formatting.None gives compact JSON, so a string value keeps its quotes: a save value 0-3
    /// comes back as "0-3".
    /// </summary>
    static string Value(JObject save, string key) => save[key].ToString(Newtonsoft.Json.Formatting.None);

    [Fact]
    public void EscapeOpensPhoneWithAddressBookContactsAndMemo()
    {
        using var run = new GameRun();
        // Escape after the opening story opens the phone's main screen.
        string main = Do(run, "wait 2|click enterBtn|wait 7.5|key Escape|wait 1|show");
        Assert.Contains("addressbookBtn [button]", main);
        Assert.Contains("memorandumBtn [button]", main);
        string book = Do(run, "click addressbookBtn|wait 1|show");
        Assert.Contains("Name \"Su Qing\"", book);
        // Opens a contact, then a press on lastBtn changes the contact before the info titles are
        // read.
        string list = Do(run, "click AddressbookItem(Clone)#2|wait 1|click lastBtn|hold Mouse0|wait 0.1|release Mouse0|wait 1|show");
        Assert.Contains("DoubtInfoTitle \"Lin Xia Suspicion:\"", list);
        Assert.Contains("LoveInfoTitle \"Su Qing Affection:\"", list);
        Assert.Contains("signature \"Nice weather today!\"", list);
        string memo = Do(run, "click phonePanel/returnBtn|click addressbookContent/returnBtn|click memorandumBtn|wait 1|show");
        // Newlines and indentation are part of the expected text, so a change in how show indents
        // breaks these checks.
        Assert.Contains("Name \"Lin Xia\"\n              Des \"Find out who wrote the letter\"\n                Type \"(主线任务)\"", memo);
        Assert.Contains("Des \"Go to the concert\"\n                Type \"(支线任务)\"", memo);
        string confirm = Do(run, "click memorandumContent/returnBtn|click returnMainBtn|wait 1|show");
        Assert.Contains("text \"Quit the game?\"", confirm);
        Do(run, "click confirmButton");
        // Confirming quit is checked through EngineHost.QuitRequested.
        Assert.True((bool)run.Static("UnityEngine.EngineHost", "QuitRequested"));
    }

    [Fact]
    public void IncomingCallShowsGuideOnceAndAnsweredPlaysItsClip()
    {
        string dir;
        using (var run = new GameRun())
        {
            // Keeps the folder so a second run can reuse the save.
            dir = run.SaveDir;
            string ring = Do(run, "wait 2|" + Clip100301 + "|show");
            // On the first call the guide panel shows.
            Assert.Contains("phoneGuidePanel", ring);
            Assert.Contains("incomingCallPanel\n            cover\n            name \"Lin Xia\"", ring);
            // Closing the guide is what the second run has to remember.
            Do(run, "click phoneGuidePanel/closeBtn|wait 0.5");
        }
        using var again = new GameRun(dir);
        // The same route on the same save shows no guide this time.
        string second = Do(again, "wait 2|" + Clip100301 + "|show");
        Assert.DoesNotContain("phoneGuidePanel", second);
        string call = Do(again, "click acceptBtn|wait 1|show");
        // Accepting plays clip 100302, and the phone view does not stay open.
        Assert.Contains("MovieId \"ID:100302\"", call);
        Assert.DoesNotContain("PhoneViewPanel", call);
    }

    [Fact]
    public void CallingAContactPlaysItsStoryAndShowsTheClipsTask()
    {
        using var run = new GameRun();
        // Closes the guide, calls the second phone item and confirms in callPopup.
        string shown = Do(run, "wait 2|" + Clip100301 + "|click phoneGuidePanel/closeBtn|click PhoneItem(Clone)/phoneItemBtn#2|wait 0.5|click callPopup/yesBtn|wait 1|show");
        Assert.Contains("MovieId \"ID:200101\"", shown);
        // The task panel lists the clip's two branch descriptions.
        Assert.Contains("branchDescribeTxt \"Go to the concert\"\n          branchDescribeTxt1 \"Bring flowers\"", shown);
    }

    [Fact]
    public void MomentLikeAndReplyAreSavedAndShownAfterRestart()
    {
        // Route to the moments feed, used in both runs so the second run sees the same item.
        const string feed = "wait 2|click enterBtn|wait 7.5|key Escape|wait 1|click addressbookBtn|wait 1|click AddressbookItem(Clone)#2|wait 1|hold Mouse0|wait 0.1|release Mouse0|wait 1|click openMonentBtn|wait 1";
        string dir;
        using (var run = new GameRun())
        {
            dir = run.SaveDir;
            string prompt = Do(run, feed + "|click likeBtn|click MonentItem(Clone)/replyBtn|wait 0.5|show");
            Assert.Contains("replyTex \"I'll be there\"", prompt);
            // Sends the reply; the save then holds "0-3" under both Zan and Monent.
            Do(run, "click replyContain/replyBtn|wait 0.5");
            Assert.Equal("\"0-3\"", Value(Save(run), "Zan"));
            Assert.Equal("\"0-3\"", Value(Save(run), "Monent"));
        }
        using var again = new GameRun(dir);
        string shown = Do(again, feed + "|show");
        // After the restart the like and both replies are shown.
        Assert.Contains("likeBtn [button]\n                  liked", shown);
        Assert.Contains("name \"Me\"\n                    Reply \"I'll be there\"", shown);
        Assert.Contains("name \"Su Qing replied\"\n                    Reply \"See you there!\"", shown);
        // Lin Xia's feed and back reuse the row; its earlier replies go, not only hide.
        Do(again, "click lastBtn|hold Mouse0|wait 0.1|release Mouse0|wait 1|click nextBtn|hold Mouse0|wait 0.1|release Mouse0|wait 1");
        // Two children under par means the reused row holds only the current replies.
        Assert.Equal(2, Get(again, "MonentItem(Clone)/par", "UnityEngine.Transform", "childCount"));
    }

    [Fact]
    public void AlbumShowsHeartsArchivesAndVideoWallThatPlay()
    {
        using var run = new GameRun();
        string album = Do(run, "wait 2|click archivesBtn|wait 3|show");
        // The hearts show 100% with every clip unlocked by default.
        Assert.Contains("loveValueTxts0 \"100%\"", album);
        Assert.Contains("loveValueTxts3 \"100%\"", album);
        string archive = Do(run, "click characterPrefab(Clone)#4|wait 1|click allItem1|show");
        Assert.Contains("nameText \"Lin Xia\"", archive);
        Assert.Contains("title2 \"Hobby\"", archive);
        // allItem1 is selected after the click.
        Assert.Contains("allItem1 [button]\n          selectedGO", archive);
        // Plays the first archive video and clicks the progress slider.
        Do(run, "click allItem0/playBtn|wait 1|hover ProgressSlider|hold Mouse0|wait 0.1|release Mouse0|wait 0.1");
        // The slider reads between 0.45 and 0.6, so the seek landed near its middle.
        Assert.InRange((float)Get(run, "videoPanel/progressSlider", "UnityEngine.UI.Slider", "value"), 0.45f, 0.6f);
        string video = Do(run, "click videoPanel/forwardBtn|click videoPanel/playBtn|wait 1|show");
        // After forward and play, the mask and play icon show.
        Assert.Contains("videoPanel\n          VideoMask\n          playIcon", video);
        Do(run, "click videoPanel/playBtn|click videoPanel/closeVideoBtn|wait 1");
        // Closing the video must stop the main player; IsPlaying is invoked through the interface
        // method on that player.
        var player = run.Type("MediaPlayerManager").GetField("MainMediaPlayer").GetValue(run.Static("MediaPlayerManager", "Instance"));
        Assert.False((bool)run.Type("RenderHeads.Media.AVProVideo.IMediaControl").GetMethod("IsPlaying").Invoke(player, null));
        string wall = Do(run, "click ArchivesCharacterPanel(Clone)/backBtn|click switchBtn|wait 1|click item2/playBtn|wait 1|show");
        // The wall counts all 3 videos as unlocked.
        Assert.Contains("unlockCountText \"3/3\"", wall);
        Assert.Contains("PhotoAlbumDetailPanel(Clone)\n        backBtn [button]\n        displayUGUI\n        videoPanel", wall);
        Do(run, "hover ProgressSlider|hold Mouse0|wait 0.1|release Mouse0|wait 0.1");
        Assert.InRange((float)Get(run, "videoPanel/progressSlider", "UnityEngine.UI.Slider", "value"), 0.45f, 0.6f);
        Do(run, "click videoPanel/closeVideoBtn|wait 1");
        player = run.Type("MediaPlayerManager").GetField("MainMediaPlayer").GetValue(run.Static("MediaPlayerManager", "Instance"));
        Assert.False((bool)run.Type("RenderHeads.Media.AVProVideo.IMediaControl").GetMethod("IsPlaying").Invoke(player, null));
    }

    [Fact]
    public void GiftPanelLevelCountsWhatLowerLevelsLeftAndReopeningKeepsLockedPicturesLocked()
    {
        using var run = new GameRun();
        // Reads the private contribution dictionary on Program.server and sets character 3's total
        // to 35 before the game asks for it.
        object server = run.Static("Program", "server");
        var contribution = (System.Collections.Generic.Dictionary<int, int>)server.GetType().GetField("contribution", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(server);
        contribution[3] = 35;
        string shown = Do(run, "wait 2|click enterBtn|wait 7.5|key Escape|wait 1|click mainContent/rankBtn|wait 1|click top/3/btn|wait 1|show");
        Assert.Contains("levelText \"(Lv.1)\"", shown);
        // 35 shows as Lv.1 with 25 of 30: the 10 that reached Lv.1 are taken off before the next
        // bar.
        Assert.Contains("contributionProgressText \"<color=#ff9167>25</color>/30\"", shown);
        // Program.Stop is invoked before the panel is reopened.
        run.Type("Program").GetMethod("Stop").Invoke(null, null);
        Do(run, "click CharacterDescPanel(Clone)/backBtn|wait 1|click top/3/btn|wait 1|click switchBtnContainer/2|wait 1.5");
        // -150 is the second picture; clicking the third leaves the container there, since that
        // picture is locked.
        Assert.Equal(-150f, (float)((dynamic)Get(run, "pictureContainer", "UnityEngine.Transform", "localPosition")).x);
    }

    [Fact]
    public void WithoutUnlockAllOnlyPlayedClipsUnlockArchiveEntriesAndAlbumItems()
    {
        const string config = "{\"unlockAllVideo\":false}";
        string dir;
        using (var run = new GameRun(configJson: config))
        {
            dir = run.SaveDir;
            // Playing only the opening clip decides what the second run finds unlocked.
            Do(run, "wait 2|click enterBtn|wait 3");
        }
        using var again = new GameRun(dir, config);
        string played = Do(again, "wait 2|click archivesBtn|wait 1|click characterPrefab(Clone)#4|wait 1|show");
        // The played clip's text shows for this character.
        Assert.Contains("mainTxt \"The day you met Lin Xia.\"", played);
        // allItem1 still carries its lock objects.
        Assert.Contains("allItem1 [button]\n          playBtn [button]\n          lockObj\n          lockObjs1", played);
        string locked = Do(again, "click ArchivesCharacterPanel(Clone)/backBtn|click characterPrefab(Clone)|wait 1|show");
        // The other character's main text is empty and nothing is selected.
        Assert.Contains("mainTxt\n", locked);
        Assert.DoesNotContain("selectedGO", locked);
        string wall = Do(again, "click ArchivesCharacterPanel(Clone)/backBtn|click switchBtn|wait 1|show");
        // None of the three wall videos is unlocked, and item1 is masked and framed as locked.
        Assert.Contains("unlockCountText \"0/3\"", wall);
        Assert.Contains("item1\n            blackMask\n            lockFrame", wall);
    }

    [Fact]
    public void ClipAchievementIsSavedWithDateAndBookShowsItLockedOnesDimmed()
    {
        using var run = new GameRun();
        // Clip 100101 unlocks achievement 6 and shows its tip.
        string tip = Do(run, "wait 2|click storyBtn|wait 1|click CardObj(Clone)|wait 2|click 100101/btn|wait 4|show");
        var save = Save(run);
        Assert.Equal("[6]", Value(save, "UnlockAchievementList"));
        // Today's date in the format the game writes, yyyy.MM.dd.
        string date = DateTime.Now.ToString("yyyy.MM.dd");
        Assert.Contains($"AchievementTipPanel(Clone)\n        item\n          nameText \"First Day\"\n          timeText \"{date}\"\n          numberText \"NO.6\"", tip);
        Assert.Contains(date, Value(save, "GetAchievementTime"));
        // Opens the achievement book from the phone's setting button.
        string book = Do(run, "wait 3.2|key Escape|wait 1|click mainContent/settingBtn(Clone)|wait 1|show");
        Assert.Contains($"timeText \"{date}\"\n            numberText \"NO.6\"", book);
        Assert.Contains("pageCtrlToggles0 [toggle:on]", book);
        Assert.Equal(1f, Get(run, "AchievementPanel(Clone)/book", "UnityEngine.CanvasGroup", "alpha"));
        // Locked cards are dimmed to 0.25 alpha.
        Assert.Equal(0.25f, Get(run, "BigCardContainer/BigCard(Clone)#7", "UnityEngine.CanvasGroup", "alpha"));
        Do(run, "hover slot6|wait 1");
        // Hovering a slot scales its card past 1.3.
        Assert.True(((dynamic)Get(run, "BigCardContainer/BigCard(Clone)#16", "UnityEngine.Transform", "localScale")).x > 1.3f);
        string turned = Do(run, "click rightBtn|wait 1|show");
        Assert.Contains("pageCtrlToggles1 [toggle:on]", turned);
        Assert.Equal(0.25f, Get(run, "BigCardContainer/BigCard(Clone)#6", "UnityEngine.CanvasGroup", "alpha"));
        // A 400-unit drag to the right goes back to the first page, where that card is lit.
        string dragged = Do(run, "drag book 400 0|wait 1|show");
        Assert.Contains("pageCtrlToggles0 [toggle:on]", dragged);
        Assert.Equal(1f, Get(run, "BigCardContainer/BigCard(Clone)#6", "UnityEngine.CanvasGroup", "alpha"));
        // Four more right clicks reach the last page, which holds NO.69 and leaves rightBtn off.
        string last = Do(run, "click rightBtn|wait 1|click rightBtn|wait 1|click rightBtn|wait 1|click rightBtn|wait 1|show");
        Assert.Contains("PageToggle_4 [toggle:on]", last);
        Assert.Contains("numberText \"NO.69\"", last);
        Assert.Contains("rightBtn [button] [off]", last);
        // A drag from the last page goes back one page.
        Assert.Contains("pageCtrlToggles3 [toggle:on]", Do(run, "drag book 400 0|wait 1|show"));
        // Picking page 1 and pressing left returns to page 0.
        Assert.Contains("pageCtrlToggles0 [toggle:on]", Do(run, "click pageCtrlToggles1|wait 1|click leftBtn|wait 1|show"));
    }

    [Fact]
    public void BookPagesBecomeSpritesAndAnUnlockRedrawsItsPageOnTheShownCanvas()
    {
        using var run = new GameRun();
        Do(run, "wait 2");
        // dynamic reaches achievementManager and bookSprites without explicit reflection code.
        dynamic achievements = ((dynamic)run.Static("GlobalManager", "Instance")).achievementManager;
        object[] pages = achievements.bookSprites;
        // Nine pages, each one built.
        Assert.Equal(9, pages.Length);
        Assert.DoesNotContain(null, pages);
        dynamic old = pages[0];
        dynamic oldTexture = old.texture;
        // Unlocking achievement 3 turns the book canvas on so the page can be redrawn.
        achievements.UnlockAchievement(3);
        Assert.True(((dynamic)run.Static("SUIFW.UIManager", "Instance"))._BookCanvasTransform.gameObject.activeSelf);
        Do(run, "wait 1");
        // After a second the page sprite is replaced; with dynamic, == binds to the runtime type's
        // operator, which lets a destroyed texture compare equal to null while the reference is
        // still held.
        Assert.NotSame(old, achievements.bookSprites[0]);
        Assert.True(oldTexture == null);
    }

    [Fact]
    public void SixtyNineUnlocksGrantTheSeventieth()
    {
        using var run = new GameRun();
        Do(run, "wait 2");
        var manager = run.Static("GlobalManager", "Instance");
        var achievements = manager.GetType().GetProperty("achievementManager").GetValue(manager);
        // Unlocks ids 1 to 69 one at a time.
        for (int id = 1; id <= 69; id++)
        {
            achievements.GetType().GetMethod("UnlockAchievement").Invoke(achievements, new object[] { id });
        }
        Do(run, "wait 1");
        // After a second the saved list ends with 70.
        Assert.Contains(",70]", Value(Save(run), "UnlockAchievementList"));
    }
}
