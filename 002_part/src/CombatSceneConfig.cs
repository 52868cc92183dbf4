using UnityEngine;

/// <summary>
/// A dialogue scene asset (named by SiteDialoguesVO.scene): its background layers, back to front.
/// </summary>
public class CombatSceneConfig : ScriptableObject
{
    public Sprite[] layers;
}
