// Stand-in for textureFactory (a small Unity utility library): TextureFactory and SpriteFactory,
// in the short forms the game calls. An image is taken from a loaded AssetBundle when one holds
// it, else it is a blank placeholder Sprite of the asked name.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace textureFactory
{
    public class TextureFactory
    {
        private static TextureFactory _instance;

        public static TextureFactory Instance
        {
            get { return _instance ?? (_instance = new TextureFactory()); }
        }

        private readonly Dictionary<string, UnityEngine.Object> _loaded = new Dictionary<string, UnityEngine.Object>();

        /// <summary>
        /// Finds the image by name and calls back with it (at once).
        /// </summary>
        public void GetTexture<T>(string name, Action<T> callback) where T : UnityEngine.Object
        {
            UnityEngine.Object cached;
            T asset = _loaded.TryGetValue(name, out cached) ? cached as T : null;
            if (asset == null)
            {
                asset = Load<T>(name);
                _loaded[name] = asset;
            }
            if (callback != null)
            {
                callback(asset);
            }
        }

        private static T Load<T>(string name) where T : UnityEngine.Object
        {
            foreach (var bundle in AssetBundle.GetAllLoadedAssetBundles())
            {
                if (Array.Exists(bundle.GetAllAssetNames(), n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)))
                {
                    T asset = bundle.LoadAsset<T>(name);
                    if (asset != null)
                    {
                        return asset;
                    }
                }
            }
            if (typeof(T) == typeof(Sprite))
            {
                var texture = new Texture2D(2, 2);
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
                sprite.name = name;
                return sprite as T;
            }
            return null;
        }

        /// <summary>
        /// Forgets the images handed out so far.
        /// </summary>
        public void Dispose(bool force)
        {
            _loaded.Clear();
        }
    }

    public static class SpriteFactory
    {
        /// <summary>
        /// Sets the image's sprite to the sprite of that name (found as TextureFactory finds it).
        /// </summary>
        public static void SetSprite(Image image, string name)
        {
            TextureFactory.Instance.GetTexture<Sprite>(name, sprite => image.sprite = sprite);
        }
    }
}
