/// <summary>
/// One language the game offers: its code (the name of its text table) and display name; a row
/// of StreamingAssets/data/language.csv.
/// </summary>
public class Language : IModel
{
    public string language;
    public string name;

    public Language()
    {
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "language":
                language = val.ToString();
                break;
            case "name":
                name = val.ToString();
                break;
        }
    }
}
