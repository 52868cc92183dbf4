/*
 * Plays the splash sequence on one DOTween timeline and calls back when it ends; children 3 and 4
 * must hold the two logo images. With a 1.5 s fade the first logo fades in over 0–1.5 s, holds 1
 * s, fades out over 2.5–4 s, then the second logo fades in over 4–5.5 s and out over 5.5–7 s, so
 * the callback fires at 7 s.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LogoView : MonoBehaviour {
    
    private Text _text1;
    private Text _text2;
    private Text _text3;

    private Image _logo_1;
    private Image _logo_2;

    private float _fadeTime = 1.5f;

    public void OnEnter(Action callback)
    {
        InitComponent();
        Log.Debug("logoView onEnter");
        var sequence = DOTween.Sequence().SetAutoKill(true);
        sequence.Insert(0f, _logo_1.DOFade(1.0f, _fadeTime));//FadeIn
        sequence.Insert(_fadeTime + 1.0f, _logo_1.DOFade(0.0f, _fadeTime));//FadeOut
        sequence.Insert(_fadeTime + _fadeTime + 1.0f, _logo_2.DOFade(1.0f, _fadeTime));//FadeIn
        sequence.Insert(_fadeTime + _fadeTime + _fadeTime + 1.0f, _logo_2.DOFade(0.0f, _fadeTime));//FadeOut
        sequence.OnComplete(callback.Invoke);
        sequence.Play();
    }

    private void InitComponent()
    {
        _text1  = transform.GetChild(0).GetComponent<Text>();
        _text2  = transform.GetChild(1).GetComponent<Text>();
        _text3  = transform.GetChild(2).GetComponent<Text>();
        _logo_1 = transform.GetChild(3).GetComponent<Image>();
        _logo_2 = transform.GetChild(4).GetComponent<Image>();
    }

    public void OnExit(Action callback)
    {
        callback.Invoke();
    }

}
