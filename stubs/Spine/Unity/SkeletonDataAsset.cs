// Stand-in for spine-unity 3.6 (namespace Spine.Unity): SkeletonDataAsset and AtlasAsset, the
// assets behind a skeleton, written from the game's calls. Whoever loads one fills skeletonData
// (size, slots, skins, animations); atlasAssets[0].materials[0] is the material the game reads.
using UnityEngine;

namespace Spine.Unity
{
    public class AtlasAsset : ScriptableObject
    {
        public Material[] materials = { new Material((Shader)null) };
    }

    public class SkeletonDataAsset : ScriptableObject
    {
        public AtlasAsset[] atlasAssets = { ScriptableObject.CreateInstance<AtlasAsset>() };

        /// <summary>The skeleton this asset describes.</summary>
        public SkeletonData skeletonData = new SkeletonData();

        /// <summary>
        /// Releases what was built from the asset at run time; the description itself is kept,
        /// and nothing else is built here.
        /// </summary>
        public void Clear()
        {
        }
    }
}
