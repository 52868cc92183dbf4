/// <summary>
/// A row object that CsvBaseLoader fills one cell at a time.
/// </summary>
public interface IModel
{
    void SetValueForKey(string key, object val);
}
