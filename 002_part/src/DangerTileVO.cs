/*
 * Holds the sprite name, grid point and Z rotation for one outline piece. DangerRange fills it by
 * calling Initialize, then one UpdateTileSprite method chosen from how many tile corners meet at
 * the point and which ones they are. Every method sets all three values and returns the same
 * object, so the call can be chained. The sprite name joins a colour prefix with a piece number,
 * and the rotation is a multiple of 90 degrees.
 */
using UnityEngine;

/// <summary>
/// Describes how one danger tile is drawn: which sprite it uses, which grid point it sits on, and how
/// much it is rotated around Z.
/// </summary>
public class DangerTileVO {

    public DangerTileVO() {
    }

    public string spriteSource { get; private set; }

    public Vector5 position { get; private set; }

    public Vector3 angles { get; private set; }

    public static DangerTileVO Initialize() {
        return new DangerTileVO();
    }

    public DangerTileVO UpdateTileSprite(Dot dot, int even, int type) {
        position = dot.tp;
        // sn counts corners counterclockwise from the bottom left, so sn 0 to 3 give 0, 90, 180
        // and 270 degrees.
        angles = Vector3.forward * dot.sn * 90f;
        spriteSource = GetSpriteSource(type, 1);
        return this;
    }

    /// <summary>
    /// even is the sum of the values of the two corners that meet. Sums of adjacent pairs give an
    /// edge sprite with a fixed rotation. The diagonal pairs 4 (0 + 4) and 10 (2 + 8) fall back to
    /// the single-corner sprite, rotated by the corner's sn.
    /// </summary>
    public DangerTileVO UpdateTileSprite2(Dot dot, int even, int type) {
        // All six sums of two different corner values (2, 4, 6, 8, 10, 12) are listed; for
        // example, corners 4 and 8 give 12, which is sprite 2 at 270 degrees.
        int angle = 0;
        int number = 2;
        switch (even) {
            case 2:
                angle = 90;
                break;
            case 6:
                angle = 180;
                break;
            case 12:
                angle = 270;
                break;
            case 8:
                angle = 0;
                break;
            case 4:
                number = 1;
                angle = dot.sn * 90;
                break;
            case 10:
                number = 1;
                angle = dot.sn * 90;
                break;
        }
        spriteSource = GetSpriteSource(type, number);
        position = dot.tp;
        angles = Vector3.forward * angle;
        return this;
    }

    public DangerTileVO UpdateTileSprite3(Dot dot, int even, int type) {
        int number = 1;
        int angle = 0;
        // Used for the sum 12, where corner sn 1 is missing: the present corners sn 2, 3 and 0 get
        // sprites 5, 7 and 6, all at 270 degrees. Any unlisted sn keeps sprite 1 at 0 degrees.
        switch (dot.sn) {
            case 2:
                angle = 270;
                number = 5;
                break;
            case 3:
                angle = 270;
                number = 7;
                break;
            case 0:
                number = 6;
                angle = 270;
                break;
        }
        spriteSource = GetSpriteSource(type, number);
        position = dot.tp;
        angles = Vector3.forward * angle;
        return this;
    }

    public DangerTileVO UpdateTileSprite5(Dot dot, int even, int type) {
        int number = 1;
        int angle = 0;
        // Used for the sum 10, where sn 2 is missing: sn 3, 0 and 1 map to sprites 5, 7 and 6 with
        // no rotation.
        switch (dot.sn) {
            case 3:
                angle = 0;
                number = 5;
                break;
            case 0:
                angle = 0;
                number = 7;
                break;
            case 1:
                angle = 0;
                number = 6;
                break;
        }
        spriteSource = GetSpriteSource(type, number);
        position = dot.tp;
        angles = Vector3.forward * angle;
        return this;
    }

    public DangerTileVO UpdateTileSprite6(Dot dot, int even, int type) {
        int number = 1;
        int angle = 0;
        // Used for the sum 6, where sn 3 is missing: sn 2, 1 and 0 map to sprites 6, 7 and 5, all
        // turned 90 degrees.
        switch (dot.sn) {
            case 2:
                angle = 90;
                number = 6;
                break;
            case 1:
                angle = 90;
                number = 7;
                break;
            case 0:
                angle = 90;
                number = 5;
                break;
        }
        spriteSource = GetSpriteSource(type, number);
        position = dot.tp;
        angles = Vector3.forward * angle;
        return this;
    }

    public DangerTileVO UpdateTileSprite7(Dot dot, int even, int type) {
        int number = 1;
        int angle = 0;
        // Used for the sum 14, where sn 0 is missing: sn 3, 2 and 1 map to sprites 6, 7 and 5, all
        // turned 180 degrees.
        switch (dot.sn) {
            case 3:
                angle = 180;
                number = 6;
                break;
            case 2:
                angle = 180;
                number = 7;
                break;
            case 1:
                angle = 180;
                number = 5;
                break;
        }
        spriteSource = GetSpriteSource(type, number);
        position = dot.tp;
        angles = Vector3.forward * angle;
        return this;
    }

    public DangerTileVO UpdateTileSprite4(Dot dot, int even, int type) {
        spriteSource = GetSpriteSource(type, 4);
        position = dot.tp;
        angles = Vector3.forward * dot.sn * 90f;
        return this;
    }

    public DangerTileVO UpdateTileSprite8(Dot dot, int even, int type) {
        // Used where four tiles meet, so the piece is sprite 3 with no rotation, whatever the
        // corner.
        spriteSource = GetSpriteSource(type, 3);
        position = dot.tp;
        angles = Vector3.zero;
        return this;
    }

    private static string GetSpriteSource(int type, int number) {
        // Type 1 selects the purple set and any other type the red set; for example, type 2 with
        // number 5 gives tile_red_5.
        return type != 1 ? "tile_red_" + number : "tile_purple_" + number;
    }
}
