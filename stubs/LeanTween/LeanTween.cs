// Stand-in for LeanTween: its calls run as tweens on the DOTween stand-in, targeted at the game object.
using System;
using DG.Tweening;
using UnityEngine;

public enum LeanTweenType { linear }

public class LTDescr
{
    internal Tween tween;
    internal Action<float> onUpdate;

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        tween.OnComplete(() => onComplete());
        return this;
    }

    public LTDescr setLoopClamp()
    {
        tween.SetLoops(-1, LoopType.Restart);
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        // The ease given is ignored and every tween runs linearly, unlike LeanTween, which applies
        // the chosen ease; with only linear defined here, the two agree.
        tween.SetEase(Ease.Linear);
        return this;
    }
}

public static class LeanTween
{
    private static LTDescr Float(GameObject gameObject, float from, float to, float time, Action<float> set)
    {
        var descr = new LTDescr();
        float value = from;
        descr.tween = DOTween.To(() => value, v =>
        {
            value = v;
            set?.Invoke(v);
            descr.onUpdate?.Invoke(v);
        }, to, time).SetEase(Ease.Linear).SetTarget(gameObject);
        return descr;
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time) => Float(gameObject, from, to, time, null);

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) =>
        Float(gameObject, gameObject.transform.localPosition.y, to, time, y =>
        {
            Vector3 p = gameObject.transform.localPosition;
            gameObject.transform.localPosition = new Vector3(p.x, y, p.z);
        });

    public static LTDescr rotateZ(GameObject gameObject, float to, float time) =>
        Float(gameObject, gameObject.transform.eulerAngles.z, to, time, z =>
        {
            Vector3 e = gameObject.transform.eulerAngles;
            gameObject.transform.eulerAngles = new Vector3(e.x, e.y, z);
        });

    public static LTDescr delayedCall(float delayTime, Action callback) =>
        new LTDescr { tween = DOVirtual.DelayedCall(delayTime, () => callback(), false) };

    public static void cancel(GameObject gameObject) => DOTween.Kill(gameObject);
}
