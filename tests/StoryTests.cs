/*
 * Plays the story through GameRun and checks clips and the control bar, choices, hold choices,
 * QTEs, clues, chapter ends, endings, the story map and Escape. Most tests enter through Node,
 * which opens a card's map and plays one node; FromSave instead writes a save resuming at a given
 * clip, mostly with unlock-all off so only played clips count. Timed checks read the clip ID and
 * VideoTime from show output, and progress from the save through Save.
 */
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>Issue 9: the story (clips, choices, QTEs, clues, chapter ends, endings, the story map, Escape).</summary>
public class StoryTests
{
    /// <summary>
    /// Turns off unlockAllVideo, so seeking, skipping and cards depend on what was played.
    /// </summary>
    const string NoUnlockAll = "{\"unlockAllVideo\":false}";

    // Menu → story → card n → map node (a clip the map can replay); the clip starts after the loading screen (3 s).
    static string Node(GameRun run, int card, int clip, float wait = 4) =>
        run.Do("wait 2", "click storyBtn", "wait 1", "click CardObj(Clone)#" + card, "wait 1", "click " + clip + "/btn", "wait " + wait, "show");

    /// <summary>
    /// Takes the first videoTime value and parses it with the invariant culture, so the dot works
    /// under any locale; output without one makes float.Parse throw.
    /// </summary>
    static float VideoTime(string show) => float.Parse(Regex.Match(show, "videoTime \"([0-9.]+)\"").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);

    static JObject Save(GameRun run) => JObject.Parse(File.ReadAllText(run.SaveDir + "/SaveFile.es3"));

    /// <summary>
    /// The save holds only the clip, so Continue resumes there with all else at its defaults.
    /// </summary>
    static GameRun FromSave(int clip, string config = null)
    {
        string dir = Directory.CreateTempSubdirectory("game-save").FullName;
        File.WriteAllText(dir + "/SaveFile.es3", "{\"MovieClipID\":" + clip + "}");
        return new GameRun(dir, config);
    }

    [Fact]
    public void PlayClip_ControlBarPauseSpeedAndContinueAfterRestart()
    {
        string dir;
        using (var run = new GameRun())
        {
            dir = run.SaveDir;
            // Mouse0 brings up the control bar, whose buttons must appear in the order the pattern
            // lists.
            string bar = Node(run, 1, 100101) + run.Do("key Mouse0", "show");
            Assert.Contains("ID:100101", bar);
            Assert.Matches("ControlBar\\n *RewindBtn \\[button\\]\\n *ForwardBtn \\[button\\]\\n *NextBtn \\[button\\]\\n *playPauseButton \\[button\\]\\n *speedUpButton", bar);
            float t0 = VideoTime(bar);
            // Space pauses: over 1 s the time moves by at most 0.15 s.
            string paused = run.Do("key Space", "wait 1", "show");
            Assert.Contains("Playimg", paused);
            Assert.InRange(VideoTime(paused), t0, t0 + 0.15f);
            // Space resumes and speed-up applies; 0.8 s later the clip has moved 0.9 to 1.1 s, a
            // rate between about 1.13 and 1.38.
            float t1 = VideoTime(run.Do("key Space", "click speedUpButton", "show"));
            Assert.InRange(VideoTime(run.Do("wait 0.8", "show")), t1 + 0.9f, t1 + 1.1f);
            Assert.Equal(100101, (int)Save(run)["MovieClipID"]);
        }
        using (var again = new GameRun(dir))
        {
            Assert.Contains("ID:100101", again.Do("wait 2", "click enterBtn", "wait 4", "show"));
        }
    }

    [Fact]
    public void SeekAndSkipNeedAClipPlayedBefore()
    {
        using var run = FromSave(100101, NoUnlockAll);
        // A clip not played before shows no NextBtn, and Q and RightArrow keep its time within
        // 0.15 s.
        string first = run.Do("wait 2", "click enterBtn", "wait 4", "key Mouse0", "show");
        Assert.Contains("speedUpButton", first);
        Assert.DoesNotContain("NextBtn", first);
        float t = VideoTime(first);
        Assert.InRange(VideoTime(run.Do("key Q", "key RightArrow", "show")), t, t + 0.15f);
        // After 16 s and closing, the map highlights the played clip's next choice and locks the
        // two nodes beyond it.
        string map = run.Do("wait 16", "click close", "wait 1", "show");
        Assert.Matches("(?s)100103\\n.*\"Tell the truth\"\\n *highLightPoint.*100104\\n[^\"]*lockObj\\n *100105\\n[^\"]*lockObj\\n", map);
        Assert.Contains("Layer2", map);
        // Once 100101 has been played, RightArrow reaches 100102, and so does Q below.
        Assert.Contains("ID:100102", run.Do("click 100101/btn", "wait 4", "key RightArrow", "show"));
        Assert.Contains("ID:100101", run.Do("click close", "wait 1", "click 100101/btn", "wait 4", "show"));
        Assert.Contains("ID:100102", run.Do("key Q", "wait 0.5", "show"));
    }

