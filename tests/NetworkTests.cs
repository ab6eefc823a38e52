/*
 * Checks the game's server and Steam paths: sign-in tokens, refusal on a wrong password, the
 * ranking and gift vote panels, and save, cloud and achievement handling when configJson selects
 * Steam. Each test builds a GameRun, in some cases with a save folder, a config JSON or a
 * beforeStart hook, drives it with commands and asserts on the returned text. OpenRanking is the
 * shared route from the start screen to the ranking panel and returns its dump. The Steam tests
 * also inspect the save folder and its steam_remote subfolder directly.
 */
using System.Globalization;
using System.IO;
using Xunit;

public class NetworkTests
{
    /// <summary>
    /// Config for the Steam tests: it picks the Steam platform and keeps the start panel, which the
    /// tests leave through skipBtn.
    /// </summary>
    const string Steam = "{\"platform\":\"Steam\",\"isSkipStartPanel\":false}";

    // Start → story → Escape opens the phone → its rank button opens the ranking.
    static string OpenRanking(GameRun run)
    {
        // Returns the ranking panel's dump; the waits give each panel time to open.
        return run.Do("wait 2", "click enterBtn", "wait 7.5", "key Escape", "wait 1", "click mainContent/rankBtn", "wait 1", "show");
    }

    [Fact]
    public void AccountSignInTokenAuthorizesServerCalls()
    {
        using var run = new GameRun();
        string output = OpenRanking(run);
        // A good sign-in logs the token, the ticket call returns 10 tickets, and no call is
        // refused with 401.
        Assert.Contains("WebRequest Ret: Get AuthToken", output);
        Assert.Contains("WebRequest Ret:{\"code\":0,\"data\":{\"tickets\":10}}", output);
        Assert.DoesNotContain("responseCode:401", output);
    }

    [Fact]
    public void WrongPasswordIsRefusedAndGameStillStarts()
    {
        using var run = new GameRun(configJson: "{\"StrPassWord\":\"wrong\"}");
        string output = OpenRanking(run);
        // A wrong password gets 401 and no token, yet the game window and the ranking panel still
        // open, with no vote values in them.
        Assert.Contains("responseCode:401", output);
        Assert.DoesNotContain("Get AuthToken", output);
        Assert.Contains("GameWin(Clone)", output);
        Assert.Contains("RankPanel(Clone)", output);
        Assert.DoesNotContain("popValue \"120\"", output);
    }

    [Fact]
    public void RankingShowsTopFourByVotesAndOpensCharacter()
    {
        using var run = new GameRun();
        string output = OpenRanking(run);
        // The votes must appear in order, 120, 95, 62 and 60 for NO.1 to NO.4, matched in sequence
        // across the dump.
        Assert.Matches("rankText \"NO.1\"\\s+popValue \"120\"[\\s\\S]*NO.2\"\\s+popValue \"95\"[\\s\\S]*NO.3\"\\s+popValue \"62\"[\\s\\S]*NO.4\"\\s+popValue \"60\"", output);
        // The coin count shows the 10 tickets from the server.
        Assert.Contains("achievementCoinCount \"10\"", output);
        // Opening the first entry shows its character panel with the same rank and votes.
        output = run.Do("click top/1/btn", "wait 1", "show");
        Assert.Matches("CharacterDescPanel\\(Clone\\)[\\s\\S]*popularityRank \"1\"\\s+popularityValue \"120\"", output);
    }

    [Fact]
    public void GiftVoteSpendsTicketsAndRaisesPopularity()
    {
        using var run = new GameRun();
        OpenRanking(run);
        // Opens the fourth character, with 60 votes, and picks a gift.
        run.Do("click top/4/btn", "wait 1", "click GiftItem(Clone)");
        // The count starts at 1, so nine presses make 10, all the tickets held.
        for (int i = 0; i < 9; i++)
        {
            run.Do("click giftNumAdd");
        }
        string output = run.Do("click giveBtn", "wait 1", "show");
        // 60 + 10 = 70 passes 62, so this character moves up to NO.3, the former NO.3 drops to
        // NO.4 and the tickets fall to 0.
        Assert.Matches("NO.3\"\\s+popValue \"70\"[\\s\\S]*NO.4\"\\s+popValue \"62\"\\s+achievementCoinCount \"0\"", output);
        output = run.Do("click top/3/btn", "wait 1", "show");
        // The panel shows rank 3, 70 votes, level 1 and the player's own 10.
        Assert.Matches("popularityRank \"3\"\\s+popularityValue \"70\"\\s+levelText \"\\(Lv.1\\)\"\\s+myPopularityValue \"10\"", output);
        // Lv.1 unlocks the second picture and shows it; its button switches back to it.
        dynamic pictures = run.Type("UnityEngine.EngineHost").GetMethod("FindPath").Invoke(null, new object[] { "pictureContainer" });
        // dynamic resolves transform.localPosition.x at runtime; -150 is where the second picture
        // shows.
        Assert.Equal(-150f, (float)pictures.transform.localPosition.x);
        // The third button shows the locked message, and the first then moves the container to
        // -50.
        Assert.Contains("uiText \"Not unlocked yet\"", run.Do("click switchBtnContainer/2", "click switchBtnContainer/0", "wait 1.5", "show"));
        Assert.Equal(-50f, (float)pictures.transform.localPosition.x);
        run.Do("click switchBtnContainer/1", "wait 1.5");
        // The second button brings back -150, so the first picture sits at -50 and the second at
        // -150.
        Assert.Equal(-150f, (float)pictures.transform.localPosition.x);
    }

