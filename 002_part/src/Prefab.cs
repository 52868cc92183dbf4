/*
 * Loads a prefab asynchronously, adds a component of type T to the instance and places it,
 * inactive, under a parent at the given position and scale. If Clean was called before the load
 * finished, the callback calls Clean again, which destroys the added component.
 */
using System;
using UnityEngine;

public class Prefab {

    private Component _component;
    private bool _active = true;

    public Prefab() {
    }

    public static Prefab Initialize() {
        return new Prefab();
    }

    public Prefab CreateComponent<T>(string prefabName, Transform parent, Vector3 localPosition, Vector3 scale) where T : Component {
        PrefabUtils.GetGameObjectAsync(prefabName, prefab => {
            _component = prefab.AddComponent<T>();
            _component.gameObject.SetActive(false);
            _component.transform.SetParent(parent, false);
            _component.transform.localScale = scale;
            _component.transform.localPosition = localPosition;
            if (!_active) {
                Clean();
            }
        });
        return this;
    }

    public void Clean() {
        _active = false;
        if (_component == null) {
            return;
        }
        UnityEngine.Object.Destroy(_component);
        _component = null;
    }
}