    [Fact]
    public void Choice_ButtonsLockedHoverClickAndAffectionPopup()
    {
        using var run = new GameRun();
        string choice = Node(run, 1, 100102);
        // The third option carries a mask, and its condition text stays hidden until hovered.
        Assert.Matches("(?s)\"Tell the truth\".*\"Stay silent\".*\"Show the letter\"\\n *btn \\[button\\]\\n *mask", choice);
        Assert.DoesNotContain("Have the letter", choice);
        Assert.Contains("conditionDesc \"Have the letter\"", run.Do("hover ChooseBtn(Clone)#3", "show"));
        // Clicking the masked option does nothing; the clip stays at 100102.
        Assert.Contains("ID:100102", run.Do("click ChooseBtn(Clone)/btn#3", "show"));
        // The first option plays 100103 with exactly one popup and sets condition 1 in the save;
        // Return then dismisses the continue prompt.
        string branch = run.Do("click ChooseBtn(Clone)/btn", "wait 2", "show");
        Assert.Contains("ID:100103", branch);
        Assert.Single(Regex.Matches(branch, "displayUGUI"));
        Assert.Contains("numbeTxt \"Lin Xia Affection +10\"", branch);
        Assert.Contains("goOnTxt", branch);
        Assert.True((bool)Save(run)["ConditionCheck"]["1"]);
        Assert.DoesNotContain("goOnTxt", run.Do("key Return", "show"));
    }

    [Fact]
    public void Choice_TimeoutTakesFirstOpenOption()
    {
        using var run = new GameRun();
        // At 9 s the options are still waiting; 1.5 s later the timeout has taken the first
        // option, saving the same condition as a click.
        Assert.Contains("ID:100102", Node(run, 1, 100102, 9));
        Assert.Contains("ID:100103", run.Do("wait 1.5", "show"));
        Assert.True((bool)Save(run)["ConditionCheck"]["1"]);
    }

    [Fact]
    public void SpecialChoice_HoldPlaysFilmThenClip_ReleaseLoopsWaitingFilm()
    {
        using var run = new GameRun();
        Assert.Contains("SpecialChoosePanel", Node(run, 1, 101507, 8));
        dynamic media = run.Static("MediaPlayerManager", "Instance");
        // Holding the first button 1.2 s loads film 101709, releasing switches to 101708, and
        // holding the second button 7 s ends at clip 101707.
        run.Do("hover specialChooseBtns0", "hold Mouse0", "wait 1.2");
        Assert.Contains("101709", (string)media.MainMediaPlayer.MediaPath.Path);
        run.Do("release Mouse0", "wait 0.2");
        Assert.Contains("101708", (string)media.MainMediaPlayer.MediaPath.Path);
        Assert.Contains("ID:101707", run.Do("hover specialChooseBtns1", "hold Mouse0", "wait 7", "show"));
    }

    [Fact]
    public void Qte_ClickCountThenPausingTargetMiss()
    {
        using var run = new GameRun();
        string qte = Node(run, 1, 100201, 5.5f);
        Assert.Contains("tips \"Click 3 times to break free!\"", qte);
        // Q does not end the QTE; three Mouse0 presses do, and the clip runs on to the target QTE.
        Assert.DoesNotContain("QTEPanel", run.Do("key Q", "key Mouse0", "key Mouse0", "key Mouse0", "show"));
        Assert.Contains("ID:100201", run.Do("wait 2", "show"));
        string target = run.Do("wait 5", "show");
        Assert.Contains("ID:100202", target);
        Assert.Contains("shotAreaBtn [button]", target);
        // The target QTE holds the video, so its time is unchanged 3 s later; clicking outside the
        // target goes to 100204.
        Assert.Equal(VideoTime(target), VideoTime(run.Do("wait 3", "show")));
        Assert.Contains("ID:100204", run.Do("click emptyAreaBtn", "wait 0.5", "show"));
    }

