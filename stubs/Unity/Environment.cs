// Stand-in for Unity's environment classes (headless): Time (advanced by Host.Step), Screen,
// SystemInfo, Application, Debug (to standard error), Input (mouse button 0 from Host.Tap),
// GUILayout, PlayerPrefs (a JSON file), and AndroidJavaObject (calls go to a settable hook).

namespace UnityEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Text.Json;

    /// <summary>
    /// Headless replacements for Unity's static environment classes, where time, input and device
    /// values come from the host's simulated frames or from fixed constants rather than from a real
    /// device.
    /// </summary>
    public static class Time
    {
        /// <summary>Scaled seconds since the start (or the last Host.Reset).</summary>
        public static float time { get; private set; }

        /// <summary>The last frame's step times timeScale.</summary>
        public static float deltaTime { get; private set; }

        public static float timeScale { get; set; } = 1f;

        /// <summary>Unscaled seconds of all frames stepped so far (simulated, not the wall clock).</summary>
        public static float realtimeSinceStartup { get; private set; }

        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step * timeScale;
            time += deltaTime;
            realtimeSinceStartup += step;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            timeScale = 1f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920, whereas Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

    public enum NPOTSupport
    {
        None,
        Restricted,
        Full
    }

    public static class SystemInfo
    {
        static string _udid;

        /// <summary>Host.DeviceId when the host set one, else stable for this machine and user.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (Host.DeviceId != null)
                {
                    return Host.DeviceId;
                }
                if (_udid == null)
                {
                    // Unity takes this from the device. Here it is the lowercase SHA-1 hex of
                    // machine name and user name, so two users on one machine get different ids.
                    byte[] hash = SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    _udid = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return _udid;
            }
        }

        public static string deviceModel { get { return "Headless"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static string graphicsDeviceVendor { get { return "None"; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "NULL 1.0"; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static int graphicsPixelFillrate { get { return -1; } }
        public static int graphicsShaderLevel { get { return 0; } }
        public static int maxTextureSize { get { return 4096; } }
        public static NPOTSupport npotSupport { get { return NPOTSupport.Full; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static int supportedRenderTargetCount { get { return 1; } }
        public static bool supports3DTextures { get { return false; } }
        public static bool supportsAccelerometer { get { return false; } }
        public static bool supportsComputeShaders { get { return false; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsImageEffects { get { return false; } }
        public static bool supportsInstancing { get { return false; } }
        public static bool supportsLocationService { get { return false; } }
        public static bool supportsRenderTextures { get { return false; } }
        public static bool supportsRenderToCubemap { get { return false; } }
        public static bool supportsShadows { get { return false; } }
        public static bool supportsSparseTextures { get { return false; } }
        public static int supportsStencil { get { return 0; } }
        public static bool supportsVertexPrograms { get { return false; } }
        public static bool supportsVibration { get { return false; } }
        /// <summary>
        /// This is the memory the .NET garbage collector may use, in megabytes, rather than Unity's
        /// figure for the device's RAM.
        /// </summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }

    public static class Application
    {
        static string _persistentDataPath;

        /// <summary>Recorded in Host.OpenedUrls.</summary>
        public static void OpenURL(string url)
        {
            // No browser or handler is opened, unlike Unity, which hands the URL to the system.
            Host.OpenedUrls.Add(url);
        }

        /// <summary>Sets Host.QuitRequested; the host decides when to stop.</summary>
        public static void Quit()
        {
            Host.QuitRequested = true;
        }

        /// <summary>The shipped data: StreamingAssets beside the program unless set.</summary>
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>Writable data: PersistentData beside the program unless set; created on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    _persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                }
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            set { _persistentDataPath = value; }
        }
    }

    /// <summary>Layer names: Unity's built-in ones, then the project's own layers from 8 on, in the order first asked.</summary>
    public struct LayerMask
    {
        static readonly System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>
            { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            int index = names.IndexOf(layerName);
            // Unity returns -1 for a name not defined in the project. Here an unknown non-empty
            // name takes the next free index, so such names only give -1 once 32 names are held.
            if (index < 0 && !string.IsNullOrEmpty(layerName) && names.Count < 32)
            {
                names.Add(layerName);
                index = names.Count - 1;
            }
            return index;
        }
    }

    /// <summary>Writes to standard error, so the Player's standard output stays its own.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message != null ? message.ToString() : "Null");
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("[Warning] " + (message != null ? message.ToString() : "Null"));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("[Error] " + (message != null ? message.ToString() : "Null"));
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("[Exception] " + exception);
        }
    }

    /// <summary>Only mouse button 0, pressed and released by Host.Tap.</summary>
    public static class Input
    {
        static bool _pressed, _pressedNextFrame;

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && _pressed;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && _pressed;
        }

        public static bool GetMouseButtonUp(int button)
        {
            // Unity returns true only in the frame the button is released. Here it mirrors the
            // pressed flag, so it is true in the same frames as GetMouseButtonDown and
            // GetMouseButton.
            return button == 0 && _pressed;
        }

        internal static void Press()
        {
            _pressed = true;
            _pressedNextFrame = true;
        }

        internal static void EndPress()
        {
            _pressed = false;
        }

        internal static void BeginFrame()
        {
            _pressed = _pressedNextFrame;
            _pressedNextFrame = false;
        }

        internal static void EndFrame()
        {
            _pressed = false;
        }

        internal static void Reset()
        {
            _pressed = false;
            _pressedNextFrame = false;
        }
    }

    public sealed class GUILayoutOption
    {
    }

    /// <summary>No immediate-mode GUI here: labels are dropped.</summary>
    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options)
        {
        }
    }

    /// <summary>
    /// String and int values kept in a JSON file ({"key": "text" or number}) at FilePath; every
    /// change is written at once, and Save writes too.
    /// </summary>
    public static class PlayerPrefs
    {
        static string _filePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, object> _values;

        /// <summary>The file; setting it makes the next access read the new file.</summary>
        public static string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                _values = null;
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, object>();
                    // An empty file (as mktemp makes) holds no saved prefs.
                    if (File.Exists(_filePath) && new FileInfo(_filePath).Length > 0)
                    {
                        using (var doc = JsonDocument.Parse(File.ReadAllText(_filePath)))
                        {
                            foreach (var p in doc.RootElement.EnumerateObject())
                            {
                                int i;
                                // Only numbers that fit an int and strings are loaded, so a saved
                                // fractional number is dropped when the file is read.
                                if (p.Value.ValueKind == JsonValueKind.Number && p.Value.TryGetInt32(out i))
                                {
                                    _values[p.Name] = i;
                                }
                                else if (p.Value.ValueKind == JsonValueKind.String)
                                {
                                    _values[p.Name] = p.Value.GetString();
                                }
                            }
                        }
                    }
                }
                return _values;
            }
        }

        internal static void Reload()
        {
            _values = null;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        /// <summary>"" when missing or not a string.</summary>
        public static string GetString(string key)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string s ? s : "";
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
            Save();
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            var values = Values;
            string dir = Path.GetDirectoryName(Path.GetFullPath(_filePath));
            Directory.CreateDirectory(dir);
            using (var stream = File.Create(_filePath))
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                writer.WriteStartObject();
                foreach (var pair in values)
                {
                    if (pair.Value is int i)
                    {
                        writer.WriteNumber(pair.Key, i);
                    }
                    else
                    {
                        writer.WriteString(pair.Key, (string)pair.Value);
                    }
                }
                writer.WriteEndObject();
            }
        }
    }

    /// <summary>
    /// A Java object on Android. Here every call goes to Native(className, method, args), a hook
    /// the native-SDK stand-in sets; with no hook, Call does nothing and Call&lt;T&gt; returns default.
    /// </summary>
    public class AndroidJavaObject
    {
        public static Func<string, string, object[], object> Native;

        readonly string _className;

        public AndroidJavaObject(string className, params object[] args)
        {
            // The constructor arguments are ignored and no Java object is made, whereas Unity
            // passes them to the Java constructor.
            _className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            var native = Native;
            if (native != null)
            {
                native(_className, methodName, args);
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            var native = Native;
            if (native == null)
            {
                return default(T);
            }
            object result = native(_className, methodName, args);
            return result is T t ? t : default(T);
        }
    }
}
