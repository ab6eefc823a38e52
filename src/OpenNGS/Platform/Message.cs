/*
 * Data carriers for platform SDK results. The base class holds a method ID, a return code and
 * message, a third-party code and message, extra JSON and the HTTP method. Subclasses add a raw
 * server result string, or a login token and its expiry. UnifiedRes wraps any payload with a
 * string code, and RankDto pairs an actor ID with a vote count. None of these types has logic:
 * each property only reads or writes its backing field.
 */
using BestHTTP;

namespace OpenNGS.Platform
{
    /// <summary>
    /// 平台基础返回类，这个类会在后端SDK实现层进行赋值，然后给前端SDK使用
    /// </summary>
    public class PlatformBaseRet
    {
        /// <summary>
        /// 方法名对应的ID, 用于区分不同的请求，比如登录装备还是支付的返回
        /// </summary>
        private int methodNameID;
        /// <summary>
        /// 具体plat_id_define定义，用于统一的请求2000是成功，其他的是失败
        /// </summary>
        private int retCode;
        /// <summary>
        /// 具体返回的信息，通过方法来解析
        /// </summary>
        private string retMsg;
        /// <summary>
        /// 第三方返回的值
        /// </summary>
        private int thirdCode;
        /// <summary>
        /// 第三方返回的值
        /// </summary>
        private string thirdMsg;
        /// <summary>
        /// 额外的json
        /// </summary>
        private string extraJson;

        /// <summary>
        /// A public field of BestHTTP's HTTPMethods type, with no wrapping property like the other
        /// members.
        /// </summary>
        public HTTPMethods HttpMethod;
        //成员
        public int MethodNameId
        {
            get
            {
                return methodNameID;
            }
            set
            {
                methodNameID = value;
            }
        }

        /// <summary>
        /// Stored without checks. Callers compare it with the success value themselves.
        /// </summary>
        public int RetCode
        {
            get
            {
                return retCode;
            }
            set
            {
                retCode = value;
            }
        }

        public string RetMsg
        {
            get
            {
                return retMsg;
            }
            set
            {
                retMsg = value;
            }
        }
        
        public int ThirdCode{
            get
            {
                return thirdCode;
            }
            set
            {
                thirdCode = value;
            }
        }
        
        public string ThirdMsg{
            get
            {
                return thirdMsg;
            }
            set
            {
                thirdMsg = value;
            }
        }

        /// <summary>
        /// Kept as a raw string. It is not parsed here.
        /// </summary>
        public string ExtraJson
        {
            get
            {
                return extraJson;
            }

            set
            {
                extraJson = value;
            }
        }

    }

    /// <summary>
    /// 和寻道服务器返回的数据
    /// </summary>
    public class GameServerRet : PlatformBaseRet
    {
        /// <summary>
        /// The server's reply, stored as a raw string.
        /// </summary>
        public string ServerResult;
    }

    /// <summary>
    /// 标识登录网络回调的类
    /// </summary>
    public class PlatformLoginRet : PlatformBaseRet
    {
        /// <summary>
        /// 登录返回的token
        /// </summary>
        private string token;
        /// <summary>
        /// token过期时间
        /// </summary>
        private long tokenExpire;
        public string Token
        {
            get
            {
                return token;
            }
            set
            {
                token = value;
            }
        }

        /// <summary>
        /// Stored as given. Nothing in this class checks whether the token has expired.
        /// </summary>
        public long TokenExpire
        {
            get
            {
                return tokenExpire;
            }
            set
            {
                tokenExpire = value;
            }
        }

    }

    /// <summary>
    /// 统一回包格式，便于解包
    /// </summary>
    public class UnifiedRes<T>
    {
        public T Data { get; set; }
        /// <summary>
        /// Code is a string here, unlike the integer RetCode of the platform results.
        /// </summary>
        public string Code { get; set; }
    }

    public class RankDto
    {
        public int ActorId { get; set; }
        public int Votes { get; set; }
    }

}
