using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

public class MiniGameTests
{
    // Continues a save at the clip whose end opens the mini-game, and closes the game's tips.
    static GameRun At(int clip, string tips = "MiniGameTipPanel(Clone)/closeBtn")
    {
        string dir = Directory.CreateTempSubdirectory("game-save").FullName;
        File.WriteAllText(dir + "/SaveFile.es3", "{\"MovieClipID\":" + clip + "}");
        var run = new GameRun(dir);
        run.Do("wait 3", "click enterBtn", "wait 12", "click " + tips);
        return run;
    }

    static int Next(GameRun run, string overPanel = "MiniGameOverPanel(Clone)/btn")
    {
        run.Do("click " + overPanel, "wait 2");
        return (int)JObject.Parse(File.ReadAllText(run.SaveDir + "/SaveFile.es3"))["MovieClipID"];
    }

    [Fact]
    public void NumberPuzzleCountsMissesAndARightAnswerWins()
    {
        using var run = At(301201);
        run.Do("click numberBtns/4", "click okBtn");
        Assert.DoesNotContain("jumpBtn", run.Do("show"));
        Assert.Contains("jumpBtn", run.Do("click okBtn", "show"));
        run.Do("click numberBtns/5", "click numberBtns/3", "click backBtn", "click numberBtns/9", "click okBtn", "wait 1");
        Assert.Contains("Great job!", run.Do("show"));
        Assert.Equal(300902, Next(run));
    }

    [Fact]
    public void NumberPuzzleSkipScoresZero()
    {
        using var run = At(301201);
        run.Do("click okBtn", "click okBtn", "click jumpBtn", "wait 2");
        Assert.Equal(300901, (int)JObject.Parse(File.ReadAllText(run.SaveDir + "/SaveFile.es3"))["MovieClipID"]);
    }

    [Fact]
    public void NailColouringResetClearsAndNailCoverageScores()
    {
        using var run = At(400201);
        run.Do("wait 4", "hover colorFillingAreaMouseChanger", "mouse 925 505", "hold Mouse0", "wait 0.2", "release Mouse0",
            "click resetBtn", "click OKBtn", "hover colorFillingAreaMouseChanger", "hold Mouse0", "wait 0.2", "release Mouse0",
            "click confirmBtn", "click OKBtn", "wait 1");
        Assert.Contains("\"95%\"", run.Do("show"));
        Assert.Equal(400902, Next(run));
    }

    [Fact]
    public void NailColouringPaintOnTheFootScoresZero()
    {
        using var run = At(400201);
        run.Do("wait 4", "hover colorFillingAreaMouseChanger", "hold Mouse0", "wait 0.2", "mouse 925 505", "wait 0.2",
            "release Mouse0", "click confirmBtn", "click OKBtn", "wait 1");
        Assert.Contains("\"0%\"", run.Do("show"));
    }
}
