using UnityEngine;

/// <summary>
/// A unit on the combat map: its role id, side, team type and tile.
/// </summary>
public class SpriteComponent : MonoBehaviour
{
    public string id;
    public bool IsAttacker;
    public int teamType;
    public Vector5 tilePoint;
}
