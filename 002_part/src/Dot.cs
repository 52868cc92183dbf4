/// <summary>
/// This is one corner of a tile. x and y are world offsets, and tp is the tile that owns the
/// corner.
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
        // Subtracting the corner offset again before adding 0.5 and truncating gives back the
        // owning tile. For example, tp = (3, 4) with x = -0.5 gives (int)(3 - 0.5 + 0.5) = 3.
        // Negative values truncate toward zero.
        dot.tp = new Vector5((int)(tp.x + x + 0.5), (int)(tp.y + y + 0.5)) { type = tp.type };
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
