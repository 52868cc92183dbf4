/*
 * Wraps a Spine SkeletonGraphic for a role shown in the UI: CreateAnimation loads the skeleton
 * data asynchronously and builds the graphic, and every other member then works on it. Once
 * AddEvent has run, Spine custom and completion events are turned into COMBAT_EVENT dispatches,
 * and RemoveEvent detaches the same handlers. Weapon changes build a skin from cloned attachments,
 * repack it into the runtimeAtlas and runtimeMaterial fields, and point the graphic at that
 * texture.
 */
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using Spine.Unity.Modules.AttachmentTools;
using textureFactory;
using UnityEngine;
using UnityEngine.UI;

public class RoleAnimation : Container
{
    /// <summary>
    /// Null until a CreateAnimation load callback runs and again after Unload; members that use it
    /// cannot be called in between.
    /// </summary>
    protected SkeletonGraphic spineGraphic;
    public Texture2D runtimeAtlas;
    public Material runtimeMaterial;

    /// <summary>
    /// Loading is asynchronous, so the callback is the earliest point where the graphic exists; it
    /// starts on "stand" played once, not looped.
    /// </summary>
    public void CreateAnimation(string animationName, bool isFlip, System.Action callback = null)
    {
        Game.AssetManager.GetAsset<SkeletonDataAsset>(animationName + "_SkeletonData", (asset) =>
        {
            gameObject.name = animationName;
            spineGraphic = SpineUtils.Spine_CreateSkeletonGraphic(this.gameObject, asset);
            spineGraphic.transform.SetParent(transform, false);
            TransfromUtils.SetTransformLayer(spineGraphic.gameObject, "FrontUI");
            Set("stand", false, 0, 0);
            callback?.Invoke();
        });
    }

    /// <summary>
    /// Unlike the other overload, the weapon is swapped before the first animation starts, and
    /// "stand" loops.
    /// </summary>
    public void CreateAnimation(string animationName, SkillVO weapSkill, bool isFlip)
    {
        Game.AssetManager.GetAsset<SkeletonDataAsset>(animationName + "_SkeletonData", (asset) =>
        {
            spineGraphic = SpineUtils.Spine_CreateSkeletonGraphic(this.gameObject, asset);
            spineGraphic.transform.SetParent(transform, false);
            ChangeWeapon(weapSkill);
            TransfromUtils.SetTransformLayer(spineGraphic.gameObject, "FrontUI");
            SpineUtils.Spine_SetAnimation(spineGraphic, "stand", true);
        });
    }

    /// <summary>
    /// After this the instance needs a new CreateAnimation before any animation call.
    /// </summary>
    public override void Unload()
    {
        spineGraphic.Clear();
        spineGraphic = null;
    }

    public void AddEvent()
    {
        // Handlers are passed as method groups, so RemoveEvent can detach them with equal
        // delegates.
        SpineUtils.Spine_SetCustomEvent(spineGraphic, Attacking);
        SpineUtils.Spine_SetStartEvent(spineGraphic, PlayStart);
        SpineUtils.Spine_SetEndEvent(spineGraphic, PlayEnd);
        SpineUtils.Spine_SetCompleteEvent(spineGraphic, PlayCompleted);
        SpineUtils.Spine_SetInterruptEvent(spineGraphic, OnInterrupt);
    }

    public void RemoveEvent()
    {
        SpineUtils.Spine_CleanCustomEvent(spineGraphic, Attacking);
        SpineUtils.Spine_CleanStartEvent(spineGraphic, PlayStart);
        SpineUtils.Spine_CleanEndEvent(spineGraphic, PlayEnd);
        SpineUtils.Spine_CleanCompleteEvent(spineGraphic, PlayCompleted);
        SpineUtils.Spine_CleanInterruptEvent(spineGraphic, OnInterrupt);
    }

    #region Spine Animation
    public void OnInterrupt(TrackEntry trackEntry)
    {

    }


    private void PlayStart(TrackEntry trackEntry)
    {

    }

