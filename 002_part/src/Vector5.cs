/// <summary>
/// A cell of the battle grid; key ("x_y") names the cell in the tile dictionaries.
/// </summary>
public class Vector5
{
    public int x { get; set; }
    public int y { get; set; }
    public int type { get; set; }

    public Vector5()
    {
    }

    public Vector5(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public string key
    {
        get { return x + "_" + y; }
    }

    public bool EqualWith(Vector5 other)
    {
        return other != null && other.x == x && other.y == y;
    }
}
