/*
 * Logs a client in over HTTP and then sends authorized JSON requests to a game server. In Steam
 * mode Init registers Steamworks callbacks and asks for a web API ticket; OnGameGetTicket
 * hex-encodes the ticket and posts it to the auth endpoint. In the other mode Init posts the user
 * name and password to the login endpoint, then posts the token it gets back to the auth endpoint.
 * Both paths end in _callBackAuth, which stores the token that SendServerMsg later puts in the
 * Authorization header. Requests are coroutines started only through the caller-supplied CoAction;
 * if CoAction is null, nothing is sent.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using Steamworks;
using BestHTTP.JSON.LitJson;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using SimpleJSON;
using BestHTTP;
using UnityEngine.Events;
using OpenNGS.Platform;

public class MilaTorSteam {
    /// <summary>
    /// Holds the hex Steam ticket or the login token, whichever is posted to the auth endpoint.
    /// </summary>
    private string token_ticket = "";
    private string token_identity = "";
    /// <summary>
    /// The auth path is appended to the auth host and the login path to the login host.
    /// </summary>
    const string api_auth_path = "/api/login";
    const string api_login_path = "/api/auth/login";

    /// <summary>
    /// Empty until an auth response arrives; every ServerRequest sends it as the Authorization
    /// header.
    /// </summary>
    private string m_strAuthToken = "";
    private string m_strIPAuth = "";
    private string m_strIPLogin = "";
    private string m_strUserName = "";
    private string m_strPassWord = "";
    private string m_strMilatorToken = "";

    protected Callback<GetTicketForWebApiResponse_t> m_GameGetTicket;
    protected Callback<GetAuthSessionTicketResponse_t> m_GameGetSessionTicket;

    private HAuthTicket m_AuthTicket;

    public UnityAction<IEnumerator> CoAction;
    public UnityAction<int, string> MsgRepAction;

    /// <summary>
    /// Fixed at construction; it picks the login path Init takes.
    /// </summary>
    bool m_bSteamTicket;
    public MilaTorSteam(bool bSteam)
    {
        m_bSteamTicket = bSteam;
    }

    /// <summary>
    /// Call before Init, which sends these credentials straight away in the non-Steam mode.
    /// </summary>
    public void SetUserAndPw(string strUserName, string strPassWord) {
        m_strUserName = strUserName;
        this.m_strPassWord = strPassWord;
    }

    public void Init(string strIPLogin, string strIPAuth, string strAppID, UnityAction<IEnumerator> _coAction, UnityAction<int, string> _msgRepAction)
    {
        m_strIPLogin = strIPLogin;
        m_strIPAuth = strIPAuth;
        CoAction = _coAction;
        MsgRepAction = _msgRepAction;

        // Callbacks are registered before the ticket is requested, so the response reaches
        // OnGameGetTicket.
        if (m_bSteamTicket)
        {
            Callback<GetTicketForWebApiResponse_t>.DispatchDelegate _OnGameGetTicket = new Callback<GetTicketForWebApiResponse_t>.DispatchDelegate(OnGameGetTicket);
            this.m_GameGetTicket = Callback<GetTicketForWebApiResponse_t>.Create(_OnGameGetTicket);

            Callback<GetAuthSessionTicketResponse_t>.DispatchDelegate _OnGameGetSessionTicket = new Callback<GetAuthSessionTicketResponse_t>.DispatchDelegate(OnGameGetSessionTicket);
            this.m_GameGetSessionTicket = Callback<GetAuthSessionTicketResponse_t>.Create(_OnGameGetSessionTicket);

            // The SteamID string is the identity the ticket is bound to and is posted again beside
            // it.
            token_identity = SteamUser.GetSteamID().ToString();
            m_AuthTicket = SteamUser.GetAuthTicketForWebApi(token_identity);
            uint pcubMsgSize = 0;
            SteamNetworking.IsP2PPacketAvailable(out pcubMsgSize, 0);
        }
        else
        {
            // The default and MilaTor platforms both log in with credentials; Epic starts nothing
            // here.
            switch (GlobalConfig.Instance.platform)
            {
                default:
                case Platform.MilaTor:
                _onMilaTorLogin(strAppID, this.m_strUserName, this.m_strPassWord);
                break;
                case Platform.Epic:
                break;
            }
        }
    }

    /// <summary>
    /// Posts channel 2 with verification 1; data is the serialized form of a JsonData with no
    /// fields.
    /// </summary>
    void _OnEpicLoginSuccess()
    {
        JsonData JsonUser = new JsonData();
        JsonData JsonData = new JsonData();
        
        // data holds a JSON string, not a nested object, so the receiver must parse it a second
        // time.
        JsonUser["data"] = JsonData.ToJson();
        JsonUser["channel"] = 2;
        JsonUser["verification"] = 1;
        string PostData = JsonUser.ToJson();

        string StrUri = m_strIPAuth + api_auth_path;
        PlatformLoginRet ret = new PlatformLoginRet();
        CoAction?.Invoke(WebPost(StrUri, PostData, ret, _callBackAuth));
    }

    /// <summary>
    /// The response's data field becomes the token that _callBackAuthMilator hands to the second
    /// step.
    /// </summary>
    void _onMilaTorLogin(string strAppid, string username, string passwd) {
        string strUri = m_strIPLogin + api_login_path;
        PlatformLoginRet ret = new PlatformLoginRet();
        JsonData client = new JsonData();
        client["appId"] = strAppid;
        client["username"] = username;
        client["password"] = passwd;
        string strPostData = client.ToJson();
        CoAction?.Invoke(WebPost(strUri, strPostData, ret, _callBackAuthMilator));
    }

    /// <summary>
    /// WebPost runs this even after a failed request, so the second step then posts whatever Token
    /// the fresh result object held.
    /// </summary>
    void _callBackAuthMilator(PlatformLoginRet _ret) {
        m_strMilatorToken = _ret.Token;
        _onMilaTorTicket();
    }

    #region onticket
    private void OnGameGetSessionTicket(GetAuthSessionTicketResponse_t pCallback)
    {
    }
    //Milator SDK获取node ticket
    void _onMilaTorTicket() {
        token_ticket = m_strMilatorToken;
        // Built by hand with channel 0 and verification 0; the token is inserted as it is.
        string PostData = "{\"channel\":0,\"verification\":0,\"data\":\"" + token_ticket + "\"}";
        string StrUri = m_strIPAuth + api_auth_path;
        PlatformLoginRet ret = new PlatformLoginRet();
        CoAction?.Invoke(WebPost(StrUri, PostData, ret, _callBackAuth));
    }


    private void OnGameGetTicket(GetTicketForWebApiResponse_t pCallback)
    {
        // On any other result nothing is posted and the auth token stays empty.
        if (pCallback.m_eResult == EResult.k_EResultOK)
        {
            StringBuilder strBuilder = new StringBuilder();
            // Each byte becomes two lowercase hex digits, so bytes 0x0A and 0xFF give "0aff".
            foreach (var item in pCallback.m_rgubTicket)
            {
                strBuilder.AppendFormat("{0:x2}", item);
            }
            this.token_ticket = strBuilder.ToString();

            string StrUri = m_strIPAuth + api_auth_path;
            PlatformLoginRet ret = new PlatformLoginRet();
            string PostData = "";

            JsonData JsonUser = new JsonData();
            JsonData JsonData = new JsonData();
            JsonData["Ticket"] = token_ticket;
            JsonData["Identity"] = token_identity;

            // Like the other auth posts, Ticket and Identity go in as a JSON string inside data,
            // with channel 1 and verification 1.
            JsonUser["data"] = JsonData.ToJson();
            JsonUser["channel"] = 1;
            JsonUser["verification"] = 1;
            PostData = JsonUser.ToJson();

            CoAction?.Invoke(WebPost(StrUri, PostData, ret, _callBackAuth));
        }
        Debug.Log("Steam Overlay has been closed");
    }

    #endregion
    #region methods

    /// <summary>
    /// The URI is the auth host plus strApi. A given _act replaces the default handler, which
    /// passes the id and raw body to MsgRepAction.
    /// </summary>
    public void SendServerMsg(int nMsgID, HTTPMethods _method, string data, string strApi, UnityAction<GameServerRet> _act = null )
    {
        string StrUri = m_strIPAuth + strApi;
        GameServerRet recvRet = new GameServerRet();
        recvRet.HttpMethod = _method;
        recvRet.MethodNameId = nMsgID;
        if (_act != null)
        {
            CoAction?.Invoke(this.ServerRequest(StrUri, data, recvRet, _act));
        }
        else
        { 
        CoAction?.Invoke(this.ServerRequest(StrUri, data, recvRet, _callBackGameServer));
        }
    }
    #endregion

    #region methodreq
    IEnumerator ServerRequest(string uri, string data, GameServerRet ret, UnityAction<GameServerRet> callback)
    {
        UnityWebRequest webRequest = null;
        // Only Get and Post build a request.
        if (ret.HttpMethod == HTTPMethods.Get)
        {
            webRequest = new UnityWebRequest(uri, "GET");
        }
        else if (ret.HttpMethod == HTTPMethods.Post)
        {
            webRequest = new UnityWebRequest(uri, "POST");
        }

        // Null or empty data sends no body.
        if (!string.IsNullOrEmpty(data))
        {
            byte[] jsonToSend = System.Text.Encoding.UTF8.GetBytes(data);
            webRequest.uploadHandler = new UploadHandlerRaw(jsonToSend);
        }

        webRequest.SetRequestHeader("Content-Type", "application/json");
        webRequest.SetRequestHeader("Authorization", m_strAuthToken);
        webRequest.downloadHandler = new DownloadHandlerBuffer();
        yield return webRequest.SendWebRequest();

        Debug.Log("[WebRequest]responseCode:" + webRequest.responseCode);
        // On a connection or protocol error RetMsg gets the error text and the callback does not
        // run.
        if (webRequest.result == UnityWebRequest.Result.ConnectionError || webRequest.result == UnityWebRequest.Result.ProtocolError)
        {
            Debug.Log(webRequest.error);
            ret.RetMsg= webRequest.error;
             Debug.LogErrorFormat("Receive MethodNameId [{0}] retMsg:[{1}] ",  ret.MethodNameId, ret.RetMsg);
        }
        else
        {
            string text = webRequest.downloadHandler.text;
            Debug.Log("WebRequest Ret:" + text);
            ret.ServerResult = text;
                JSONNode temp = JSON.Parse(text);
            ResultCode codeRes;  

    
            // The body must be JSON whose "code" parses as a ResultCode name or number; the
            // callback runs only for Success, and other codes are just logged.
            if (Enum.TryParse<ResultCode>(temp["code"], out codeRes) )
                {
                   if( codeRes==ResultCode.Success)
                {
                    callback?.Invoke(ret);
                }
                else{
                    Debug.LogErrorFormat(string.Format("Get method[{0}] retcode [{1}]",ret.MethodNameId,temp["code"]));
                }
            } else
            {
                Debug.Log(string.Format("转换失败，输入的字符串与枚举值不匹配。[{0}]",temp["code"]));
            }
            
        }
        // Disposed by hand because this request is not wrapped in a using block.
        webRequest.Dispose();
    }

    /// <summary>
    /// Always a POST with a JSON body and no Authorization header; the token is read from a flat
    /// JSON object's "data" string.
    /// </summary>
    IEnumerator WebPost(string uri, string data, PlatformLoginRet ret, UnityAction<PlatformLoginRet> callback)
    {
        using (UnityWebRequest webRequest = new UnityWebRequest(uri, "POST"))
        {
            byte[] jsonToSend = System.Text.Encoding.UTF8.GetBytes(data);
            webRequest.uploadHandler = new UploadHandlerRaw(jsonToSend);
            webRequest.SetRequestHeader("Content-Type", "application/json");
            webRequest.downloadHandler = new DownloadHandlerBuffer();
            yield return webRequest.SendWebRequest();

            Debug.Log("[WebRequest]responseCode:" + webRequest.responseCode);
            if (webRequest.result == UnityWebRequest.Result.ConnectionError || webRequest.result == UnityWebRequest.Result.ProtocolError)
            {
                Debug.Log(webRequest.error);
            }
            else
            {
                Dictionary<string, string> texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(webRequest.downloadHandler.text);
                if (texts.TryGetValue("data", out string value))
                {
                    ret.Token = value;
                    Debug.Log("WebRequest Ret: Get AuthToken");
                }
            }

            // Runs on success and failure alike; after a failure ret.Token is unchanged.
            callback?.Invoke(ret);
        }
    }

    /// <summary>
    /// Overwrites the stored token even when the login step failed.
    /// </summary>
    private void _callBackAuth(PlatformLoginRet _ret)
    {
        m_strAuthToken = _ret.Token;
    }

    private void _callBackGameServer(GameServerRet _ret)
    {
        MsgRepAction?.Invoke(_ret.MethodNameId, _ret.ServerResult);
    }

    #endregion

    /// <summary>
    /// Cancels the ticket if one is held and unregisters both callbacks; the null checks cover the
    /// non-Steam mode, where they were never created.
    /// </summary>
    public void Destroy()
    {
        if (m_AuthTicket != HAuthTicket.Invalid)
        {
            SteamUser.CancelAuthTicket(m_AuthTicket);
        }
        m_GameGetTicket?.Unregister();
        m_GameGetSessionTicket?.Unregister();
    }
    /// <summary>
    /// Returns an empty string until authentication has completed.
    /// </summary>
    public string GetToken()
    {
        return m_strAuthToken;
    }
}
