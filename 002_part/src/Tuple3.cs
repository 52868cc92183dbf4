/// <summary>
/// The game's triple (not System.Tuple): First, Second and Third. (File named Tuple3 because
/// Tuple.cs holds the pair.)
/// </summary>
public class Tuple<T1, T2, T3>
{
    public Tuple(T1 first, T2 second, T3 third)
    {
        First = first;
        Second = second;
        Third = third;
    }

    public T1 First { get; set; }

    public T2 Second { get; set; }

    public T3 Third { get; set; }
}
