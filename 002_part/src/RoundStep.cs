/*
 * Holds one guide step: start and end coordinates in sx, sy, ex and ey, plus a tip panel name that
 * may be left unset. It is built through two factory methods; the longer one calls the shorter and
 * then sets the panel name.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundStep
{
    public int sx { get; set; }
    public int sy { get; set; }
    public int ex { get; set; }
    public int ey { get; set; }
    public string tipPanel { get; set; }

    public static RoundStep Initialize(int sx, int sy, int ex, int ey)
    {
        RoundStep roundStep = new RoundStep();
        roundStep.sx = sx;
        roundStep.sy = sy;
        roundStep.ex = ex;
        roundStep.ey = ey;

        return roundStep;
    }

    public static RoundStep Initialize(string tipPanel, int sx, int sy, int ex, int ey)
    {
        RoundStep roundStep = Initialize(sx, sy, ex, ey);
        roundStep.tipPanel = tipPanel;
        return roundStep;
    }
}
