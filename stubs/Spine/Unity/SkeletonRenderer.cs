// Stand-in for spine-unity 3.6 (namespace Spine.Unity): SkeletonRenderer and SkeletonAnimation,
// skeletons drawn as meshes; only the public fields the game reads (skeleton, state, timeScale).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public Skeleton skeleton;
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public AnimationState state;
        public float timeScale = 1f;
    }
}
