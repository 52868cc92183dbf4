using System;
using FullSerializer;

/// <summary>
/// The game's JSON codec over FullSerializer (public fields and properties by name); Parse gives a
/// LitJson node for the native SDK's answers.
/// </summary>
public static class JSON
{
    private static readonly fsSerializer _serializer = new fsSerializer();

    public static string Encode(object obj)
    {
        fsData data;
        fsResult result = _serializer.TrySerialize(obj == null ? typeof(object) : obj.GetType(), obj, out data);
        if (result.Failed)
        {
            throw result.AsException;
        }
        return fsJsonPrinter.CompressedJson(data);
    }

    /// <summary>
    /// Throws on malformed text or a value that does not fit T.
    /// </summary>
    public static T Decode<T>(string json)
    {
        return Decode<T>(fsJsonParser.Parse(json));
    }

    public static T Decode<T>(fsData data)
    {
        object obj = null;
        fsResult result = _serializer.TryDeserialize(data, typeof(T), ref obj);
        if (result.Failed)
        {
            throw result.AsException;
        }
        return (T)obj;
    }

    public static LitJson.JSONNode Parse(string json)
    {
        return LitJson.JSON.Parse(json);
    }
}
