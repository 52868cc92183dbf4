using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A UI node that holds other nodes or is held: the FrontUICanvas, the views, the modal layer.
/// Adding a child runs its enter sequence, removing it its exit sequence (views override
/// OnAddedToParent/OnRemovedFromParent). A removed node is detached (a root of the scene) and
/// hidden until it is added again or destroyed.
/// </summary>
public class Container : MonoBehaviour
{
    private readonly Dictionary<string, List<Action<CEvent>>> _eventListeners = new Dictionary<string, List<Action<CEvent>>>();

    /// <summary>
    /// The T on go (added when missing), set up once.
    /// </summary>
    public static T InstantiateWithGameObject<T>(GameObject go) where T : Container
    {
        T container = go.GetComponent<T>();
        if (container == null)
        {
            container = go.AddComponent<T>();
        }
        container.Setup();
        return container;
    }

    /// <summary>
    /// The Container this node is a child of; null when detached or under a plain object.
    /// </summary>
    public Container Parent
    {
        get { return transform.parent == null ? null : transform.parent.GetComponent<Container>(); }
    }

    public void AddChild(Container child)
    {
        AddChild(child, -1);
    }

    /// <summary>
    /// Puts child under this node at sibling index (at the end when index is -1 or past the end),
    /// shows it and runs its enter sequence. A child that is still attached somewhere first
    /// unhooks its listeners, so they are never hooked twice.
    /// </summary>
    public void AddChild(Container child, int index)
    {
        if (child.transform.parent != null)
        {
            child.OnMovedToParent();
        }
        child.transform.SetParent(transform, false);
        if (index >= 0 && index < transform.childCount)
        {
            child.transform.SetSiblingIndex(index);
        }
        else
        {
            child.transform.SetAsLastSibling();
        }
        child.gameObject.SetActive(true);
        child.OnAddedToParent();
    }

    /// <summary>
    /// The Container on the index-th child (null when that child is not one).
    /// </summary>
    public Container GetChildAt(int index)
    {
        return transform.GetChild(index).GetComponent<Container>();
    }

    public int GetChildIndex(Container child)
    {
        return GetChildIndex(child.transform);
    }

    /// <summary>
    /// Sibling index of child, or -1 when it is not a child of this node.
    /// </summary>
    public int GetChildIndex(Transform child)
    {
        return child.parent == transform ? child.GetSiblingIndex() : -1;
    }

    public void SetChildIndex(Container child, int index)
    {
        child.transform.SetSiblingIndex(index);
    }

    /// <summary>
    /// Runs the exit sequence, detaches and hides this node; with dispose it is also unloaded and
    /// destroyed. The callback runs last, once all of that is done. A detached node only does the
    /// dispose part.
    /// </summary>
    public void RemoveFromParent(bool dispose, Action callback)
    {
        if (transform.parent != null)
        {
            OnRemovedFromParent();
            transform.SetParent(null, false);
            gameObject.SetActive(false);
        }
        if (dispose)
        {
            Unload();
            Destroy(0f);
        }
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Releases references before the node is destroyed.
    /// </summary>
    public virtual void Unload()
    {
    }

    /// <summary>
    /// Destroys this node's GameObject after delay seconds of game time (at the end of this frame
    /// for 0).
    /// </summary>
    public void Destroy(float delay)
    {
        GameObject go = gameObject;
        if (delay <= 0f)
        {
            UnityEngine.Object.Destroy(go);
        }
        else
        {
            Utils.SetTimeout(() => UnityEngine.Object.Destroy(go), delay);
        }
    }

    public void AddEventListener(string type, Action<CEvent> listener)
    {
        List<Action<CEvent>> listeners;
        if (!_eventListeners.TryGetValue(type, out listeners))
        {
            listeners = new List<Action<CEvent>>();
            _eventListeners.Add(type, listeners);
        }
        listeners.Add(listener);
    }

    public void RemoveEventListener(string type, Action<CEvent> listener)
    {
        List<Action<CEvent>> listeners;
        if (_eventListeners.TryGetValue(type, out listeners))
        {
            listeners.Remove(listener);
        }
    }

    /// <summary>
    /// Calls the listeners registered on this node for e.type, in the order they were added.
    /// </summary>
    public void DispatchEvent(CEvent e)
    {
        List<Action<CEvent>> listeners;
        if (_eventListeners.TryGetValue(e.type, out listeners))
        {
            foreach (Action<CEvent> listener in listeners.ToArray())
            {
                listener(e);
            }
        }
    }

    /// <summary>
    /// One-time set-up when the node is made from its GameObject.
    /// </summary>
    protected virtual void Setup()
    {
    }

    /// <summary>
    /// Enter sequence, after the node has been attached and shown.
    /// </summary>
    protected virtual void OnAddedToParent()
    {
    }

    /// <summary>
    /// Exit sequence, before the node is detached.
    /// </summary>
    protected virtual void OnRemovedFromParent()
    {
    }

    /// <summary>
    /// The node is attached again while still attached: listeners are unhooked before the enter
    /// sequence hooks them again.
    /// </summary>
    protected virtual void OnMovedToParent()
    {
    }
}
