/*
 * When the object starts, replaces the attachment in one named slot of this object's
 * SkeletonRenderer skeleton with an attachment looked up by path in the given skeleton data asset.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class Chimera : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataSource;

    [SpineAttachment(false, true, false, "", "skeletonDataSource")]
    public string attachmentPath;       // A full Attachment path relative to the Skin.

    [SpineSlot]
    public string targetSlot;

    void Start()
    {
        // Runs once, so only skeletons present at Start get the swap.
        GetComponent<SkeletonRenderer>().skeleton.FindSlot(targetSlot).Attachment =
            SpineAttachment.GetAttachment(attachmentPath, skeletonDataSource);
    }
}
