// Stand-in for the SimpleJSON-style reader the game keeps in namespace LitJson (JSON.Parse,
// JSONNode, JSONClass), over Newtonsoft.Json, written from the game's calls. A missing key or a
// value of the wrong kind reads as an empty node (Value "", AsInt 0), never as an exception.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public static class JSON
    {
        /// <summary>
        /// Parses JSON text into a node; throws on malformed text.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            using (var reader = new JsonTextReader(new StringReader(aJSON)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                return JSONNode.Wrap(JToken.ReadFrom(reader));
            }
        }
    }

    /// <summary>
    /// One JSON value, or an empty node for something that is not there.
    /// </summary>
    public class JSONNode
    {
        // Null for an empty node.
        internal readonly JToken token;

        internal JSONNode(JToken token)
        {
            this.token = token;
        }

        internal static JSONNode Wrap(JToken token)
        {
            return token is JObject ? new JSONClass((JObject)token) : new JSONNode(token);
        }

        /// <summary>
        /// The member of an object by key; an empty node when absent.
        /// </summary>
        public virtual JSONNode this[string aKey]
        {
            get
            {
                var obj = token as JObject;
                return Wrap(obj != null ? obj[aKey] : null);
            }
        }

        /// <summary>
        /// The text of a string, number or bool value; "" otherwise.
        /// </summary>
        public string Value
        {
            get
            {
                var value = token as JValue;
                if (value == null || value.Value == null)
                {
                    return "";
                }
                if (value.Type == JTokenType.Boolean)
                {
                    return (bool)value.Value ? "true" : "false";
                }
                return System.Convert.ToString(value.Value, CultureInfo.InvariantCulture);
            }
        }

        public int AsInt
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
        }

        public float AsFloat
        {
            get
            {
                float f;
                return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
            }
        }

        /// <summary>
        /// This node as an object, or null when it is not one.
        /// </summary>
        public JSONClass AsObject
        {
            get { return this as JSONClass; }
        }

        /// <summary>
        /// The items of an array or the member values of an object.
        /// </summary>
        public IEnumerable<JSONNode> Childs
        {
            get
            {
                var container = token as JContainer;
                if (container == null)
                {
                    yield break;
                }
                foreach (var child in container.Children())
                {
                    yield return Wrap(child is JProperty ? ((JProperty)child).Value : child);
                }
            }
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        /// <summary>
        /// The node as JSON text.
        /// </summary>
        public override string ToString()
        {
            return token == null ? "" : token.ToString(Formatting.None);
        }
    }

    /// <summary>
    /// A JSON object node.
    /// </summary>
    public class JSONClass : JSONNode
    {
        internal JSONClass(JObject obj) : base(obj)
        {
        }
    }
}