    private void PlayEnd(TrackEntry trackEntry)
    {

    }

    /// <summary>
    /// Only the custom event named "attack_point" is forwarded; others are ignored.
    /// </summary>
    void Attacking(TrackEntry trackEntry, Spine.Event e)
    {
        var animationData = e.Data;
        switch (animationData.Name)
        {
            case "attack_point":
                DispatchEvent(new CEvent("COMBAT_EVENT", GameConstant.COMBAT_EVENT_TYPE_ATTACKING));
                break;
        }
    }


    /// <summary>
    /// Maps the finished animation's name to its completion event type; "skill_1_loop" and any name
    /// not listed dispatch nothing.
    /// </summary>
    private void PlayCompleted(TrackEntry trackEntry)
    {
        var animationData = trackEntry.animation;
        switch (animationData.name)
        {
            case "attack":
                DispatchEvent(new CEvent("COMBAT_EVENT", GameConstant.COMBAT_EVENT_TYPE_ATTACK_COMPLETED));
                break;
            case "attack_walk":
                DispatchEvent(new CEvent("COMBAT_EVENT", GameConstant.COMBAT_EVENT_TYPE_ATTACK_WALK_COMPLETED));
                break;
            case "attack_end":
                DispatchEvent(new CEvent("COMBAT_EVENT", GameConstant.COMBAT_EVENT_TYPE_ATTACK_END_COMPLETED));
                break;
            case "attack_1_ready":
                DispatchEvent(new CEvent("COMBAT_EVENT", GameConstant.COMBAT_EVENT_ATTACK_1_READY_COMPLETED));
                break;
            case "attack_1":
                DispatchEvent(new CEvent("COMBAT_EVENT", GameConstant.COMBAT_EVENT_ATTACK_1_COMPLETED));
                break;
            case "attack_2":
                DispatchEvent(new CEvent("COMBAT_EVENT", GameConstant.COMBAT_EVENT_ATTACK_2_COMPLETED));
                break;
            case "skill":
                DispatchEvent(new CEvent("COMBAT_EVENT", GameConstant.COMBAT_EVENT_TYPE_SKILL_COMPLETED));
                break;
            case "skill_walk":
                DispatchEvent(new CEvent("COMBAT_EVENT", GameConstant.COMBAT_EVENT_TYPE_SKILL_WALK_COMPLETED));
                break;
            case "skill_loop":
                DispatchEvent(new CEvent("COMBAT_EVENT", GameConstant.COMBAT_EVENT_TYPE_SKILL_LOOP_COMPLETED));
                break;
            case "skill_end":
                DispatchEvent(new CEvent("COMBAT_EVENT", GameConstant.COMBAT_EVENT_TYPE_SKILL_END_COMPLETED));
                break;
            case "hurt":
                DispatchEvent(new CEvent("COMBAT_EVENT", GameConstant.COMBAT_EVENT_TYPE_HURT_COMPLETED));
                break;
            case "skill_1":
                DispatchEvent(new CEvent("COMBAT_EVENT", GameConstant.COMBAT_EVENT_TYPE_SKILL_1_COMPLETED));
                break;
            case "skill_1_loop":
                break;
        }
    }
    #endregion


    #region Spin Animation Interface
    public void PauseAnimation()
    {
        // Time scale 0 freezes every track of the animation state; RePlayAnimation sets it back to
        // exactly 1, not to any earlier value.
        spineGraphic.AnimationState.TimeScale = 0;
    }

    public void RePlayAnimation()
    {
        spineGraphic.AnimationState.TimeScale = 1;
    }

    public void PlayDieAnimation(float alpha, float duration)
    {
        // DIE_COMPLETED is dispatched only when the fade tween finishes.
        FadeAnimation(alpha, duration, () =>
        {
            DispatchEvent(new CEvent("COMBAT_EVENT", GameConstant.COMBAT_EVENT_TYPE_DIE_COMPLETED));
        });
    }

