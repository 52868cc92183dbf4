// Not a Unity type: the host side of the Unity stand-in, used by the Player and the tests. It owns
// the scene (root objects), the frame loop (Time, Start, Update, coroutines, LateUpdate, the Frame
// event, then the deferred Destroy calls), simulated pointer input and the records of
// Application.Quit / Application.OpenURL.

namespace UnityEngine
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using UnityEngine.EventSystems;

    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<Object> _pendingDestroy = new List<Object>();
        static readonly Dictionary<Type, MethodInfo[]> _messages = new Dictionary<Type, MethodInfo[]>();
        const int AWAKE = 0, START = 1, UPDATE = 2, LATE_UPDATE = 3;
        static readonly string[] MESSAGE_NAMES = { "Awake", "Start", "Update", "LateUpdate" };

        /// <summary>Raised once per frame, after LateUpdate (the tween stand-in ticks on it).</summary>
        public static event Action Frame;

        /// <summary>The device's id (SystemInfo.deviceUniqueIdentifier); null means a hash of this machine and user.</summary>
        public static string DeviceId { get; set; }

        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Every Application.OpenURL, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>
        /// One frame: time advances by deltaTime (scaled by Time.timeScale), then Start (once, for
        /// behaviours that have not started), Update, the coroutines, LateUpdate, the Frame event, and
        /// the objects given to Destroy go.
        /// </summary>
        public static void Step(float deltaTime = 1f / 30f)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            foreach (var b in _behaviours.ToArray())
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    var start = Messages(b.GetType())[START];
                    if (start != null && typeof(System.Collections.IEnumerator).IsAssignableFrom(start.ReturnType))
                    {
                        var routine = Invoke(b, start, null) as System.Collections.IEnumerator;
                        if (routine != null)
                        {
                            b.StartCoroutine(routine);
                        }
                    }
                    else
                    {
                        Invoke(b, start, null);
                    }
                }
            }
            Call(UPDATE);
            foreach (var c in coroutines.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                }
                else if (Ready(c))
                {
                    Resume(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
            Call(LATE_UPDATE);
            var frame = Frame;
            if (frame != null)
            {
                foreach (Action handler in frame.GetInvocationList())
                {
                    try
                    {
                        handler();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            Input.EndFrame();
            var pending = _pendingDestroy.ToArray();
            _pendingDestroy.Clear();
            foreach (var o in pending)
            {
                if (!o.destroyed)
                {
                    DestroyNow(o);
                }
            }
        }

        static void Call(int message)
        {
            foreach (var b in _behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    var m = Messages(b.GetType())[message];
                    if (m != null)
                    {
                        Invoke(b, m, null);
                    }
                }
            }
        }

        /// <summary>
        /// Sends pointer down, up and click, as a tap on go would. Each event goes to the handlers of
        /// the nearest object, from go up through its parents, that has one (enabled behaviours on
        /// active objects only). Input.GetMouseButton*(0) answer true during the tap and the next frame.
        /// </summary>
        public static void Tap(GameObject go)
        {
            if (go == null || !go.isLive || !go.activeInHierarchy)
            {
                return;
            }
            Input.Press();
            var data = new PointerEventData();
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            Input.EndPress();
        }

        /// <summary>
        /// A held tap: pointer down, frames (of 1/30 s) for that many seconds, then up and click (as
        /// Tap sends them).
        /// </summary>
        public static void Press(GameObject go, float seconds)
        {
            if (go == null || !go.isLive || !go.activeInHierarchy)
            {
                return;
            }
            Input.Press();
            var data = new PointerEventData();
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Input.EndPress();
            for (int frame = (int)Math.Ceiling(seconds * 30f); frame > 0; frame--)
            {
                Step();
            }
            Input.Press();
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            Input.EndPress();
        }

        /// <summary>
        /// A drag from one screen point to another: pointer down, begin drag (position = from), drag
        /// and end drag (position = to), pointer up; no click.
        /// </summary>
        public static void Drag(GameObject go, Vector2 from, Vector2 to)
        {
            if (go == null || !go.isLive || !go.activeInHierarchy)
            {
                return;
            }
            var data = new PointerEventData();
            data.position = from;
            data.pressPosition = from;
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Send<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
            data.delta = to - from;
            data.position = to;
            Send<IDragHandler>(go, h => h.OnDrag(data));
            Send<IEndDragHandler>(go, h => h.OnEndDrag(data));
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
        }

        static void Send<T>(GameObject go, Action<T> send) where T : class
        {
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            for (var t = go.transform; t != null; t = t._parent)
            {
                var handlers = new List<T>();
                foreach (var c in t.gameObject.components)
                {
                    if (c is T h && !(c is Behaviour b && !b.isActiveAndEnabled))
                    {
                        handlers.Add(h);
                    }
                }
                if (handlers.Count > 0)
                {
                    foreach (var h in handlers)
                    {
                        try
                        {
                            send(h);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Back to an empty scene at time 0: every scene object is destroyed, coroutines and pending
        /// destroys are dropped, Time, Input, Random, QuitRequested and OpenedUrls start over and
        /// PlayerPrefs reload from their file. Loaded asset bundles and their prefab assets stay
        /// (LoadFromFile hands a loaded bundle back), and Frame handlers stay subscribed.
        /// </summary>
        public static void Reset()
        {
            foreach (var root in roots.ToArray())
            {
                DestroyNow(root);
            }
            roots.Clear();
            _behaviours.Clear();
            coroutines.Clear();
            _pendingDestroy.Clear();
            Time.Reset();
            Input.Reset();
            Random.Reset();
            PlayerPrefs.Reload();
            QuitRequested = false;
            OpenedUrls.Clear();
        }

        internal static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                foreach (var root in roots)
                {
                    if (root.name == first && root.activeSelf)
                    {
                        var t = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
                        if (t != null && t.gameObject.activeInHierarchy)
                        {
                            return t.gameObject;
                        }
                    }
                }
                return null;
            }
            foreach (var root in roots)
            {
                var found = FindActive(root.transform, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static GameObject FindActive(Transform t, string name)
        {
            if (!t.gameObject.activeSelf)
            {
                return null;
            }
            if (t.name == name)
            {
                return t.gameObject;
            }
            foreach (var child in t.children)
            {
                var found = FindActive(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>Awake for every behaviour of go's subtree that is now active in the scene and has not awoken.</summary>
        internal static void Awaken(GameObject go)
        {
            if (go == null || !go.isLive || !go.activeInHierarchy)
            {
                return;
            }
            AwakenTree(go.transform);
        }

        static void AwakenTree(Transform t)
        {
            if (t.destroyed || !t.gameObject.activeSelf)
            {
                return;
            }
            foreach (var c in t.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.awoken && !b.destroyed && t.gameObject.activeInHierarchy)
                {
                    AwakeBehaviour(b);
                }
            }
            foreach (var child in t.children.ToArray())
            {
                AwakenTree(child);
            }
        }

        internal static void AwakeBehaviour(MonoBehaviour b)
        {
            if (b.awoken)
            {
                return;
            }
            b.awoken = true;
            _behaviours.Add(b);
            var awake = Messages(b.GetType())[AWAKE];
            if (awake != null)
            {
                Invoke(b, awake, null);
            }
        }

        // The message methods a behaviour declares (any visibility, no parameters), found by name.
        static MethodInfo[] Messages(Type type)
        {
            MethodInfo[] found;
            if (_messages.TryGetValue(type, out found))
            {
                return found;
            }
            found = new MethodInfo[MESSAGE_NAMES.Length];
            for (var i = 0; i < MESSAGE_NAMES.Length; i++)
            {
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    var m = t.GetMethod(MESSAGE_NAMES[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (m != null)
                    {
                        found[i] = m;
                        break;
                    }
                }
            }
            _messages[type] = found;
            return found;
        }

        /// <summary>Calls a message; an exception is logged and the frame goes on, as in Unity.</summary>
        internal static object Invoke(object target, MethodInfo method, object[] args)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        static bool Ready(Coroutine c)
        {
            if (c.yieldFrame >= Time.frameCount)
            {
                return false;
            }
            var wait = c.waitingOn;
            if (wait is WaitForSeconds)
            {
                return Time.time >= c.resumeAt;
            }
            if (wait is CustomYieldInstruction custom)
            {
                try
                {
                    return !custom.keepWaiting;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return false;
                }
            }
            if (wait is Coroutine other)
            {
                return other.done;
            }
            return true;
        }

        internal static void Resume(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.done = true;
                return;
            }
            var wait = c.routine.Current;
            c.waitingOn = wait;
            c.yieldFrame = Time.frameCount;
            if (wait is WaitForSeconds seconds)
            {
                c.resumeAt = Time.time + seconds.seconds;
            }
            else if (wait is WaitForSecondsRealtime realtime)
            {
                realtime.Begin();
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!obj.destroyPending)
            {
                obj.destroyPending = true;
                _pendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.AttachTo(null);
                roots.Remove(go);
                MarkDestroyed(go.transform);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                if (c is MonoBehaviour b)
                {
                    _behaviours.Remove(b);
                }
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void MarkDestroyed(Transform t)
        {
            t.gameObject.destroyed = true;
            foreach (var c in t.gameObject.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour b)
                {
                    _behaviours.Remove(b);
                }
            }
            foreach (var child in t.children)
            {
                MarkDestroyed(child);
            }
        }
    }
}
