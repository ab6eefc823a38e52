/*
 * Plays the basketball and football mini-games through GameRun text commands and checks them by
 * reflection on the live game objects. Each test starts from a save whose only field is the clip
 * ID and clicks through the clip's intro. It then repeats one cycle: wait until the manager's
 * current state class has a given name, aim with a mouse command placed relative to an object,
 * press a key, poll a bar pointer until it is inside or clear of a band, and press again. Outcomes
 * are read from fields and from the text the show command prints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Xunit;
using static GameRun;

public class BallGameTests
{
    /// <summary>
    /// Gives the simple class name of the object in the manager's _currentState field, or null when
    /// that field is null; tests match it against state class names.
    /// </summary>
    static string State(object mgr) => Get(mgr, "_currentState")?.GetType().Name;

    static void WaitFor(GameRun run, Func<bool> done)
    {
        // Polls at most 900 times with a 0.01 second wait each, about 9 seconds of game time; if
        // done is still false afterwards, the assert fails the test.
        for (int i = 0; i < 900 && !done(); i++) run.Do("wait 0.01");
        Assert.True(done());
    }

    static string Mouse(object t, double degrees, float distance = 150)
    {
        // Degrees count counterclockwise from +x. For t at (100, 200), 90 degrees and distance
        // 150, the command is "mouse 100 350", because the tiny cosine term rounds away in the
        // one-decimal invariant-culture format.
        double a = degrees * Math.PI / 180;
        return string.Format(CultureInfo.InvariantCulture, "mouse {0:0.#} {1:0.#}", F(t, "transform.position.x") + distance * Math.Cos(a), F(t, "transform.position.y") + distance * Math.Sin(a));
    }

    static string MouseAt(object area) => Mouse(area, 0, 0);

    // Continue from a save at the mini-game clip: the clip plays, then loading, the tip (closed) and the countdown.
    static GameRun FromClip(int clip, string manager, out object mgr)
    {
        string dir = Directory.CreateTempSubdirectory("game-save").FullName;
        // The save holds only MovieClipID, and the run is given this folder as its save folder.
        File.WriteAllText(dir + "/SaveFile.es3", "{\"MovieClipID\":" + clip + "}");
        var run = new GameRun(dir);
        run.Do("wait 2", "click enterBtn", "wait 12", "click closeBtn", "wait 3.5");
        mgr = Find(run, manager);
        return run;
    }

    /// <summary>
    /// A 20-unit margin keeps edge values out of both answers. With low 100 and high 200, inside
    /// needs 120 &lt; y &lt; 180 and outside needs y &lt; 80 or y &gt; 220, so y = 190 makes
    /// WaitFor keep polling.
    /// </summary>
    static bool InBand(float y, float low, float high, bool inside) => inside ? y > low + 20 && y < high - 20 : y < low - 20 || y > high + 20;

    [Fact]
    public void BasketballFromItsClipScoresBasketsAndPlaysTheClipForTheScore()
    {
        using var run = FromClip(100501, "BasketballGameMgr", out object mgr);
        object ball = Get(mgr, "basketball"), bar = Get(mgr, "powerBar");
        for (int i = 0; i < 10; i++)
        {
            WaitFor(run, () => State(mgr) == "BasketballChooseAngleState");
            // Shots 0 to 5 aim at the perfect sector, and shots 0 to 4 and 8 to 9 stop inside the
            // power band. Only shots 0 to 4 are perfect on both, which matches the expected score
            // of 5.
            bool angle = i < 6, power = i < 5 || i > 7;
            // Perfect aim points at the middle of the sector between the two boundary angles;
            // otherwise the pointer goes straight below the ball at -90 degrees. The first Mouse0
            // locks the angle.
            run.Do(Mouse(ball, angle ? (F(ball, "curPerfectAngleBoundaryStart") + F(ball, "curPerfectAngleBoundaryEnd")) / 2 : -90), "key Mouse0");
            // The band runs from perfectBar's y up by its rect height. power decides whether the
            // pointer must be inside it or clear of it before the second Mouse0.
            WaitFor(run, () => InBand(F(bar, "arrow.anchoredPosition.y"), F(bar, "perfectBar.anchoredPosition.y"),
                F(bar, "perfectBar.anchoredPosition.y") + F(bar, "perfectBar.rect.height"), power));
            run.Do("key Mouse0");
        }
        WaitFor(run, () => run.Do("show").Contains("MiniGameOverPanel"));
        Assert.Contains("tip2 \"Score: 5\"", run.Do("show"));
        Assert.False((bool)Get(mgr, "blockedEffectController._blockedEffectImage.gameObject.activeSelf"));
        // Closing the over panel is expected to play clip 100503 and to have added achievement 7
        // to DataManager's unlocked list.
        run.Do("click MiniGameOverPanel(Clone)/btn", "wait 2");
        Assert.Contains("\"ID:100503\"", run.Do("show"));
        Assert.Contains(7, (List<int>)Get(run.Static("DataManager", "Instance"), "unlockAchievementList"));
    }

    // Aims (a mouse command), confirms, stops the power bar where `power` says, and waits for the recorded result.
    static void Kick(GameRun run, object mgr, string aim, string confirm, Func<float, float, float, bool> power)
    {
        object bar = Get(mgr, "strengthBar");
        WaitFor(run, () => State(mgr) == "FootballShootAreaChooseState");
        run.Do(aim, confirm);
        // The power phase runs only when confirming the aim led to the strength-choose state;
        // otherwise the test waits directly for the recorded result.
        if (State(mgr) == "FootballShootStrengthChooseState")
        {
            // power receives the pointer's y, then the bottom and top y of the perfect strength
            // band, in that order.
            WaitFor(run, () => power(F(bar, "strengthPointer.rectTransform.anchoredPosition.y"),
                F(bar, "perfectStrengthBottom.rectTransform.anchoredPosition.y"), F(bar, "perfectStrengthTop.rectTransform.anchoredPosition.y")));
            run.Do(confirm);
        }
        WaitFor(run, () => State(mgr) == "FootballGameRecordResultState");
    }

    static readonly Func<float, float, float, bool> Perfect = (y, low, high) => InBand(y, low, high, true);

    [Fact]
    public void FootballFromItsClipTakesTenShotsAndReturnsTheGoals()
    {
        using var run = FromClip(300201, "FootballGameMgr", out object mgr);
        for (int i = 0; i < 10; i++)
        {
            // Even shots confirm with Space and odd ones with Mouse0, so both confirm inputs are
            // exercised.
            string confirm = i % 2 == 0 ? "key Space" : "key Mouse0";
            Kick(run, mgr, MouseAt(Get(mgr, "perfectArea")), confirm, Perfect);
            Assert.True((bool)Get(Get(run.Static("GlobalManager", "Instance"), "miniGameManager"), "isPlaying"));
            // After shots 0 to 8 the same key leaves the result; after the tenth shot a one-second
            // wait lets the game reach its over panel.
            run.Do(i < 9 ? confirm : "wait 1");
        }
        WaitFor(run, () => run.Do("show").Contains("MiniGameOverPanel"));
        int score = (int)Get(mgr, "ShootInCount");
        // The score text has two digits, so 7 goals show as "07".
        Assert.Contains($"shootInScoreTxt \"{score:D2}\"", run.Do("show"));
        Assert.Contains($"tip2 \"Score: {score}\"", run.Do("show"));
        run.Do("click MiniGameOverPanel(Clone)/btn", "wait 2");
        // Four or more goals lead to clip 300902, fewer to 300901.
        Assert.Contains(score >= 4 ? "\"ID:300902\"" : "\"ID:300901\"", run.Do("show"));
    }

    [Fact]
    public void FootballShotsAreJudgedByAreaPowerKeeperAndObstacle()
    {
        using var run = FromClip(300201, "FootballGameMgr", out object mgr);
        // tooHigh ignores the band and waits for the pointer above y 270; tooLow waits until the
        // pointer is more than 20 units below the perfect bottom.
        Func<float, float, float, bool> tooHigh = (y, low, high) => y > 270, tooLow = (y, low, high) => y < low - 20;
        // Goals is the running ShootInCount after each shot, so the table expects the first shot
        // to score and every later one to add nothing.
        var shots = new (string Area, double Degrees, float Distance, Func<float, float, float, bool> Power, int Goals)[]
        {
            ("wallArea", 0, 0, tooHigh, 1),
            ("wallArea", 0, 0, Perfect, 1),
            ("goalkeeperArea", 0, 0, Perfect, 1),
            ("normalArea", 180, 500, Perfect, 1),
            ("normalArea", 90, 115, tooLow, 1),
        };
        foreach (var shot in shots)
        {
            Kick(run, mgr, Mouse(Get(mgr, shot.Area), shot.Degrees, shot.Distance), "key Space", shot.Power);
            Assert.Equal(shot.Goals, (int)Get(mgr, "ShootInCount"));
            run.Do("key Space");
        }
        // Back, Yes and in again from the story map: a Space in the countdown plays no shot left from the last entry.
        run.Do("click backBtn", "click yesBtn", "wait 1", "click 300201/btn", "wait 12", "click closeBtn", "wait 0.5", "key Space");
        Assert.Null(State(mgr));
    }

    [Fact]
    public void FootballLevelWithoutObstacleHasNoWallAndAOneLevelListKeepsIt()
    {
        using var run = FromClip(300201, "FootballGameMgr", out object mgr);
        // The level array is read and replaced by reflection. The new one-element array keeps the
        // field's element type and holds the level at index 1, which the test treats as a level
        // with no obstacle.
        var levels = (Array)Get(mgr, "levelInfo");
        var noObstacle = Array.CreateInstance(levels.GetType().GetElementType(), 1);
        noObstacle.SetValue(levels.GetValue(1), 0);
        mgr.GetType().GetField("levelInfo").SetValue(mgr, noObstacle);
        // The first shot aims 500 units left of the normal area with perfect power; the following
        // Space leaves its result.
        Kick(run, mgr, Mouse(Get(mgr, "normalArea"), 180, 500), "key Space", Perfect);
        run.Do("key Space");
        // Where the hidden wall area lies, the shot is judged by the goal's areas.
        Kick(run, mgr, Mouse(Get(mgr, "wallArea"), 90, 60), "key Space", Perfect);
        Assert.Equal("Normal", Get(mgr, "shootAreaResult").ToString());
        run.Do("key Space");
        WaitFor(run, () => State(mgr) == "FootballShootAreaChooseState");
        // With a one-element list, the next shot's level must be that very object, compared by
        // reference.
        Assert.Same(levels.GetValue(1), Get(mgr, "curLevelInfo"));
    }

    [Fact]
    public void BackPausesPlayNoResumesAndYesOpensTheStoryMapWithNoResult()
    {
        using var run = FromClip(100501, "BasketballGameMgr", out object mgr);
        object ball = Get(mgr, "basketball");
        WaitFor(run, () => State(mgr) == "BasketballChooseAngleState");
        float sector = F(ball, "curPerfectAngleBoundaryStart");
        // Back pauses play. Neither the Mouse0 nor the second of waiting may leave the angle state
        // or move the sector recorded just before.
        run.Do("click backBtn", "key Mouse0", "wait 1");
        Assert.Equal("BasketballChooseAngleState", State(mgr));
        Assert.Equal(sector, F(ball, "curPerfectAngleBoundaryStart"));
        // No resumes play, so the same click now locks the angle.
        run.Do("click noBtn", "key Mouse0");
        Assert.Equal("BasketballPowerChooseState", State(mgr));
        run.Do("click backBtn", "click yesBtn", "wait 1");
        string show = run.Do("show");
        Assert.Contains("StoryLineDetailPanel", show);
        Assert.DoesNotContain("BasketballGamePanel", show);
        Assert.DoesNotContain("GameWin", show);
        // Character 1's unlock entry for clip 100501 must still have miniGameId 0, the test's sign
        // that no result was saved.
        var character = ((IDictionary)Get(Get(run.Static("GlobalManager", "Instance"), "videoManager"), "characterDataDic"))[1];
        Assert.Equal(0, (int)Get(((IDictionary)Get(character, "UnlockedInfoDic"))[100501], "miniGameId"));
        // Entering again from the story map: the idle clip loops, and a click in the countdown plays no shot left from the last entry.
        run.Do("click 100501/btn", "wait 12", "click closeBtn", "wait 0.5");
        object idle = Get(run.Static("MediaPlayerManager", "Instance"), "MainMediaPlayer");
        Assert.EndsWith("normal.mp4", (string)Get(idle, "MediaPath.Path"));
        Assert.True((bool)Get(idle, "Loop"));
        run.Do("key Mouse0", "wait 5");
        // remainCount must still read 10 five seconds after the click.
        Assert.Contains("remainCount \"10\"", run.Do("show"));
    }
}
