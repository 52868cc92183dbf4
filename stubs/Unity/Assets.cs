// Stand-in for Unity's asset types (headless, no renderer, no audio): Font, Texture/Texture2D (the
// size is read from a PNG or JPEG header), Sprite, Shader, Material, TextAsset, AudioClip,
// Resources, AsyncOperation, and WWW (a GET over HttpClient). Missing art is a blank placeholder
// of the asked name.

namespace UnityEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    public class Font : Object
    {
        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public sealed class Texture2D : Texture
    {
        internal Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The texture format and mip-chain arguments are ignored in this stub, unlike Unity, which
        /// creates the texture in that format with or without mipmaps; here only the width and
        /// height are kept.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        /// <summary>Takes the size from PNG or JPEG data; false (size unchanged) for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            // Unity's LoadImage decodes the pixels into the texture, but this stub reads only the
            // width and height from the header and keeps no pixel data.
            int w, h;
            if (!ImageSize(data, out w, out h))
            {
                return false;
            }
            width = w;
            height = h;
            return true;
        }

        static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null)
            {
                return false;
            }
            // PNG: signature, then the IHDR chunk with big-endian width and height.
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return w > 0 && h > 0;
            }
            // JPEG: walk the segments to a start-of-frame marker.
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF)
                    {
                        return false;
                    }
                    int marker = d[i + 1];
                    if (marker == 0xFF)
                    {
                        i++;
                        continue;
                    }
                    int length = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return w > 0 && h > 0;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        internal Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            var sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = pivot;
            return sprite;
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

        internal Shader()
        {
        }

        /// <summary>Never null: a placeholder shader of that name.</summary>
        public static Shader Find(string name)
        {
            // Unity's Shader.Find returns null for a name it cannot find. Here any name, even an
            // unknown one, gets a cached placeholder.
            Shader shader;
            if (!_shaders.TryGetValue(name ?? "", out shader))
            {
                shader = new Shader();
                shader.name = name ?? "";
                _shaders[shader.name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        public Shader shader { get; set; }

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
        public byte[] bytes { get; internal set; } = new byte[0];

        public TextAsset()
        {
        }

        public TextAsset(string text)
        {
            this.text = text;
            bytes = System.Text.Encoding.UTF8.GetBytes(text);
        }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// In this stub an operation is always done with full progress, unlike Unity, where isDone
        /// and progress follow the real operation.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> _builtin = new Dictionary<string, Object>();

        /// <summary>A placeholder of that name (one per type and path).</summary>
        public static T GetBuiltinResource<T>(string path) where T : Object
        {
            // Unity returns its real built-in asset for the path. This stub makes a blank
            // placeholder instead, and for GameObject or Component types it gives null.
            Object asset;
            string key = typeof(T).FullName + ":" + path;
            if (!_builtin.TryGetValue(key, out asset))
            {
                asset = Placeholder.Create(typeof(T), path);
                _builtin[key] = asset;
            }
            return (T)asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded here, unlike Unity, which frees assets that are no longer
            // referenced.
            return new AsyncOperation();
        }
    }

    static class Placeholder
    {
        /// <summary>A blank asset of the given type and name; null for scene object types.</summary>
        internal static Object Create(Type type, string name)
        {
            if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
            {
                return null;
            }
            if (type.IsAbstract)
            {
                type = typeof(Object);
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }

    /// <summary>
    /// A GET of url started at once (HttpClient; file:// reads the file). isDone turns true when it
    /// ends; then bytes, text and error (null on success) are set. Also a yield instruction.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient _client = new HttpClient();
        readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        volatile bool _done;
        volatile float _progress;
        byte[] _bytes = new byte[0];
        string _error;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(Fetch);
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return _done; }
        }

        public float progress
        {
            get { return _done ? 1f : _progress; }
        }

        public byte[] bytes
        {
            get { return _bytes; }
        }

        public string error
        {
            get { return _error; }
        }

        public string text
        {
            get
            {
                var data = _bytes;
                if (data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF)
                {
                    return System.Text.Encoding.UTF8.GetString(data, 3, data.Length - 3);
                }
                return System.Text.Encoding.UTF8.GetString(data);
            }
        }

        public override bool keepWaiting
        {
            get { return !_done; }
        }

        async Task Fetch()
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    _bytes = await File.ReadAllBytesAsync(new Uri(url).LocalPath, _cancel.Token);
                    return;
                }
                using (var response = await _client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, _cancel.Token))
                {
                    long? length = response.Content.Headers.ContentLength;
                    var buffer = new MemoryStream();
                    using (var stream = await response.Content.ReadAsStreamAsync(_cancel.Token))
                    {
                        var chunk = new byte[81920];
                        int read;
                        while ((read = await stream.ReadAsync(chunk, 0, chunk.Length, _cancel.Token)) > 0)
                        {
                            buffer.Write(chunk, 0, read);
                            if (length > 0)
                            {
                                _progress = Math.Min(0.99f, (float)buffer.Length / length.Value);
                            }
                        }
                    }
                    _bytes = buffer.ToArray();
                    if (!response.IsSuccessStatusCode)
                    {
                        _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
            finally
            {
                _done = true;
            }
        }

        public void Dispose()
        {
            if (!_done)
            {
                _cancel.Cancel();
            }
        }
    }
}
