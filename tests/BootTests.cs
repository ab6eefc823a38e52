using Xunit;

public class BootTests
{
    [Fact]
    public void ManagersStartAndConfigLoads()
    {
        using var run = new GameRun();
        string output = run.Do("wait 1");
        Assert.Contains("GameStart Finish Init Managers", output);
        var manager = run.Static("GlobalManager", "Instance");
        Assert.True((bool)manager.GetType().GetField("isInitFinish").GetValue(manager));
    }
}
