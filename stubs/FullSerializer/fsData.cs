// Stand-in for FullSerializer: fsData (a parsed JSON value), fsJsonParser and fsJsonPrinter, over
// Newtonsoft.Json, written from the game's calls.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
    /// <summary>
    /// One JSON value: null, bool, number, string, list or dictionary.
    /// </summary>
    public class fsData
    {
        internal readonly JToken token;

        internal fsData(JToken token)
        {
            this.token = token ?? JValue.CreateNull();
        }

        public bool IsNull
        {
            get { return token.Type == JTokenType.Null || token.Type == JTokenType.Undefined; }
        }

        public bool AsBool
        {
            get { return (bool)token; }
        }

        public long AsInt64
        {
            get { return (long)token; }
        }

        public double AsDouble
        {
            get { return (double)token; }
        }

        public string AsString
        {
            get { return (string)token; }
        }

        /// <summary>
        /// The members of a JSON object, by key (throws for a value that is not an object).
        /// </summary>
        public Dictionary<string, fsData> AsDictionary
        {
            get
            {
                var dict = new Dictionary<string, fsData>();
                foreach (var property in ((JObject)token).Properties())
                {
                    dict[property.Name] = new fsData(property.Value);
                }
                return dict;
            }
        }

        /// <summary>
        /// The items of a JSON array (throws for a value that is not an array).
        /// </summary>
        public List<fsData> AsList
        {
            get
            {
                var list = new List<fsData>();
                foreach (var item in (JArray)token)
                {
                    list.Add(new fsData(item));
                }
                return list;
            }
        }

        /// <summary>
        /// The value as compact JSON text.
        /// </summary>
        public override string ToString()
        {
            return fsJsonPrinter.CompressedJson(this);
        }
    }

    public static class fsJsonParser
    {
        /// <summary>
        /// Parses JSON text; throws on malformed text. Strings that look like dates stay strings.
        /// </summary>
        public static fsData Parse(string input)
        {
            using (var reader = new JsonTextReader(new StringReader(input)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                return new fsData(JToken.ReadFrom(reader));
            }
        }
    }

    public static class fsJsonPrinter
    {
        /// <summary>
        /// The value as JSON text without white space.
        /// </summary>
        public static string CompressedJson(fsData data)
        {
            return data.token.ToString(Formatting.None);
        }
    }
}