    public TrackEntry Set(string animationName, bool loop = false, int startFrame = 0, int endFrame = 0)
    {
        return SpineUtils.Spine_SetAnimation(spineGraphic, animationName, loop, startFrame, endFrame);
    }

    public TrackEntry Add(string animationName, bool loop = false, int startFrame = 0, int endFrame = 0)
    {
        return SpineUtils.Spine_AddAnimation(spineGraphic, animationName, loop, startFrame, endFrame);
    }

    public TrackEntry SetEmpty()
    {
        return SpineUtils.Spine_SetEmptyAnimation(spineGraphic);
    }
    public string GetAnimationName()
    {
        // Reads the entry on track 0; GetCurrent returns null when that track is empty, so this
        // and the loop and reset members below need an animation running there.
        return spineGraphic.AnimationState.GetCurrent(0).animation.name;
    }
    public bool Isloop
    {
        get
        {
            return spineGraphic.AnimationState.GetCurrent(0).Loop;
        }
    }

    public void SetLoop(bool isloop)
    {
        spineGraphic.AnimationState.GetCurrent(0).Loop = isloop;
    }
    public void Reset()
    {
        spineGraphic.AnimationState.GetCurrent(0).Reset();
    }
    /// <summary>
    /// The tweener is returned so callers can kill or chain it; the callback runs only on
    /// completion.
    /// </summary>
    public DG.Tweening.Tweener FadeAnimation(float alpha, float duration, System.Action callback = null)
    {
        return spineGraphic.DOFade(alpha, duration).OnComplete(() =>
        {
            callback?.Invoke();
        });
    }
    public void Flip(bool isFlip)
    {
        SpineUtils.Spine_SetAnimationFlipX(spineGraphic, isFlip);
    }

    public void SetPosition(Vector2 value)
    {
        transform.localPosition = value;
    }

    public void SetScale(float value)
    {
        // Scales all three axes alike, so 0.5 gives (0.5, 0.5, 0.5).
        transform.localScale = Vector3.one * value;
    }

    public DG.Tweening.Tweener DOScale(float scale, float duration)
    {
        return transform.DOScale(Vector2.one * scale, duration);
    }

    public DG.Tweening.Tweener DOScale(Vector3 scale, float duration = 0.1f)
    {
        return transform.DOScale(scale, duration);
    }

    public float Width
    {
        get
        {
            // Setup-pose size from the skeleton data, unaffected by the transform scale set here.
            return spineGraphic.SkeletonData.Width;
        }
    }

    public float Height
    {
        get
        {
            return spineGraphic.SkeletonData.Height;
        }
    }

    public void Gray()
    {
        SpineUtils.GreyRoleAnimation(spineGraphic);
    }

    public void UnGray()
    {
        SpineUtils.UnGreyRoleAnimation(spineGraphic);
    }