    [Fact]
    public void Qte_TimeoutGoesToFailureAtOnce_DeathCaptionThenMap()
    {
        using var run = new GameRun();
        Node(run, 1, 100201, 5.5f);
        // With no input the QTE fails at 4.5 s straight to 100204; its caption follows 1 s later
        // and the map 5 s after that.
        string death = run.Do("wait 4.5", "show");
        Assert.Contains("ID:100204", death);
        Assert.Contains("signatureTxt \"You were caught...\"", run.Do("wait 1", "show"));
        Assert.Contains("StoryLineDetailPanel", run.Do("wait 5", "show"));
    }

    [Fact]
    public void Clues_PointsHoverClueClipsBackToHubThenGotItemPopup()
    {
        using var run = FromSave(100401, NoUnlockAll);
        // 9.5 s after Continue the clue panel lists both clues and offers no next button.
        string clues = run.Do("wait 2", "click enterBtn", "wait 9.5", "show");
        Assert.Matches("(?s)itemInforPanel.*items0.*items1", clues);
        Assert.DoesNotContain("nextBtn", clues);
        Assert.Contains("tipsObj", run.Do("hover items0/btn", "show"));
        Assert.Contains("ID:100402", run.Do("click items0/btn", "wait 0.5", "show"));
        // A clue clip returns to hub 100401 after 5 s, and the second clue unlocks achievements 1
        // and 5.
        string hub = run.Do("wait 5", "show");
        Assert.Contains("ID:100401", hub);
        Assert.Contains("ID:100404", run.Do("wait 5.5", "click items1/btn", "wait 0.5", "show"));
        Assert.Equal(new[] { 1, 5 }, Save(run)["UnlockAchievementList"].ToObject<int[]>());
        // 6.3 s later clip 100403 shows the Letter popup with item 2 saved; the popup is gone 3.1
        // s after that.
        string item = run.Do("wait 6.3", "show");
        Assert.Contains("ID:100403", item);
        Assert.Contains("itemName \"Letter\"", item);
        Assert.Contains(2, Save(run)["GotItemList"].ToObject<int[]>());
        Assert.DoesNotContain("GetItemPanel", run.Do("wait 3.1", "show"));
    }

    [Fact]
    public void Doubt_PopupTipThenJumpFinalPanelPlaysItsClip()
    {
        using var run = new GameRun();
        string doubt = Node(run, 1, 100104, 5);
        Assert.Contains("numbeTxt \"Lin Xia Suspicion +10\"", doubt);
        Assert.Contains("goOnTxt", doubt);
        // The popup holds the video, so its time is unchanged after 1 s; Return then brings the
        // jump panel, and Return again plays 100901.
        Assert.Equal(VideoTime(doubt), VideoTime(run.Do("wait 1", "show")));
        Assert.Contains("JumpFinalPanel", run.Do("key Return", "wait 3", "show"));
        Assert.Contains("ID:100901", run.Do("key Return", "wait 1", "show"));
    }

    [Fact]
    public void Doubt_ClosedDuringTip_CardsSlideInAndReplayPopsUpOnTime()
    {
        using var run = new GameRun();
        Node(run, 1, 100104, 5);
        // Closes the map, then the cards, during the tip; after 2 s the first card sits at x 600.
        run.Do("click close", "wait 1", "click close", "wait 2");
        dynamic cards = ((dynamic)run.Static("SUIFW.UIManager", "Instance")).GetUIForms("StoryLinePanel").contentTransform;
        Assert.Equal(600f, (float)cards.GetChild(0).anchoredPosition.x);
        // Replaying 100104 from its node brings the popup back at 4.3 s.
        Assert.Contains("Suspicion +10", run.Do("click CardObj(Clone)", "wait 1", "click 100104/btn", "wait 4.3", "show"));
    }

