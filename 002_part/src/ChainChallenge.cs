/// <summary>
/// Chain challenge table row: a challenge of a difficulty model and its stages (chapter ids, in
/// order).
/// </summary>
public class ChainChallenge : IModel
{
    public int id { get; set; }
    public int model { get; set; }
    public string name { get; set; }
    public int[] chapterIds { get; set; }

    public ChainChallenge()
    {
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "id": id = (int)val; break;
            case "model": model = (int)val; break;
            case "name": name = val.ToString(); break;
            case "chapterIds": chapterIds = DataHelper.ToIntArray(val.ToString()); break;
        }
    }
}