    public void ChangeWeapon(SkillVO equipSkill = null)
    {
        // Builds a skin in which each slot named by a key gets the default skin's attachment of
        // the same name, cloned onto the given sprite with the source atlas material; entries with
        // a null sprite or no matching slot are skipped.
        System.Action<Dictionary<string, Sprite>> UpdateSkin = (resources) =>
        {
            var sourceMaterial = spineGraphic.SkeletonDataAsset.atlasAssets[0].materials[0];
            var skeleton = spineGraphic.Skeleton;
            var customSkin = new Skin("custom skin");
            var defaultSkin = skeleton.data.FindSkin("default");
            foreach (var item in resources)
            {
                if (item.Value == null)
                    continue;
                var slotIndex = skeleton.FindSlotIndex(item.Key);
                if (slotIndex == -1)
                {
                    continue;
                }
                var baseAttachment = defaultSkin.GetAttachment(slotIndex, item.Key);
                var attachment = baseAttachment.GetRemappedClone(item.Value, sourceMaterial);
                customSkin.SetAttachment(slotIndex, item.Key, attachment);
            }
            // The custom skin is appended after the default skin so its attachments replace the
            // default ones on the same slot and name; repacking then merges everything into one
            // texture, stored in runtimeAtlas with runtimeMaterial.
            var repackedSkin = new Spine.Skin("repacked skin");
            repackedSkin.Append(skeleton.Data.DefaultSkin);
            repackedSkin.Append(customSkin);
            repackedSkin = repackedSkin.GetRepackedSkin("repacked skin", sourceMaterial, out runtimeMaterial, out runtimeAtlas);

            skeleton.SetSkin(repackedSkin);
            // The setup pose makes the new attachments show at once, and Update(0) refreshes the
            // graphic before its texture is overridden with the repacked atlas.
            skeleton.SetSlotsToSetupPose();

            spineGraphic.Update(0);
            spineGraphic.OverrideTexture = runtimeAtlas;
            Resources.UnloadUnusedAssets();
            spineGraphic.initialSkinName = "repacked skin";
        };

        if (equipSkill == null)
        {
            // Without a skill, the slots "weapon", "weapon2" and "weapon3" all get the same
            // sprite.
            UIUtils.GetSprite("weapon_empty", (sprite) =>
            {
                Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>()
                {
                    { "weapon", sprite},
                    { "weapon2", sprite},
                    { "weapon3", sprite},
                };
                UpdateSkin(sprites);
            });
        }
        else
        {
            var weapsprite = "weapon_green_axe";
            // Adding a number to the string gives the names "weapon_green_axe",
            // "weapon_green_axe2" and "weapon_green_axe3".
            List<string> atlasNames = new List<string>()
            {
                weapsprite, weapsprite+2, weapsprite+3
            };
            UIUtils.GetSprites(atlasNames, (resources) =>
            {
                Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
                var i = 1;
                foreach (var item in resources)
                {
                    // Slots are assigned by enumeration position: the first entry goes to
                    // "weapon", the second to "weapon2", the third to "weapon3".
                    var name = i == 1 ? "weapon" : "weapon" + i;
                    sprites[name] = item.Value;
                    i++;
                }
                UpdateSkin(sprites);
            });
        }
    }

    /// <summary>
    /// Single-slot variant: the slot index and base attachment are looked up before the texture
    /// loads, only "weapon" is replaced, and initialSkinName is left as it was.
    /// </summary>
    public void ChangeWeapon()
    {
        var sourceMaterial = spineGraphic.SkeletonDataAsset.atlasAssets[0].materials[0];
        var skeleton = spineGraphic.Skeleton;
        var customSkin = new Skin("custom skin");
        var baseDataSkin = skeleton.data.FindSkin("default");
        var weaponSlotIndex = skeleton.FindSlotIndex("weapon");
        var baseAttachment = baseDataSkin.GetAttachment(weaponSlotIndex, "weapon");
        TextureFactory.Instance.GetTexture<Sprite>("weapon_green_axe", (sprite) =>
        {
            var attachment = baseAttachment.GetRemappedClone(sprite, sourceMaterial);
            customSkin.SetAttachment(weaponSlotIndex, "weapon", attachment);
            var repackedSkin = new Spine.Skin("repacked skin");
            repackedSkin.Append(skeleton.Data.DefaultSkin);
            repackedSkin.Append(customSkin);
            repackedSkin = repackedSkin.GetRepackedSkin("repacked skin", sourceMaterial, out runtimeMaterial, out runtimeAtlas);
            skeleton.SetSkin(repackedSkin);
            skeleton.SetSlotsToSetupPose();
            spineGraphic.Update(0);
            spineGraphic.OverrideTexture = runtimeAtlas;
            Resources.UnloadUnusedAssets();
        });
    }

    public void ChangeSkin()
    {
        // Switches to the skin named "base"; Apply re-poses the skeleton from the current
        // animation right away instead of waiting for the next update.
        spineGraphic.initialSkinName = "base";
        spineGraphic.Skeleton.SetSkin("base");
        spineGraphic.Skeleton.SetSlotsToSetupPose();
        spineGraphic.AnimationState.Apply(spineGraphic.Skeleton);
    }

    #endregion

}
