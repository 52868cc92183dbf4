// Stand-in for FullSerializer: fsSerializer and fsResult, turning objects into fsData and back,
// written for the game's own JSON class. Conventions: members are matched by exact name; public
// fields and properties with both a getter and a setter are used, get-only properties are not;
// unknown JSON keys are ignored; dictionaries (and classes deriving from them) are JSON objects,
// with keys converted to the key type (int keys from "1", ...); enums are written by name and read
// from a name or a number; an `object` member holds plain values, List<object> and
// Dictionary<string, object>; null stays null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
    /// <summary>
    /// The outcome of a (de)serialization: success, or the error that stopped it.
    /// </summary>
    public struct fsResult
    {
        /// <summary>
        /// Only an exception is held, so a result here is plain success or failure;
        /// FullSerializer's fsResult can also succeed while carrying warning messages.
        /// </summary>
        private readonly Exception _error;

        internal fsResult(Exception error)
        {
            _error = error;
        }

        public bool Succeeded
        {
            get { return _error == null; }
        }

        public bool Failed
        {
            get { return _error != null; }
        }

        /// <summary>
        /// The error of a failed result (null for a success).
        /// </summary>
        public Exception AsException
        {
            get { return _error; }
        }
    }

    public class fsSerializer
    {
        private static readonly Dictionary<Type, Dictionary<string, MemberInfo>> _members =
            new Dictionary<Type, Dictionary<string, MemberInfo>>();

        public fsResult TrySerialize(Type type, object instance, out fsData data)
        {
            try
            {
                // The type argument is never used: the runtime type of instance alone shapes the
                // output. No $type, $id or $ref entries are written, whereas FullSerializer adds
                // $type when the instance's type differs from the one given.
                data = new fsData(ToToken(instance));
                return new fsResult(null);
            }
            catch (Exception e)
            {
                data = null;
                return new fsResult(e);
            }
        }

        public fsResult TryDeserialize(fsData data, Type storageType, ref object result)
        {
            try
            {
                // result is always replaced with a newly built object, whereas FullSerializer
                // fills the instance already in result when its type fits.
                result = FromToken(data == null ? null : data.token, storageType);
                return new fsResult(null);
            }
            catch (Exception e)
            {
                return new fsResult(e);
            }
        }

        /// <summary>
        /// The (de)serialized members of a type by name; a member hides a base member of the same
        /// name.
        /// </summary>
        private static Dictionary<string, MemberInfo> Members(Type type)
        {
            lock (_members)
            {
                Dictionary<string, MemberInfo> members;
                if (_members.TryGetValue(type, out members))
                {
                    return members;
                }
                members = new Dictionary<string, MemberInfo>(StringComparer.Ordinal);
                // Only public members count and no attribute is read. FullSerializer instead skips
                // members marked fsIgnore or NonSerialized and also takes non-public ones marked
                // fsProperty or SerializeField.
                const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var field in t.GetFields(flags))
                    {
                        if (!members.ContainsKey(field.Name))
                        {
                            members[field.Name] = field;
                        }
                    }
                    foreach (var property in t.GetProperties(flags))
                    {
                        if (property.GetIndexParameters().Length == 0 && property.GetGetMethod() != null
                            && property.GetSetMethod(true) != null && !members.ContainsKey(property.Name))
                        {
                            members[property.Name] = property;
                        }
                    }
                }
                _members[type] = members;
                return members;
            }
        }

        private static Type GenericArgumentsOf(Type type, Type genericInterface, int index)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == genericInterface)
            {
                return type.GetGenericArguments()[index];
            }
            foreach (var i in type.GetInterfaces())
            {
                if (i.IsGenericType && i.GetGenericTypeDefinition() == genericInterface)
                {
                    return i.GetGenericArguments()[index];
                }
            }
            return null;
        }

        private static JToken ToToken(object value)
        {
            if (value == null)
            {
                return JValue.CreateNull();
            }
            var data = value as fsData;
            if (data != null)
            {
                return data.token;
            }
            Type type = value.GetType();
            if (type.IsEnum)
            {
                string name = value.ToString();
                bool undefined = char.IsDigit(name[0]) || name[0] == '-';
                return undefined ? new JValue(Convert.ToInt64(value, CultureInfo.InvariantCulture)) : new JValue(name);
            }
            if (value is string || type.IsPrimitive || value is decimal || value is DateTime)
            {
                return new JValue(value);
            }
            var dictionary = value as IDictionary;
            if (dictionary != null)
            {
                var obj = new JObject();
                foreach (DictionaryEntry entry in dictionary)
                {
                    obj[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = ToToken(entry.Value);
                }
                return obj;
            }
            var enumerable = value as IEnumerable;
            if (enumerable != null)
            {
                var array = new JArray();
                foreach (var item in enumerable)
                {
                    array.Add(ToToken(item));
                }
                return array;
            }
            var result = new JObject();
            foreach (var member in Members(type))
            {
                var field = member.Value as FieldInfo;
                object memberValue = field != null ? field.GetValue(value) : ((PropertyInfo)member.Value).GetValue(value, null);
                result[member.Key] = ToToken(memberValue);
            }
            return result;
        }

        /// <summary>
        /// A plain value for an `object` member: the JSON value, List&lt;object&gt; or
        /// Dictionary&lt;string, object&gt;.
        /// </summary>
        private static object Plain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var property in ((JObject)token).Properties())
                    {
                        dict[property.Name] = Plain(property.Value);
                    }
                    return dict;
                case JTokenType.Array:
                    var list = new List<object>();
                    foreach (var item in (JArray)token)
                    {
                        list.Add(Plain(item));
                    }
                    return list;
                default:
                    return ((JValue)token).Value;
            }
        }

        private static object FromString(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }
            if (type.IsEnum)
            {
                long number;
                return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)
                    ? Enum.ToObject(type, number)
                    : Enum.Parse(type, text);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static object FromToken(JToken token, Type type)
        {
            if (type == typeof(fsData))
            {
                return new fsData(token);
            }
            if (token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined)
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(object))
            {
                return Plain(token);
            }
            if (type == typeof(string))
            {
                return token.Type == JTokenType.String ? (string)token : token.ToString(Newtonsoft.Json.Formatting.None);
            }
            if (type.IsEnum || type.IsPrimitive || type == typeof(decimal) || type == typeof(DateTime))
            {
                object value = ((JValue)token).Value;
                if (value is string)
                {
                    return FromString((string)value, type);
                }
                if (type.IsEnum)
                {
                    return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
                }
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                var items = (JArray)token;
                Array array = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(FromToken(items[i], elementType), i);
                }
                return array;
            }
            Type keyType = GenericArgumentsOf(type, typeof(IDictionary<,>), 0);
            if (keyType != null)
            {
                Type valueType = GenericArgumentsOf(type, typeof(IDictionary<,>), 1);
                Type concrete = type.IsInterface ? typeof(Dictionary<,>).MakeGenericType(keyType, valueType) : type;
                var dictionary = (IDictionary)Activator.CreateInstance(concrete, true);
                foreach (var property in ((JObject)token).Properties())
                {
                    dictionary[FromString(property.Name, keyType)] = FromToken(property.Value, valueType);
                }
                return dictionary;
            }
            Type itemType = GenericArgumentsOf(type, typeof(IEnumerable<>), 0);
            if (itemType != null)
            {
                Type concrete = type.IsInterface ? typeof(List<>).MakeGenericType(itemType) : type;
                var list = (IList)Activator.CreateInstance(concrete, true);
                foreach (var item in (JArray)token)
                {
                    list.Add(FromToken(item, itemType));
                }
                return list;
            }
            object instance = Activator.CreateInstance(type, true);
            Dictionary<string, MemberInfo> members = Members(type);
            foreach (var property in ((JObject)token).Properties())
            {
                MemberInfo member;
                if (!members.TryGetValue(property.Name, out member))
                {
                    continue;
                }
                var field = member as FieldInfo;
                if (field != null)
                {
                    field.SetValue(instance, FromToken(property.Value, field.FieldType));
                }
                else
                {
                    var p = (PropertyInfo)member;
                    p.SetValue(instance, FromToken(property.Value, p.PropertyType), null);
                }
            }
            return instance;
        }
    }
}