    [Fact]
    public void GiftAboveTicketsCannotBeGiven()
    {
        using var run = new GameRun();
        OpenRanking(run);
        run.Do("click top/1/btn", "wait 1", "click GiftItem(Clone)");
        // Ten presses make 11, one more than the 10 tickets.
        for (int i = 0; i < 10; i++)
        {
            run.Do("click giftNumAdd");
        }
        string output = run.Do("click giveBtn", "wait 1", "show");
        Assert.Contains("giftNumText \"11\"", output);
        // No request with a ticket field is sent, the character panel stays open and the coin
        // count is unchanged.
        Assert.DoesNotContain("\"ticket\":", output);
        Assert.Contains("CharacterDescPanel(Clone)", output);
        Assert.Contains("achievementCoinCount \"10\"", output);
    }

    [Fact]
    public void SteamStartUnpaidIsRefusedAndSaveGoesThroughCloud()
    {
        string save;
        using (var run = new GameRun(configJson: Steam))
        {
            // Keeps the folder path so it can still be read after this run is disposed.
            save = run.SaveDir;
            string output = run.Do("wait 2", "click skipBtn", "wait 1", "click enterBtn", "wait 1", "show", "quit");
            Assert.Contains("WebRequest Ret: Get AuthToken", output);
            // Without a subscription the game says it is not owned and stays on the start add
            // panel, never reaching login.
            Assert.Contains("uiText \"You do not own this game\"", output);
            Assert.Contains("StartAddPanel(Clone)", output);
            Assert.DoesNotContain("LoginPanel(Clone)", output);
        }
        // After the run closes, the cloud copy holds the flag that was written during the run.
        Assert.Contains("ShowStartPanelJumpBtn", File.ReadAllText(save + "/steam_remote/SaveFile.es3"));
        // With the local save deleted, any copy the next run finds can come only from the cloud
        // file.
        File.Delete(save + "/SaveFile.es3");
        using (var run = new GameRun(save, Steam))
        {
            // At start the local save is back and holds the flag again.
            Assert.Contains("ShowStartPanelJumpBtn", File.ReadAllText(save + "/SaveFile.es3"));
        }
    }

    [Fact]
    public void SteamStartKeepsTheLocalSaveWhenTheCloudReadFails()
    {
        string save = Directory.CreateTempSubdirectory("game-save").FullName;
        Directory.CreateDirectory(save + "/steam_remote");
        // The cloud and local saves hold different clip ids, so reading the file later shows which
        // one was kept.
        File.WriteAllText(save + "/steam_remote/SaveFile.es3", "{\"MovieClipID\":100101}");
        File.WriteAllText(save + "/SaveFile.es3", "{\"MovieClipID\":100201}");
        // Another process holding the cloud file makes Steam's read fail.
        using (File.Open(save + "/steam_remote/SaveFile.es3", FileMode.Open, FileAccess.Read, FileShare.None))
        using (var run = new GameRun(save, Steam))
        {
            run.Do("wait 2");
            // The local clip 100201 must still be there because the cloud read failed.
            Assert.Contains("\"MovieClipID\":100201", File.ReadAllText(save + "/SaveFile.es3"));
        }
    }

    [Fact]
    public void SteamClearDataDeletesEveryCloudFile()
    {
        string save = Directory.CreateTempSubdirectory("game-save").FullName;
        Directory.CreateDirectory(save + "/steam_remote");
        foreach (string name in new[] { "SaveFile.es3", "a.dat", "b.dat" })
        {
            File.WriteAllText(save + "/steam_remote/" + name, "{}");
        }
        // beforeStart sets StandInSubscribed on SteamApps to true before the game starts; in that
        // state the route below reaches clearDataBtn.
        using var run = new GameRun(save, Steam, r => r.Type("Steamworks.SteamApps").GetField("StandInSubscribed").SetValue(null, true));
        run.Do("wait 2", "click skipBtn", "wait 1", "click enterBtn", "wait 1", "click clearDataBtn");
        // Every file under the save folder, including the extra .dat files in steam_remote, must
        // be gone.
        Assert.Empty(Directory.GetFiles(save, "*", SearchOption.AllDirectories));
    }

    [Fact]
    public void SteamPaidEntersMainMenuInTheLanguageOfTheCountry()
    {
        // Saves the culture so finally can restore it; CurrentCulture belongs to the test thread,
        // and leaving it changed would affect later tests run on that thread.
        var culture = CultureInfo.CurrentCulture;
        // The Japanese culture decides the start text asserted below.
        CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
        try
        {
            using var run = new GameRun(configJson: Steam, beforeStart: r => r.Type("Steamworks.SteamApps").GetField("StandInSubscribed").SetValue(null, true));
            string output = run.Do("wait 2", "click skipBtn", "wait 1", "click enterBtn", "wait 1", "show");
            Assert.Contains("LoginPanel(Clone)", output);
            // No uiText means no ownership message came up.
            Assert.DoesNotContain("uiText", output);
            Assert.Contains("startTxt \"はじめから\"", output);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void SteamStartRestoresCloudSaveAndSyncsAchievements()
    {
        string save = Directory.CreateTempSubdirectory("game-save").FullName;
        Directory.CreateDirectory(save + "/steam_remote");
        File.WriteAllText(save + "/steam_remote/SaveFile.es3", "{\"UnlockAchievementList\":[5]}");
        using var run = new GameRun(save, Steam);
        run.Do("wait 2");
        // The second element receives GetAchievement's out value, because Invoke writes out
        // arguments back into args.
        var args = new object[] { "Tex_Achievement_05", false };
        // The name Tex_Achievement_05 pairs with id 5 in the cloud save.
        run.Type("Steamworks.SteamUserStats").GetMethod("GetAchievement").Invoke(null, args);
        Assert.True((bool)args[1]);
    }
}
