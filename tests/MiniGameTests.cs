/*
 * Drives each mini-game end to end through GameRun commands. At writes a save whose MovieClipID is
 * the clip just before a mini-game, starts the game on that save folder and clicks through the
 * story and the tips. Each test then plays with clicks, keys, mouse moves and waits, and checks
 * the text dump that show returns. Next presses the over panel's button and reads back the
 * MovieClipID the game saved, which is how a test checks which clip a score leads to. Some tests
 * reach into live objects by reflection, with direct GetField and GetMethod calls or with helpers
 * such as Find and Get that the using static imports from GameRun.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;
using static GameRun;

public class MiniGameTests
{
    // Continues a save at the clip whose end opens the mini-game, and closes the game's tips.
    static GameRun At(int clip, string tips = "MiniGameTipPanel(Clone)/closeBtn")
    {
        // Each call makes its own new temp folder, so no two tests share a save; the folder is
        // then handed to GameRun.
        string dir = Directory.CreateTempSubdirectory("game-save").FullName;
        // The save holds nothing but MovieClipID; for clip 301201 the file reads
        // {"MovieClipID":301201}.
        File.WriteAllText(dir + "/SaveFile.es3", "{\"MovieClipID\":" + clip + "}");
        var run = new GameRun(dir);
        // Presses Start, waits for the clip to run out, then closes the tip panel; the rhythm
        // game's tip panel has another path, so callers can pass it as tips.
        run.Do("wait 3", "click enterBtn", "wait 12", "click " + tips);
        // The run is returned undisposed, and each caller owns it through a using declaration.
        return run;
    }

    // The over panel's Next returns to the story; the clip the score leads to is saved.
    static int Next(GameRun run, string command = "click MiniGameOverPanel(Clone)/btn")
    {
        run.Do(command, "wait 2");
        // The save is read after the two-second wait, and MovieClipID is cast to int; if the key
        // is missing the cast throws and the test fails.
        return (int)JObject.Parse(File.ReadAllText(run.SaveDir + "/SaveFile.es3"))["MovieClipID"];
    }

    /// <summary>
    /// Lets tests check that the background music has stopped once a mini-game is over.
    /// </summary>
    static bool BgmPlaying(GameRun run)
    {
        // Every step goes by member name through reflection: AudioManager.Instance, then its
        // bgmSource field, then that source's isPlaying property.
        object audio = run.Static("AudioManager", "Instance");
        object source = audio.GetType().GetField("bgmSource").GetValue(audio);
        return (bool)source.GetType().GetProperty("isPlaying").GetValue(source);
    }

    [Fact]
    public void NumberPuzzleCountsMissesAndARightAnswerWins()
    {
        using var run = At(301201);
        // Entering 4 and pressing OK is a miss, and after this first miss the skip button is not
        // yet in the dump.
        run.Do("click numberBtns/4", "click okBtn");
        Assert.DoesNotContain("jumpBtn", run.Do("show"));
        // A second OK brings jumpBtn into the dump.
        Assert.Contains("jumpBtn", run.Do("click okBtn", "show"));
        // Digits 5, 3, back, 9 and OK make the winning entry; the one-second wait lets the result
        // appear before show.
        run.Do("click numberBtns/5", "click numberBtns/3", "click backBtn", "click numberBtns/9", "click okBtn", "wait 1");
        Assert.Contains("Great job!", run.Do("show"));
        // A win leads to 300902, while a skip leads to 300901 in the next test; this game ends on
        // EliminateGameOverPanel, so Next gets that panel's button instead of its default.
        Assert.Equal(300902, Next(run, "click EliminateGameOverPanel(Clone)/btn"));
    }

    [Fact]
    public void NumberPuzzleSkipScoresZero()
    {
        using var run = At(301201);
        // Two OKs with nothing entered are two misses, enough to show jumpBtn as in the test
        // above.
        run.Do("click okBtn", "click okBtn");
        // Skipping scores zero, so the save moves to 300901 and not to the winner's 300902.
        Assert.Equal(300901, Next(run, "click jumpBtn"));
    }

    [Fact]
    public void NailColouringResetClearsAndNailCoverageScores()
    {
        using var run = At(400201);
        // Paints the foot once, resets, switches from the black to the red brush and paints the
        // fill area before confirming; the reset must clear the first stroke for coverage to read
        // 95%.
        run.Do("wait 4", "hover colorFillingAreaMouseChanger", "hover foot", "hold Mouse0", "wait 0.2", "release Mouse0",
            "click resetBtn", "click OKBtn", "click blackBrush", "click redBrush",
            "hover colorFillingAreaMouseChanger", "hold Mouse0", "wait 0.2", "release Mouse0", "click confirmBtn", "click OKBtn", "wait 1");
        // The label is matched with its quotes, so a longer number such as 195% cannot pass.
        Assert.Contains("\"95%\"", run.Do("show"));
        // The background music must be off once the result shows.
        Assert.False(BgmPlaying(run));
        // 95% coverage leads to 300902 through the default over panel button.
        Assert.Equal(400902, Next(run));
    }

    /// <summary>
    /// Runs twice: wait 0 keeps the start brush and drags the stroke from the fill area onto the
    /// foot, while clicking blackBrush paints the fill area in black ink; both must score 0%.
    /// </summary>
    [Theory]
    [InlineData("wait 0", "foot")]
    [InlineData("click blackBrush", "colorFillingAreaMouseChanger")]
    public void NailColouringScoresZeroForPaintOnTheFootOrTooMuchBlackInk(string brush, string area)
    {
        using var run = At(400201);
        // The brush step comes after the 4-second start, and the hover mid-stroke decides where
        // the second half of the stroke lands.
        run.Do("wait 4", brush, "hover colorFillingAreaMouseChanger", "hold Mouse0", "wait 0.2", "hover " + area, "wait 0.2",
            "release Mouse0", "click confirmBtn", "click OKBtn", "wait 1");
        Assert.Contains("\"0%\"", run.Do("show"));
    }

    [Fact]
    public void GoldCatchingScoresCatchesUntilTheBomb()
    {
        using var run = At(400401);
        // This label has no space after the colon, unlike the later "Score: 54"; each is matched
        // exactly as written.
        Assert.Contains("\"Score:1\"", run.Do("wait 2.8", "show"));
        // One item a second falls down the lanes 0, 1, 2, 3, 2, 1, ...: move a lane between catches, into the bomb at 58 s.
        for (int i = 0; i < 57; i++)
        {
            // i % 6 gives D for 0, 1, 2 and A for 3, 4, 5, so the lanes go 0 to 3 and back to 0;
            // for example i = 10 gives 10 % 6 = 4, an A.
            string key = i % 6 < 3 ? "D" : "A";
            // Each step holds the key for 0.65 s and waits 0.31 s, 0.96 s in all, so each move
            // fits inside one drop.
            run.Do("hold " + key, "wait 0.65", "release " + key, "wait 0.31");
        }
        string shown = run.Do("wait 1", "show");
        // After the bomb the score stays at 54, the clock reads 00:16 and no falling items are
        // left in the dump.
        Assert.Contains("\"Score: 54\"", shown);
        Assert.Contains("\"00:16\"", shown);
        Assert.DoesNotContain("FallObjectItem", shown);
        // A score of 54 leads to 300902.
        Assert.Equal(400902, Next(run));
    }

    [Fact]
    public void GoldCatchingEnteredAgainDropsOnlyTheNewRoundsItems()
    {
        using var run = At(400401);
        // Counts the falling items shown 5 s into the first round.
        int first = Regex.Matches(run.Do("wait 5", "show"), "FallObjectItem").Count;
        // Leaves through backBtn and yesBtn, then reopens clip 400401 from its button and closes
        // the tips again as At does.
        run.Do("click backBtn", "click yesBtn", "wait 1", "click 400401/btn", "wait 12", "click MiniGameTipPanel(Clone)/closeBtn");
        // Equal counts 5 s into the new round show the first round's items are gone; items kept
        // from before would raise the count.
        Assert.Equal(first, Regex.Matches(run.Do("wait 5", "show"), "FallObjectItem").Count);
    }

    [Fact]
    public void Match3ClearsASwapThatMatchesAndTheTimerEndsIt()
    {
        using var run = At(400301);
        run.Do("wait 4");
        // Tile (0, 0) sits on gridStartTrans, tiles are 100 apart; try right-hand swaps until one scores.
        object start = run.Type("UnityEngine.EngineHost").GetMethod("FindPath").Invoke(null, new object[] { "gridStartTrans" });
        // Reads gridStartTrans's transform.position by reflection; x and y are fields of that
        // position value.
        object t = start.GetType().GetProperty("transform").GetValue(start), p = t.GetType().GetProperty("position").GetValue(t);
        float x0 = (float)p.GetType().GetField("x").GetValue(p), y0 = (float)p.GetType().GetField("y").GetValue(p);
        string shown = "\"Score: 0\"";
        // Stops at the first try whose dump no longer contains "Score: 0", or after 30 tries.
        for (int i = 0; i < 30 && shown.Contains("\"Score: 0\""); i++)
        {
            // i % 5 gives columns 0 to 4, so the right neighbour stays on the board, and i / 5
            // gives rows 0 to 5; for i = 7 the first click lands at (x0 + 200, y0 + 100) and the
            // second at x0 + 300.
            float x = x0 + i % 5 * 100, y = y0 + i / 5 * 100;
            // The two Mouse0 presses pick the tile and its right neighbour; the one-second wait
            // lets the swap and clearing finish before show.
            shown = run.Do($"mouse {x} {y}", "key Mouse0", $"mouse {x + 100} {y}", "key Mouse0", "wait 1", "show");
        }
        // Takes the first number after "Score: " in the last dump.
        int score = int.Parse(Regex.Match(shown, "Score: (\\d+)").Groups[1].Value);
        // One clearing swap must score at least 100.
        Assert.True(score >= 100);
        // After 60 more seconds the timer has ended the round and the over panel is up.
        Assert.Contains("EliminateGameOverPanel", run.Do("wait 60", "show"));
        Assert.False(BgmPlaying(run));
        // The expected clip follows the score found: 2000 or more expects 300902, anything less
        // expects 300901, so a score of 300 expects 300901.
        Assert.Equal(score >= 2000 ? 400902 : 400901, Next(run, "click EliminateGameOverPanel(Clone)/btn"));
    }

    [Fact]
    public void Match3IgnoresClicksWhileATileSwapGoesBack()
    {
        using var run = At(400301);
        run.Do("wait 4");
        object panel = Find(run, "EliminateGamePanel");
        float x0 = F(panel, "gridStartTrans.position.x"), y0 = F(panel, "gridStartTrans.position.y");
        // (0, 0) and (1, 0) make no match; as they go back, a click on the tile nearing (1, 0) and one on (2, 0) swap nothing.
        string shown = run.Do($"mouse {x0} {y0}", "key Mouse0", $"mouse {x0 + 100} {y0}", "key Mouse0", "wait 0.32",
            "key Mouse0", $"mouse {x0 + 200} {y0}", "key Mouse0", "wait 1", "show");
        // No match was made, so the score stays at 0.
        Assert.Contains("\"Score: 0\"", shown);
        // The grid is indexed [x, y]: tile i is cell (i / 6, i % 6).
        var grid = (Array)Get(panel, "grid");
        for (int i = 0; i < grid.Length; i++)
        {
            object tile = grid.GetValue(i / 6, i % 6);
            // Each tile must be back on its cell to one decimal place; tile i = 8 is cell (1, 2)
            // and is expected at (x0 + 100, y0 + 200). A swap made by the ignored clicks would
            // leave two tiles off their cells.
            Assert.Equal(x0 + i / 6 * 100, F(tile, "transform.position.x"), 1);
            Assert.Equal(y0 + i % 6 * 100, F(tile, "transform.position.y"), 1);
        }
    }

    [Fact]
    public void Match3BombBlastDestroysOnlyTheTilesLeftAroundIt()
    {
        using var run = At(400301);
        run.Do("wait 4");
        object panel = Find(run, "EliminateGamePanel");
        float x0 = F(panel, "gridStartTrans.position.x"), y0 = F(panel, "gridStartTrans.position.y");
        // A board with no match: colour (x + 2y) mod 4, but (1, 0) is a red bomb; moving red (2, 1) down makes red, red bomb, red.
        var grid = (Array)Get(panel, "grid");
        // Positions 0 to 3 in this array are the colour numbers (x + 2y) mod 4.
        string[] colours = { "red", "yellow", "blue", "green" };
        for (int i = 0; i < grid.Length; i++)
        {
            // The Vector2Int passed to Init is built from the same (i / 6, i % 6) pair used to
            // pick the tile.
            object tile = grid.GetValue(i / 6, i % 6), axis = Activator.CreateInstance(run.Type("UnityEngine.Vector2Int"), i / 6, i % 6);
            // i == 6 is cell (1, 0), which gets red and a last argument of 1, the rest 0; cell (2,
            // 1) gets (2 + 2) mod 4 = 0, red, and (0, 0) gets 0, red as well.
            tile.GetType().GetMethod("Init").Invoke(tile, new[] { i == 6 ? "red" : colours[(i / 6 + 2 * (i % 6)) % 4], axis, i == 6 ? 1 : 0 });
        }
        // Clicks (2, 0), blue since (2 + 0) mod 4 = 2, then (2, 1), which swaps red into row 0
        // next to the bomb.
        run.Do($"mouse {x0 + 200} {y0}", "key Mouse0", $"mouse {x0 + 200} {y0 + 100}", "key Mouse0");
        // Three single-tile effects and the blast play for the match; the blast adds one for each of the three tiles left around it.
        Assert.Equal(7, Regex.Matches(run.Do("wait 0.6", "show"), "SequenceEffectItem").Count);
    }

    // Chart (MusicGameCfg): taps at 0.6 and 1.0 s, a hold 1.3-1.7, a drum roll 1.9-2.3, a tap at 2.8; the song lasts 3 s.
    static readonly string[] Taps = { "wait 0.57", "key Space", "wait 0.37", "key Space", "wait 0.25", "hold Space", "wait 0.38", "release Space" };

    [Fact]
    public void RhythmGameJudgesSpaceOnTheChartAndReturnsByScore()
    {
        // The rhythm game has its own tip panel, so its close path is passed to At.
        using var run = At(200102, "MusicGameTipPanel(Clone)/closeBtn");
        // Plays the first two taps and the hold from the shared Taps script.
        run.Do(Taps);
        // Covers the drum roll with a short press and then a held one, and ends with a press for
        // the last tap.
        run.Do("wait 0.18", "hold Space", "wait 0.1", "release Space", "hold Space", "wait 0.25", "release Space", "wait 0.48", "key Space");
        string shown = run.Do("wait 3", "show");
        // The colour tag is part of the label text, so it is matched along with the combo count.
        Assert.Contains("Combo<color=#000000>x7", shown);
        Assert.Contains("\"<sprite=6><sprite=8><sprite=0>\"", shown);
        Assert.Contains("\"Score <voffset=0.3em><sprite=6>", shown);
        // This score gives an affection gain that is shown on the finish panel.
        Assert.Contains("Su QingAffection: +5", shown);
        // Return confirms the finish panel, and this score leads to 200104.
        Assert.Equal(200104, Next(run, "key Return"));
    }

    [Fact]
    public void RhythmGameEarlyDrumRollPressLeavesTheNextTapJudgedOnPress()
    {
        using var run = At(200102, "MusicGameTipPanel(Clone)/closeBtn");
        run.Do(Taps);
        // A press right after Taps comes early for the drum roll; the next tap, held 1.03 s later,
        // must still be judged on its press.
        Assert.Contains("\"<sprite=4><sprite=0><sprite=0>\"", run.Do("key Space", "wait 1.03", "hold Space", "wait 0.15", "release Space", "show"));
    }

    [Fact]
    public void RhythmGameJudgerShrinksOnPressAndGrowsBackOnRelease()
    {
        using var run = At(200102, "MusicGameTipPanel(Clone)/closeBtn");
        // NoteJudger is found before any press so its scale can be read after each step.
        object judger = Find(run, "NoteJudger");
        run.Do("hold Space", "wait 0.2");
        // Holding Space for 0.2 s brings the x scale below 0.9.
        Assert.True(F(judger, "transform.localScale.x") < 0.9f);
        run.Do("release Space", "wait 0.2");
        // After the release the scale is back at 1 to two decimal places.
        Assert.Equal(1f, F(judger, "transform.localScale.x"), 2);
    }

    [Fact]
    public void RhythmGameResetSendsNotesOnScreenBackToTheirPools()
    {
        using var run = At(200102, "MusicGameTipPanel(Clone)/closeBtn");
        object mgr = Find(run, "MusicGameMgr");
        // By 0.5 s a tap note is on screen.
        Assert.Contains("TapNote(Clone)", run.Do("wait 0.5", "show"));
        // Reset is called straight away by reflection with no arguments, and no wait comes before
        // the next dump.
        mgr.GetType().GetMethod("Reset").Invoke(mgr, null);
        Assert.DoesNotContain("TapNote(Clone)", run.Do("show"));
    }

    [Fact]
    public void RhythmGameEndsAfterTheSongAndAPositiveEndOffset()
    {
        using var run = At(200102, "MusicGameTipPanel(Clone)/closeBtn");
        object mgr = Find(run, "MusicGameMgr");
        // Members is passed as the binding flags for the field lookup; 0.5 s pushes the end past
        // the song.
        mgr.GetType().GetField("musicEndOffset", Members).SetValue(mgr, 0.5f);
        // With a 3 s song plus the 0.5 s offset, 3.3 s is too early for the finish panel and 3.7 s
        // is past the end.
        Assert.DoesNotContain("finishPanel", run.Do("wait 3.3", "show"));
        Assert.Contains("finishPanel", run.Do("wait 0.4", "show"));
    }

    [Fact]
    public void RhythmGameJudgesADrumRollReleaseAtItsOffsetEnd()
    {
        using var run = At(200102, "MusicGameTipPanel(Clone)/closeBtn");
        run.Do(Taps);
        // Presses and holds into the drum roll; the new offset is set while the hold is still on.
        run.Do("wait 0.18", "hold Space");
        // The tail judge point lies 120 units (0.2 s at speed 600) before the end: a release at 2.1 s closes the roll on time.
        object note = Find(run, "ComboNote");
        note.GetType().GetField("endOffset").SetValue(note, Activator.CreateInstance(run.Type("UnityEngine.Vector2"), -120f, 0f));
        Assert.Contains("\"<sprite=5><sprite=0><sprite=0>\"", run.Do("wait 0.2", "release Space", "show"));
    }

    [Fact]
    public void RacingTimesOutWhenTheRivalArrivesFirst()
    {
        using var run = At(300301);
        // 4 s in, the countdown has produced no hit, boost or slowdown effect.
        string countdown = run.Do("wait 4", "show");
        Assert.DoesNotContain("hitEffect", countdown);
        Assert.DoesNotContain("accelerateEffect", countdown);
        Assert.DoesNotContain("decelerateEffect", countdown);
        // Three seconds after D and W, both a hit and a slowdown effect are in the dump.
        string hit = run.Do("key D", "key W", "wait 3", "show");
        Assert.Contains("hitEffect", hit);
        Assert.Contains("decelerateEffect", hit);
        // Three seconds later the clock reads 00:08.
        Assert.Contains("\"00:08\"", run.Do("wait 3", "show"));
        // After 70 more seconds the rival has arrived and the loss message shows; a loss leads to
        // 300901.
        Assert.Contains("Keep trying!", run.Do("wait 70", "show"));
        Assert.False(BgmPlaying(run));
        Assert.Equal(300901, Next(run));
    }

    [Fact]
    public void RacingDecorationsUseTheSixDecorationSprites()
    {
        using var run = At(300301);
        run.Do("wait 4");
        string names = "";
        // Walks the trigger pool's active list and keeps the sprite names of items whose id is 3;
        // items with any other id add nothing.
        foreach (object item in (System.Collections.IEnumerable)Get(Find(run, "RacingGamePanel"), "triggerPool.listActive"))
        {
            // `is 3` matches only a boxed int equal to 3; any other type or value adds an empty
            // string.
            names += Get(item, "id") is 3 ? Get(item, "img.sprite.name") + " " : "";
        }
        Assert.Contains("Tex_RacingGame_Decoration_", names);
        // No name with the _6 suffix may appear.
        Assert.DoesNotContain("Tex_RacingGame_Decoration_6", names);
    }

    [Fact]
    public void RacingSequencePlayedOnceStopsOnItsLastFrame()
    {
        using var run = At(300301);
        object loop = Find(run, "SequenceLoop");
        // Loads three frames from the Tires sheet with false as the last argument, so the sequence
        // plays once.
        loop.GetType().GetMethod("RefreshSprites").Invoke(loop, new object[] { "RacingGame/Sequence/Tires.png", 3, false });
        run.Do("wait 1");
        // Assert.Same compares references: after one second the image must show frames[2], the
        // third and last frame.
        Assert.Same(((System.Collections.IList)Get(loop, "frames"))[2], Get(loop, "uiImage.sprite"));
    }

    [Fact]
    public void RacingInTheLeftLaneCollectsBoostsAndWins()
    {
        using var run = At(300301);
        // Moving to the left lane 3.5 s in collects a boost within 6 s.
        Assert.Contains("accelerateEffect", run.Do("wait 3.5", "key A", "wait 6", "show"));
        // Barrier types alternate after three of a kind; the right lane is clear past the left lane's first barrier.
        Assert.Contains("Great job!", run.Do("wait 29.5", "key D", "key D", "wait 45", "show"));
        // A win leads to 300902.
        Assert.Equal(300902, Next(run));
    }
}
