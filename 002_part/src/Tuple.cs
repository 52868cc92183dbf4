/// <summary>
/// The game's pair (not System.Tuple): First and Second, the second one optional.
/// </summary>
public class Tuple<T1, T2>
{
    public Tuple(T1 first, T2 second = default(T2))
    {
        First = first;
        Second = second;
    }

    public T1 First { get; set; }

    public T2 Second { get; set; }
}
