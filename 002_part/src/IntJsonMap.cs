using System.Collections.Generic;

/// <summary>
/// Server map whose JSON object keys are integers (currency id, article id, site sn, ...).
/// Reading a missing key gives the default value instead of throwing, as the callers expect
/// (MainTopView tests money[21] against null).
/// </summary>
public class IntJsonMap<T> : Dictionary<int, T>
{
    public IntJsonMap()
    {
    }

    public new T this[int key]
    {
        get
        {
            T value;
            return TryGetValue(key, out value) ? value : default(T);
        }
        set
        {
            base[key] = value;
        }
    }
}
