using BestHTTP;

/// <summary>
/// The game-server requests of the rank and gift screens, sent through GlobalManager; replies come
/// back through NetManager under the same message id.
/// </summary>
public class HTTPManager : ManagerBase
{
    public void SendGetRankListRequest()
    {
        GlobalManager.Instance.SendServerMsg(NetConst.GetRankList, HTTPMethods.Get, "", "/rank/list");
    }

    public void SendGetPlayerVoteCountRequest()
    {
        GlobalManager.Instance.SendServerMsg(NetConst.GetVoteCount, HTTPMethods.Get, "", "/gift/own/get");
    }

    public void SendGetContributionInformation(int actorId)
    {
        GlobalManager.Instance.SendServerMsg(NetConst.GetContributionInfo, HTTPMethods.Get, "", "/gift/record/get?actorId=" + actorId);
    }

    public void SendPostRankVoteRequest(int actorId, int giftId, int giftNum)
    {
        GlobalManager.Instance.SendServerMsg(NetConst.PostRankVote, HTTPMethods.Post,
            $"{{\"actorId\":{actorId},\"giftId\":{giftId},\"count\":{giftNum}}}", "/rank/vote");
    }
}
