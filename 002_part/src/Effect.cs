/*
 * Loads a prefab instance asynchronously and places it under a parent at a given position and
 * scale, with CreateEffect also setting its layer. The instance stays inactive while it is set up
 * and is switched on only at the end. Clean may run before the load finishes: it sets _active to
 * false, so the callback then destroys the new instance instead of placing it.
 */
using System;
using UnityEngine;

public class Effect {

    private GameObject _effect;
    private bool _active = true;

    public Effect() {
    }

    public static Effect Initialize() {
        return new Effect();
    }

    public Effect CreateEffect(string effectName, Transform parent, string layer, Vector3 localPosition, Vector3 scale) {
        PrefabUtils.GetGameObjectAsync(effectName, effect => {
            _effect = effect;
            _effect.SetActive(false);
            if (_active) {
                UIUtils.SetTransformLayer(_effect, layer, true);
                _effect.transform.SetParent(parent, false);
                _effect.transform.localScale = scale;
                _effect.transform.localPosition = localPosition;
                _effect.SetActive(true);
            } else {
                Clean();
            }
        });
        return this;
    }

    public Effect CreatePrefab(string prefabName, Transform parent, Vector3 localPosition, Vector3 scale) {
        PrefabUtils.GetGameObjectAsync(prefabName, effect => {
            _effect = effect;
            _effect.SetActive(false);
            if (_active) {
                _effect.transform.SetParent(parent, false);
                _effect.transform.localScale = scale;
                _effect.transform.localPosition = localPosition;
                _effect.SetActive(true);
            } else {
                Clean();
            }
        });
        return this;
    }

    public void Clean() {
        _active = false;
        if (_effect == null) {
            return;
        }
        // Destroys the whole loaded GameObject. Repeated calls do nothing once _effect is null.
        UnityEngine.Object.Destroy(_effect);
        _effect = null;
    }
}
