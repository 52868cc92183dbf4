/*
 * Wraps the Spine runtime for UI and scene skeletons. It covers creating or reusing a
 * SkeletonGraphic with shared materials, starting or queuing animations with optional frame-based
 * clipping at 30 frames per second, and seeking, time scaling and flipping. It also adds and
 * removes animation-state event handlers. Each Set/Clean pair adds or removes the same delegate,
 * so callers must keep the delegate instance they subscribed in order to remove it. Greying swaps
 * a graphic's material between two static instances that every graphic shares.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public static class SpineUtils
{
    /// <summary>
    /// Both materials are created once when the class initialises and are shared by every graphic
    /// assigned them, so changing one changes them all.
    /// </summary>
    public static readonly Material defaultMat = new Material(Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)"));
    public static readonly Material greyMat = new Material(Shader.Find("UI/UIGrey"));

    public static SkeletonGraphic Spine_CreateSkeletonGraphic(GameObject obj, SkeletonDataAsset skeletonDataAsset)
    {
        // Reuses an existing SkeletonGraphic on the object instead of adding a second one.
        SkeletonGraphic skeletonGraphic = obj.GetComponent<SkeletonGraphic>();
        if (skeletonGraphic == null)
        {
            skeletonGraphic = obj.AddComponent<SkeletonGraphic>();
        }
        // Set spine resource
        skeletonGraphic.skeletonDataAsset = skeletonDataAsset;
        skeletonGraphic.material = defaultMat;
        // InIt  skeleton and animation.
        skeletonGraphic.Initialize(false);
        // Turning raycastTarget off keeps the skeleton from blocking UI clicks.
        skeletonGraphic.raycastTarget = false;
        // Resets playback speed in case a reused component had a different time scale.
        skeletonGraphic.timeScale = 1f;
        return skeletonGraphic;
    }

    public static SkeletonGraphic Spine_CreateSkeletonGraphic(GameObject obj, SkeletonDataAsset skeletonDataAsset, string defaultSkinName)
    {
        SkeletonGraphic skeletonGraphic = obj.GetComponent<SkeletonGraphic>();
        if (skeletonGraphic == null)
        {
            skeletonGraphic = obj.AddComponent<SkeletonGraphic>();
        }
        // Set spine resource
        skeletonGraphic.skeletonDataAsset = skeletonDataAsset;
        skeletonGraphic.material = defaultMat;
        // The initial skin is set before Initialize so the skeleton is built with it.
        skeletonGraphic.initialSkinName = defaultSkinName;
        // Init  skeleton and animation.
        skeletonGraphic.Initialize(false);
        skeletonGraphic.raycastTarget = false;
        skeletonGraphic.timeScale = 1f;
        return skeletonGraphic;
    }

    public static TrackEntry Spine_GetCurrent(SkeletonAnimation animation, int trackEntryIndex)
    {
        return animation.state.GetCurrent(trackEntryIndex);
    }

    /// <summary>
    /// The priority argument is the track index. Starting on an occupied track replaces that
    /// track's animation, and the new entry is then moved to the given time in seconds.
    /// </summary>
    public static TrackEntry Spine_PlayAnimation(SkeletonAnimation animation, string animName, bool isLoop = false, float time = 0f, int priority = 0)
    {
        if (animation == null)
        {
            Debug.LogError("SkeletonAnimation" + "====> is null");
            return null;
        }
        TrackEntry trackEntry = animation.state.SetAnimation(priority, animName, isLoop);
        Spine_JumpToTime(trackEntry, time);
        return trackEntry;
    }

    public static TrackEntry Spine_SetAnimation(SkeletonGraphic sg, string animName, bool loop = false, int startFrame = 0, int endFrame = 0, int priority = 0)
    {
        if (sg == null)
        {
            Debug.LogError("SkeletonGraphic" + "====> is null");
            return null;
        }

        TrackEntry trackEntry = sg.AnimationState.SetAnimation(priority, animName, loop);

        var animationLength = trackEntry.animationEnd;
        // This is the animation's length in frames at 30 per second. For example, an end of 2
        // seconds gives 60 frames, and startFrame 15 gives a start of 15 / 60 × 2 = 0.5 seconds,
        // which is startFrame / 30.
        var animationFrame = trackEntry.animationEnd * 30f;

        trackEntry.animationStart = startFrame / animationFrame * animationLength;
        // An endFrame of 0 keeps the animation's full length.
        if (endFrame != 0)
            trackEntry.AnimationEnd = endFrame / animationFrame * animationLength;

        return trackEntry;
    }

    public static TrackEntry Spine_AddAnimation(SkeletonGraphic sg, string animName, bool isLoop = false, int startFrame = 0, int endFrame = 0, int priority = 0)
    {
        if (sg == null)
        {
            Debug.LogError("SkeletonGraphic" + "====> is null");
            return null;
        }

        // Queues the animation behind the track's current entry with zero delay instead of
        // replacing it. Start and end frames are then converted the same way as in
        // Spine_SetAnimation.
        TrackEntry trackEntry = sg.AnimationState.AddAnimation(priority, animName, isLoop, 0);

        var animationLength = trackEntry.animationEnd;
        var animationFrame = trackEntry.animationEnd * 30f;

        trackEntry.animationStart = startFrame / animationFrame * animationLength;
        if (endFrame != 0)
            trackEntry.AnimationEnd = endFrame / animationFrame * animationLength;

        return trackEntry;
    }

    public static TrackEntry Spine_SetEmptyAnimation(SkeletonGraphic sg)
    {
        if (sg == null)
        {
            Debug.LogError("SkeletonGraphic" + "====> is null");
            return null;
        }
        // Fades track 0 to the empty animation over one second.
        TrackEntry trackEntry = sg.AnimationState.SetEmptyAnimation(0, 1f);
        // The int literal 0 selects the frame overload; both overloads give time 0 here.
        Spine_JumpToTime(trackEntry, 0);
        return trackEntry;
    }

    public static void Spine_SetAnimationFlipX(SkeletonAnimation animation, bool flipX)
    {
        animation.skeleton.FlipX = flipX;
    }

    public static void Spine_SetAnimationFlipX(SkeletonGraphic animation, bool flipX)
    {
        animation.Skeleton.FlipX = flipX;
    }

    public static void Spine_SetAnimationFlipY(SkeletonAnimation animation, bool flipY)
    {
        animation.skeleton.FlipY = flipY;
    }

    public static void Spine_SetStartEvent(SkeletonAnimation animation, AnimationState.TrackEntryDelegate callback)
    {
        animation.state.Start += callback;
    }

    public static void Spine_CleanStartEvent(SkeletonAnimation animation, AnimationState.TrackEntryDelegate callback)
    {
        animation.state.Start -= callback;
    }

    public static void Spine_SetEndEvent(SkeletonAnimation animation, AnimationState.TrackEntryDelegate callback)
    {
        animation.state.End += callback;
    }

    public static void Spine_CleanEndEvent(SkeletonAnimation animation, AnimationState.TrackEntryDelegate callback)
    {
        animation.state.End -= callback;
    }

    public static void Spine_SetCompleteEvent(SkeletonAnimation animation, AnimationState.TrackEntryDelegate callback)
    {
        animation.state.Complete += callback;
    }

    public static void Spine_CleanCompleteEvent(SkeletonAnimation animation, AnimationState.TrackEntryDelegate callback)
    {
        animation.state.Complete -= callback;
    }

    public static void Spine_SetStartEvent(SkeletonGraphic animation, AnimationState.TrackEntryDelegate callback)
    {
        animation.AnimationState.Start += callback;
    }

    public static void Spine_CleanStartEvent(SkeletonGraphic animation, AnimationState.TrackEntryDelegate callback)
    {
        animation.AnimationState.Start -= callback;
    }

    public static void Spine_SetEndEvent(SkeletonGraphic animation, AnimationState.TrackEntryDelegate callback)
    {
        animation.AnimationState.End += callback;
    }

    public static void Spine_CleanEndEvent(SkeletonGraphic animation, AnimationState.TrackEntryDelegate callback)
    {
        animation.AnimationState.End -= callback;
    }

    public static void Spine_SetCompleteEvent(SkeletonGraphic animation, AnimationState.TrackEntryDelegate callback)
    {
        animation.AnimationState.Complete += callback;
    }

    public static void Spine_CleanCompleteEvent(SkeletonGraphic animation, AnimationState.TrackEntryDelegate callback)
    {
        animation.AnimationState.Complete -= callback;
    }

    public static void Spine_SetInterruptEvent(SkeletonAnimation animation, AnimationState.TrackEntryDelegate callback)
    {
        animation.state.Interrupt += callback;
    }

    public static void Spine_SetInterruptEvent(SkeletonGraphic animation, AnimationState.TrackEntryDelegate callback)
    {
        animation.AnimationState.Interrupt += callback;
    }

    public static void Spine_CleanInterruptEvent(SkeletonAnimation animation, AnimationState.TrackEntryDelegate callback)
    {
        animation.state.Interrupt -= callback;
    }

    public static void Spine_CleanInterruptEvent(SkeletonGraphic animation, AnimationState.TrackEntryDelegate callback)
    {
        animation.AnimationState.Interrupt -= callback;
    }

    public static void Spine_SetDisposeEvent(SkeletonAnimation animation, AnimationState.TrackEntryDelegate callback)
    {
        animation.state.Dispose += callback;
    }

    public static void Spine_CleanDisposeEvent(SkeletonAnimation animation, AnimationState.TrackEntryDelegate callback)
    {
        animation.state.Dispose -= callback;
    }

    public static void Spine_SetCustomEvent(SkeletonAnimation animation, AnimationState.TrackEntryEventDelegate callback)
    {
        animation.state.Event += callback;
    }

    public static void Spine_CleanCustomEvent(SkeletonAnimation animation, AnimationState.TrackEntryEventDelegate callback)
    {
        animation.state.Event -= callback;
    }

    public static void Spine_SetCustomEvent(SkeletonGraphic animation, AnimationState.TrackEntryEventDelegate callback)
    {
        animation.AnimationState.Event += callback;
    }

    public static void Spine_CleanCustomEvent(SkeletonGraphic animation, AnimationState.TrackEntryEventDelegate callback)
    {
        animation.AnimationState.Event -= callback;
    }

    /// <summary>
    /// Takes seconds. An int argument resolves to the frame overload instead, so passing 2 means
    /// frame 2, about 0.067 seconds.
    /// </summary>
    public static void Spine_JumpToTime(TrackEntry trackEntry, float time)
    {
        trackEntry.TrackTime = time;
    }

    public static void Spine_JumpToTime(TrackEntry trackEntry, int frame)
    {
        // Converts frames to seconds at 30 frames per second.
        trackEntry.trackTime = frame / 30f;
    }

    public static void Spine_SetTimeScale(SkeletonAnimation animation, float timeScale)
    {
        animation.timeScale = timeScale;
    }

    /// <summary>
    /// Scales every track of this animation state, whereas the TrackEntry overload scales one
    /// entry.
    /// </summary>
    public static void Spine_SetTimeScale(AnimationState animationState, float timeScale)
    {
        animationState.TimeScale = timeScale;
    }

    public static void Spine_SetTimeScale(TrackEntry trackEntry, float timeScale)
    {
        trackEntry.timeScale = timeScale;
    }

    /// <summary>
    /// Null graphics are ignored, and UnGreyRoleAnimation restores the shared default material.
    /// </summary>
    public static void GreyRoleAnimation(SkeletonGraphic sg)
    {
        if (sg != null)
        {
            sg.material = greyMat;
        }
    }

    public static void UnGreyRoleAnimation(SkeletonGraphic sg)
    {
        if (sg != null)
        {
            sg.material = defaultMat;
        }
    }
}
