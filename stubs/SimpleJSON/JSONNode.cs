// Stand-in for SimpleJSON's JSON, JSONNode and JSONArray (a JSON tree), handing the work to Newtonsoft's JToken.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            return JSONNode.Wrap(JToken.Parse(text));
        }
    }

    public class JSONNode
    {
        protected readonly JToken token;

        protected JSONNode(JToken token)
        {
            this.token = token;
        }

        internal static JSONNode Wrap(JToken t)
        {
            // JSON null and missing keys give C# null here, where SimpleJSON hands back a JSONNull
            // or JSONLazyCreator node that compares equal to null; here == is plain reference
            // equality.
            if (t == null || t.Type == JTokenType.Null)
            {
                return null;
            }
            return t is JArray ? new JSONArray(t) : new JSONNode(t);
        }

        public JSONNode this[string key]
        {
            get { return Wrap((token as JObject)?[key]); }
        }

        public JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        public override string ToString()
        {
            return token.ToString(Newtonsoft.Json.Formatting.None);
        }

        public static implicit operator string(JSONNode n)
        {
            return n == null ? null : n.token is JValue v ? System.Convert.ToString(v.Value, CultureInfo.InvariantCulture) : n.ToString();
        }

        public static implicit operator int(JSONNode n)
        {
            double d;
            return double.TryParse(n, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
        }

        public static bool operator ==(JSONNode a, object b)
        {
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !ReferenceEquals(a, b);
        }
    }

    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        internal JSONArray(JToken token) : base(token)
        {
        }

        public IEnumerator<JSONNode> GetEnumerator()
        {
            foreach (var t in token)
            {
                yield return Wrap(t);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
