/// <summary>
/// Message ids of the game-server calls: the id a request is sent with is the key its reply is
/// handed to subscribers under.
/// </summary>
public static class NetConst
{
    public const int GetRankList = 1;
    public const int PostRankVote = 2;
    public const int GetVoteCount = 3;
    public const int PostAddPlayerVote = 4;
    public const int GetContributionInfo = 5;
    public const int GetPlayerUnlockAchievement = 6;
    public const int GetActorProgress = 7;
    public const int GetChapterSettlement = 8;
}
