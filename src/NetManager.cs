using SimpleJSON;
using UnityEngine;

/// <summary>
/// Parses the game server's replies and hands them to NetCenter under their message id.
/// </summary>
public class NetManager : ManagerBase
{
    public void Init()
    {
        Debug.Log("NetManager Init");
    }

    public void ResponseMsg(int nMsgNameID, string strRes)
    {
        NetCenter.DispatchHttpResponse(nMsgNameID, JSON.Parse(strRes));
    }
}
