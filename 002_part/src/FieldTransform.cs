/// <summary>
/// Turns packed text fields into values.
/// </summary>
public static class FieldTransform
{
    /// <summary>
    /// "a;b" with ';' gives ["a", "b"]; empty text gives an empty array.
    /// </summary>
    public static string[] StringArrayTransform(string value, char separator)
    {
        if (string.IsNullOrEmpty(value))
        {
            return new string[0];
        }
        return value.Split(separator);
    }
}