    [Fact]
    public void ChapterEnd_BarsBackToStoryAndNextChapter()
    {
        using var run = new GameRun();
        // 16 s into 101706 the chapter end shows full bars and achievement 9 is saved.
        string end = Node(run, 1, 101706, 16);
        Assert.Contains("loveValueTxts0 \"100%\"", end);
        Assert.Contains("loveValueTxts3 \"100%\"", end);
        Assert.Contains(9, Save(run)["UnlockAchievementList"].ToObject<int[]>());
        Assert.Contains("Chapter2 [button]", run.Do("click backStoryBtn", "wait 1", "show"));
        // Replaying the clip 13 s brings the chapter end back for its next-chapter button.
        run.Do("click 101706/btn", "wait 13");
        Assert.Contains("ID:200101", run.Do("click nextChapterBtn", "wait 0.5", "show"));
    }

    [Fact]
    public void Ending_CreditsExtraClipAchievement69ThenMenu()
    {
        using var run = new GameRun();
        Node(run, 2, 200104, 13);
        // At 13 s into 200104 achievement 69 is not yet saved; 11 s later the run is back at the
        // menu with it.
        Assert.DoesNotContain(69, Save(run)["UnlockAchievementList"].ToObject<int[]>());
        string menu = run.Do("wait 11", "show");
        Assert.Contains("LoginPanel", menu);
        Assert.DoesNotContain("GameWin", menu);
        Assert.Contains(69, Save(run)["UnlockAchievementList"].ToObject<int[]>());
    }

    [Fact]
    public void StoryMap_CardsNodesChapterJumpAndEscape()
    {
        using var run = new GameRun();
        Assert.Contains("videoUI", run.Do("wait 2", "click storyBtn", "wait 1", "hover CardObj(Clone)", "wait 1", "show"));
        string map = run.Do("click CardObj(Clone)", "wait 1", "show");
        Assert.Contains("title \"First Meeting\"", map);
        Assert.Contains("charapterEnd", map);
        // Reopened, the pooled points keep no other clip's title or click on the ending nodes.
        map = run.Do("click close", "wait 2", "click contentTransform/CardObj(Clone)", "wait 1", "click 100204/btn", "wait 1", "show");
        // The ending node's title line is empty, and clicking it plays nothing.
        Assert.Matches("100204\\n *characterImage\\n *title\\n", map);
        Assert.DoesNotContain("ID:100204", map);
        // The chapter button asks first and, on confirm, swaps the map to the other story's nodes.
        string jump = run.Do("click Chapter2", "wait 1", "show");
        Assert.Contains("text \"Switch to Su Qing's story?\"", jump);
        string su = run.Do("click confirmButton", "wait 1", "show");
        Assert.Contains("title \"The Band\"", su);
        Assert.DoesNotContain("First Meeting", su);
        Assert.Contains("nameText \"Lin Xia\"", run.Do("key Escape", "wait 1", "show"));
    }

    [Fact]
    public void Branch_OpenAfterNeitherOfTwoClips_StaysShutAndTheClipEndsOnTheMap()
    {
        using var run = FromSave(400901, NoUnlockAll);
        // Without unlock-all, resuming at 400901 ends on the map panel within 10 s, the branch
        // staying shut.
        Assert.Contains("StoryLineDetailPanel", run.Do("wait 2", "click enterBtn", "wait 10", "show"));
    }

    [Fact]
    public void StoryMap_LockedCardDoesNothing()
    {
        using var run = new GameRun(configJson: NoUnlockAll);
        // With unlock-all off, card 4 is locked and opens no map, while card 1 still does.
        string cards = run.Do("wait 2", "click storyBtn", "wait 1", "click CardObj(Clone)#4", "wait 1", "show");
        Assert.DoesNotContain("StoryLineDetailPanel", cards);
        Assert.Contains("StoryLineDetailPanel", run.Do("click CardObj(Clone)#1", "wait 1", "show"));
    }

    [Fact]
    public void Escape_OpensAndClosesPhoneUnlessClipOpensIt()
    {
        using var run = new GameRun();
        Node(run, 1, 100101, 7.5f);
        // 7.5 s into 100101 Escape opens the phone view and a second Escape closes it; during
        // 100301 Escape shows none.
        Assert.Contains("PhoneViewPanel", run.Do("key Escape", "wait 0.5", "show"));
        Assert.DoesNotContain("PhoneViewPanel", run.Do("key Escape", "wait 0.5", "show"));
        run.Do("click close", "wait 1", "click 100301/btn", "wait 4");
        Assert.DoesNotContain("PhoneViewPanel", run.Do("key Escape", "wait 0.5", "show"));
    }
}
