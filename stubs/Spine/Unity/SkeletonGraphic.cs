// Stand-in for spine-unity 3.6 (namespace Spine.Unity): SkeletonGraphic, a skeleton drawn as a
// UI graphic, written from the game's calls. Its Skeleton and AnimationState are built from
// skeletonDataAsset on first use (or by Initialize); every live, active graphic advances its
// AnimationState once per UnityEngine.Host.Frame by Time.deltaTime times timeScale.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;

        private Skeleton _skeleton;
        private AnimationState _state;

        private static readonly List<SkeletonGraphic> _live = new List<SkeletonGraphic>();

        static SkeletonGraphic()
        {
            Host.Frame += Tick;
        }

        private static void Tick()
        {
            _live.RemoveAll(g => g == null);
            foreach (var graphic in _live.ToArray())
            {
                if (graphic != null && graphic._state != null && graphic.isActiveAndEnabled)
                {
                    graphic.Update(Time.deltaTime);
                }
            }
        }

        public SkeletonDataAsset SkeletonDataAsset
        {
            get { return skeletonDataAsset; }
        }

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return _skeleton;
            }
        }

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return _state;
            }
        }

        public SkeletonData SkeletonData
        {
            get { return Skeleton.data; }
        }

        /// <summary>
        /// Texture drawn instead of the atlas texture.
        /// </summary>
        public Texture OverrideTexture { get; set; }

        /// <summary>
        /// Builds the skeleton (with initialSkinName) and the animation state (playing
        /// startingAnimation) from skeletonDataAsset; an existing one is kept unless overwrite.
        /// </summary>
        public void Initialize(bool overwrite)
        {
            if (_skeleton != null && !overwrite)
            {
                return;
            }
            SkeletonData data = skeletonDataAsset != null && skeletonDataAsset.skeletonData != null
                ? skeletonDataAsset.skeletonData
                : new SkeletonData();
            _skeleton = new Skeleton(data);
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default")
            {
                _skeleton.SetSkin(initialSkinName);
            }
            _skeleton.SetSlotsToSetupPose();
            _state = new AnimationState(data);
            if (!string.IsNullOrEmpty(startingAnimation))
            {
                _state.SetAnimation(0, startingAnimation, startingLoop);
            }
            if (!_live.Contains(this))
            {
                _live.Add(this);
            }
        }

        /// <summary>
        /// Drops the skeleton and the animation state.
        /// </summary>
        public void Clear()
        {
            _skeleton = null;
            _state = null;
        }

        /// <summary>
        /// Advances the animation state by deltaTime (times timeScale) and poses the skeleton.
        /// </summary>
        public void Update(float deltaTime)
        {
            if (_state == null)
            {
                return;
            }
            _state.Update(deltaTime * timeScale);
            _state.Apply(_skeleton);
        }
    }
}
