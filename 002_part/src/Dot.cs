/// <summary>
/// This is one corner of a tile. x and y are its offset from the tile's centre, or, once placed
/// on the map, its position in tiles; tp is then the grid point where the corner lies.
/// </summary>
public class Dot {

    public float x;
    public float y;
    public Vector5 tp;
    public int sn;
    public int even;

    public Dot() {
    }

    public static Dot Init(float x, float y, Vector5 tp, int sn, int even) {
        var dot = new Dot();
        dot.x = x;
        dot.y = y;
        // x and y already hold the tile, so adding 0.5 and truncating gives the grid point. For
        // example, the corner x = -0.5 of tile 3 is x = 2.5, which gives (int)(2.5 + 0.5) = 3.
        dot.tp = new Vector5((int)(x + 0.5), (int)(y + 0.5)) { type = tp.type };
        dot.sn = sn;
        dot.even = even;
        return dot;
    }

    public static Dot Init(float x, float y, int sn, int even) {
        var dot = new Dot();
        dot.x = x;
        dot.y = y;
        dot.sn = sn;
        dot.even = even;
        return dot;
    }
}
