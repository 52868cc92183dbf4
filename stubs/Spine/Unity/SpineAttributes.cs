// Stand-in for spine-unity 3.6 (namespace Spine.Unity): the inspector attributes SpineSlot and
// SpineAttachment, and SpineAttachment.GetAttachment, written from the game's calls.
using System;

namespace Spine.Unity
{
    /// <summary>Marks a string field that names a slot.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineSlot : Attribute
    {
    }

    /// <summary>Marks a string field that names an attachment.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAttachment : Attribute
    {
        public bool currentSkinOnly;
        public bool returnAttachmentPath;
        public bool placeholdersOnly;
        public string slotField;
        public string dataField;

        public SpineAttachment(bool currentSkinOnly, bool returnAttachmentPath, bool placeholdersOnly, string slotField, string dataField)
        {
            this.currentSkinOnly = currentSkinOnly;
            this.returnAttachmentPath = returnAttachmentPath;
            this.placeholdersOnly = placeholdersOnly;
            this.slotField = slotField;
            this.dataField = dataField;
        }

        /// <summary>
        /// The attachment at a path "slot/attachment" (an optional leading part names the skin;
        /// without it the default skin is searched) in the asset's skeleton, or null.
        /// </summary>
        public static Attachment GetAttachment(string attachmentPath, SkeletonDataAsset skeletonDataAsset)
        {
            string[] parts = attachmentPath.Split('/');
            if (parts.Length < 2)
            {
                return null;
            }
            SkeletonData data = skeletonDataAsset.skeletonData;
            string slotName = parts[parts.Length - 2];
            string attachmentName = parts[parts.Length - 1];
            Skin skin = parts.Length > 2 ? data.FindSkin(parts[parts.Length - 3]) : data.DefaultSkin;
            int slotIndex = data.FindSlotIndex(slotName);
            return skin == null || slotIndex < 0 ? null : skin.GetAttachment(slotIndex, attachmentName);
        }
    }
}
