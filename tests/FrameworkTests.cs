/*
 * Exercises the game's frameworks on fresh GameRuns, each after one second of game time. The tests
 * cover UI forms opened and closed through UIManager, the message center, managers outliving
 * another's destruction, scene registration by GeneralInit, pool ids after a clear, a pop-up
 * without its hold bar, and language switching. A run's types live in its own load context, so
 * these tests reach them by reflection or dynamic. Only the message test calls MessageCenter
 * directly, without a GameRun.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class FrameworkTests
{
    /// <summary>
    /// Calls UIManager.Instance by method name, because its type belongs to the run's own load
    /// context.
    /// </summary>
    sealed class Forms
    {
        readonly object manager;
        public Forms(GameRun run) => manager = run.Static("SUIFW.UIManager", "Instance");
        /// <summary>
        /// The extra arguments reach ShowUIForms as one array in its second parameter.
        /// </summary>
        public void Show(string name, params object[] args) => manager.GetType().GetMethod("ShowUIForms").Invoke(manager, new object[] { name, args });
        public void Close(string name) => manager.GetType().GetMethod("CloseOrReturnUIForms").Invoke(manager, new object[] { name });
        public bool Shown(string name)
        {
            object form = manager.GetType().GetMethod("GetUIForms").Invoke(manager, new object[] { name });
            // A form that was never loaded comes back null and counts as not shown.
            return form != null && (bool)form.GetType().GetField("isShow").GetValue(form);
        }
    }

    [Fact]
    public void FirstScreensLoadByNameAndFirstPanelReplacesTheShownOne()
    {
        using var run = new GameRun();
        run.Do("wait 1");
        var forms = new Forms(run);
        Assert.True(forms.Shown("LoginPanel"));
        // Pop-up and loading forms are expected to show on top of the login screen without hiding
        // it.
        forms.Show("PopUpPanel", "?", null, null);
        forms.Show("LoadingPanel", false);
        Assert.True(forms.Shown("PopUpPanel") && forms.Shown("LoadingPanel"));
        foreach (string name in new[] { "SettingPanel", "StartAddPanel", "StartPanel" })
        {
            forms.Show(name);
            Assert.True(forms.Shown(name), name);
        }
        // After the three shows, StartPanel has hidden both the login screen and StartAddPanel.
        Assert.False(forms.Shown("LoginPanel"));
        Assert.False(forms.Shown("StartAddPanel"));
        // An unknown name shows nothing and leaves StartPanel shown.
        forms.Show("NoSuchPanel");
        Assert.False(forms.Shown("NoSuchPanel"));
        Assert.True(forms.Shown("StartPanel"));
    }

    [Fact]
    public void ClosingAReverseChangeFormReturnsTheFormsItHid()
    {
        using var run = new GameRun();
        run.Do("wait 1");
        var forms = new Forms(run);
        forms.Show("FootballGamePanel");
        Assert.False(forms.Shown("LoginPanel"));
        // Closing restores the login screen that the form hid; a second close of the already
        // closed form must leave the login screen shown.
        forms.Close("FootballGamePanel");
        Assert.True(forms.Shown("LoginPanel"));
        Assert.False(forms.Shown("FootballGamePanel"));
        forms.Close("FootballGamePanel");
        Assert.True(forms.Shown("LoginPanel"));
    }

    [Fact]
    public void AHandlerMayChangeListenersWhileItsMessageIsSent()
    {
        var calls = new List<string>();
        MessageCenter.DelMessageDelivery second = kv => calls.Add("second");
        MessageCenter.DelMessageDelivery first = null;
        // During message 1 this handler removes itself and adds second. The expected calls show
        // that second does not run in that same send, and that it runs alone for message 2.
        first = kv =>
        {
            calls.Add("first " + kv[0]);
            MessageCenter.RemoveMsgListener("FrameworkTest", first);
            MessageCenter.AddMsgListener("FrameworkTest", second);
        };
        MessageCenter.AddMsgListener("FrameworkTest", first);
        MessageCenter.SendMessage("FrameworkTest", 1);
        MessageCenter.SendMessage("FrameworkTest", 2);
        Assert.Equal(new[] { "first 1", "second" }, calls);
    }

    [Fact]
    public void DestroyingOneManagerKeepsTheOtherManagersListening()
    {
        using var run = new GameRun();
        run.Do("wait 1");
        dynamic global = run.Static("GlobalManager", "Instance");
        // The task manager's GameObject is destroyed. After a short wait, PauseGame with true must
        // still reach miniGameManager.
        run.Type("UnityEngine.Object").GetMethod("Destroy").Invoke(null, new object[] { global.TaskManager.gameObject });
        run.Do("wait 0.1");
        run.Type("MessageCenter").GetMethod("SendMessage").Invoke(null, new object[] { "PauseGame", new object[] { true } });
        Assert.True((bool)global.miniGameManager.isPauseGameGlobal);
    }

    [Fact]
    public void ASceneWithGeneralInitAnnouncesItselfOnceManagersStarted()
    {
        using var run = new GameRun();
        run.Do("wait 1");
        dynamic scene = Activator.CreateInstance(run.Type("UnityEngine.GameObject"), "Scene");
        // The object is inactive while GeneralInit is added, so sceneEnum can be set before
        // SetActive(true) enables the component.
        scene.SetActive(false);
        dynamic init = scene.AddComponent(run.Type("GeneralInit"));
        init.sceneEnum = (dynamic)Enum.Parse(run.Type("SceneEnum"), "Game");
        scene.SetActive(true);
        run.Do("wait 0.1");
        Assert.Equal("Game", ((dynamic)run.Static("GlobalManager", "Instance")).sceneEnum.ToString());
    }

    [Fact]
    public void ClearedPoolForgetsTheIdsItIssued()
    {
        using var run = new GameRun();
        run.Do("wait 1");
        dynamic pool = ((dynamic)run.Static("GlobalManager", "Instance")).poolManager;
        dynamic data = Activator.CreateInstance(run.Type("CommonPoolData"));
        data.name = "Item";
        data.prefab = "Prefab/Item";
        // After Clear and a short wait, the issued id resolves to null. Adding that stale id to
        // the death pool must not throw, or the test fails.
        uint id = pool.CreateGameObject(data);
        pool.Clear();
        run.Do("wait 0.1");
        Assert.Null((object)pool.GetInstanceByID(id));
        pool.AddDeathPool(id);
    }

    [Fact]
    public void PopUpWithoutTheOptionalHoldBarStillShows()
    {
        using var run = new GameRun();
        run.Do("wait 1");
        var forms = new Forms(run);
        // The pop-up is shown and closed once so that GetUIForms returns the loaded form. Its
        // private holdProgressBar is then nulled, and the pop-up is shown again with a fifth
        // argument, true.
        forms.Show("PopUpPanel", "?", null, null);
        forms.Close("PopUpPanel");
        object panel = run.Type("SUIFW.UIManager").GetMethod("GetUIForms").Invoke(run.Static("SUIFW.UIManager", "Instance"), new object[] { "PopUpPanel" });
        panel.GetType().GetField("holdProgressBar", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(panel, null);
        forms.Show("PopUpPanel", "Sure?", null, null, true);
        Assert.True(forms.Shown("PopUpPanel"));
    }

    [Fact]
    public void WordsFollowTheChosenLanguage()
    {
        using var run = new GameRun();
        run.Do("wait 1");
        var localization = run.Type("LocalizationMgr");
        // Word 15049 is fetched before and after ChangeLanguage(1) on the manager instance; the
        // text must differ, and the static curLanguage must become 1.
        string Word() => (string)localization.GetMethod("GetWordByDirect").Invoke(null, new object[] { 15049 });
        string english = Word();
        object mgr = run.Static("LocalizationMgr", "Instance");
        localization.GetMethod("ChangeLanguage").Invoke(mgr, new object[] { 1 });
        Assert.NotEqual(english, Word());
        Assert.Equal(1, (int)run.Static("LocalizationMgr", "curLanguage"));
    }
}
