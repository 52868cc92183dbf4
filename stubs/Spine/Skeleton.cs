// Stand-in for the Spine runtime (namespace Spine): Skeleton, SkeletonData, Skin, Slot and
// Attachment, written from the game's calls. SkeletonData is a plain description (size, slot
// names, skins, animations) that whoever loads a skeleton fills in; the public field `data` of
// Skeleton is read by the game.
using System.Collections.Generic;

namespace Spine
{
    /// <summary>
    /// A named image (or other drawable) that a skin puts into a slot.
    /// </summary>
    public class Attachment
    {
        public string Name { get; private set; }

        public Attachment(string name)
        {
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// A set of attachments keyed by slot index and attachment name.
    /// </summary>
    public class Skin
    {
        internal readonly Dictionary<KeyValuePair<int, string>, Attachment> attachments =
            new Dictionary<KeyValuePair<int, string>, Attachment>();

        public string Name { get; private set; }

        public Skin(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The attachment stored for the slot under the given name, or null.
        /// </summary>
        public Attachment GetAttachment(int slotIndex, string name)
        {
            Attachment attachment;
            attachments.TryGetValue(new KeyValuePair<int, string>(slotIndex, name), out attachment);
            return attachment;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The setup data of a skeleton.
    /// </summary>
    public class SkeletonData
    {
        public string name;
        public float width;
        public float height;
        public List<string> slots = new List<string>();
        public List<Skin> skins = new List<Skin>();
        public Skin defaultSkin;
        public List<Animation> animations = new List<Animation>();

        public SkeletonData()
        {
            defaultSkin = new Skin("default");
            skins.Add(defaultSkin);
        }

        public float Width { get { return width; } }

        public float Height { get { return height; } }

        public Skin DefaultSkin { get { return defaultSkin; } }

        public Skin FindSkin(string skinName)
        {
            return skins.Find(s => s.Name == skinName);
        }

        public int FindSlotIndex(string slotName)
        {
            return slots.IndexOf(slotName);
        }

        public Animation FindAnimation(string animationName)
        {
            return animations.Find(a => a.name == animationName);
        }
    }

    public class Slot
    {
        internal readonly string name;

        public Attachment Attachment { get; set; }

        internal Slot(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// A posed instance of a skeleton: its slots with their current attachments and its skin.
    /// </summary>
    public class Skeleton
    {
        public SkeletonData data;
        private readonly List<Slot> _slots = new List<Slot>();
        private Skin _skin;

        public Skeleton(SkeletonData data)
        {
            this.data = data;
            foreach (var slotName in data.slots)
            {
                _slots.Add(new Slot(slotName));
            }
        }

        public SkeletonData Data { get { return data; } }

        public bool FlipX { get; set; }

        public bool FlipY { get; set; }

        public int FindSlotIndex(string slotName)
        {
            return data.FindSlotIndex(slotName);
        }

        public Slot FindSlot(string slotName)
        {
            return _slots.Find(s => s.name == slotName);
        }

        public void SetSkin(Skin newSkin)
        {
            _skin = newSkin;
        }

        public void SetSkin(string skinName)
        {
            SetSkin(data.FindSkin(skinName));
        }

        /// <summary>
        /// Puts into every slot the attachment of the same name from the skin, else from the
        /// default skin.
        /// </summary>
        public void SetSlotsToSetupPose()
        {
            for (int i = 0; i < _slots.Count; i++)
            {
                Attachment attachment = _skin != null ? _skin.GetAttachment(i, _slots[i].name) : null;
                if (attachment == null && data.defaultSkin != null)
                {
                    attachment = data.defaultSkin.GetAttachment(i, _slots[i].name);
                }
                _slots[i].Attachment = attachment;
            }
        }
    }
}
