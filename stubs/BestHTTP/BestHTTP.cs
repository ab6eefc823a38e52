// Stand-in for BestHTTP's HTTPMethods enum and its bundled LitJson JsonData (over the LitJson package).
namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Post,
    }
}

namespace BestHTTP.JSON.LitJson
{
    public class JsonData : global::LitJson.JsonData
    {
    }
}
