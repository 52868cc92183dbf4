// Stand-in for spine-unity 3.6's attachment tools (namespace
// Spine.Unity.Modules.AttachmentTools): the extension methods the game calls to build a skin
// with swapped weapon images. There is nothing to draw, so the repacked material is a copy of
// the source and the repacked atlas a placeholder texture.
using UnityEngine;

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class AttachmentCloneExtensions
    {
        /// <summary>
        /// A copy of the attachment that shows the sprite instead of its own image.
        /// </summary>
        public static Attachment GetRemappedClone(this Attachment o, Sprite sprite, Material sourceMaterial)
        {
            return new Attachment(o.Name);
        }
    }

    public static class SkinUtilities
    {
        /// <summary>
        /// Stores an attachment for the slot under the given name.
        /// </summary>
        public static void SetAttachment(this Skin skin, int slotIndex, string keyName, Attachment attachment)
        {
            skin.attachments[new System.Collections.Generic.KeyValuePair<int, string>(slotIndex, keyName)] = attachment;
        }

        /// <summary>
        /// Copies every attachment of the other skin into this one (replacing same keys).
        /// </summary>
        public static void Append(this Skin destination, Skin source)
        {
            foreach (var pair in source.attachments)
            {
                destination.attachments[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// A new skin with the same attachments, drawn from one atlas: outputs its material and
        /// texture.
        /// </summary>
        public static Skin GetRepackedSkin(this Skin o, string newName, Material materialPropertySource, out Material outputMaterial, out Texture2D outputTexture)
        {
            var skin = new Skin(newName);
            skin.Append(o);
            outputMaterial = new Material(materialPropertySource);
            outputTexture = new Texture2D(2, 2);
            return skin;
        }
    }
}
