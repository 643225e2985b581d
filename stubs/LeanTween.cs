// Stand-in for the LeanTween tweening plug-in: the calls the scripts make (delayedCall, move, moveLocal,
// moveY, moveLocalY, scale, alpha, alphaText, color, value; isTweening, pause, cancel). Each tween advances
// with Time.deltaTime once a frame from the frame after it was made, ends exactly at its target and then
// calls its completion; tweens are not tied to the caller's active state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// LeanTween keeps every LTDescr in one static list that Update walks on each call, skipping paused
/// tweens and those made this frame, and dropping those whose target was destroyed. After its
/// delay, a tween reads its start value once through begin, and apply writes the eased fraction on
/// each step. At fraction 1 the tween is dropped before onComplete runs, and a throwing callback
/// drops it and goes to Host.Report. This enum has only linear and easeOutQuad besides notUsed,
/// where LeanTween defines many more ease types.
/// </summary>
public enum LeanTweenType { notUsed, linear, easeOutQuad }

public class LTDescr
{
    internal GameObject target;
    internal float time, delay, elapsed;
    internal int madeOnFrame;
    internal bool paused, begun;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action begin;
    internal Action<float> apply;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    internal float Eased(float t) => ease switch
    {
        LeanTweenType.easeOutQuad => 1 - (1 - t) * (1 - t),
        _ => t
    };
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    internal static void Clear() => tweens.Clear();

    static LTDescr Add(GameObject target, float time, Action begin, Action<float> apply)
    {
        var d = new LTDescr { target = target, time = time, begin = begin, apply = apply, madeOnFrame = Host.Frame };
        tweens.Add(d);
        return d;
    }

    /// <summary>A tween from the value read when it begins (after its delay) to the target.</summary>
    static LTDescr Tween<T>(GameObject target, float time, Func<T> read, Func<T, T, float, T> lerp, Action<T> write, T to)
    {
        T from = default;
        return Add(target, time, () => from = read(), t => write(lerp(from, to, t)));
    }

    static Vector3 Lerp3(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
    static float Lerp1(float a, float b, float t) => a + (b - a) * t;
    static Color Fade(Color c, float a) => new Color(c.r, c.g, c.b, a);

    internal static void Update(float dt)
    {
        foreach (var d in tweens.ToList())
        {
            if (d.paused || d.madeOnFrame == Host.Frame) continue;
            if (d.target is GameObject && d.target == null) { tweens.Remove(d); continue; }
            d.elapsed += dt;
            if (d.elapsed < d.delay - 1e-4f) continue;
            float t = d.time <= 0 ? 1 : Math.Min(1f, (d.elapsed - d.delay) / d.time);
            if (t > 1 - 1e-4f) t = 1;
            try
            {
                if (!d.begun) { d.begun = true; d.begin?.Invoke(); }
                d.apply?.Invoke(d.Eased(t));
                if (t < 1) continue;
                tweens.Remove(d);
                d.onComplete?.Invoke();
            }
            catch (Exception e) { tweens.Remove(d); Host.Report(e); }
        }
    }

    public static LTDescr delayedCall(float delayTime, Action callback) => Add(null, delayTime, null, null).setOnComplete(callback);
    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback) => Add(gameObject, delayTime, null, null).setOnComplete(callback);

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) =>
        Tween(gameObject, time, () => gameObject.transform.position, Lerp3, v => gameObject.transform.position = v, to);
    public static LTDescr move(GameObject gameObject, Vector2 to, float time) => move(gameObject, new Vector3(to.x, to.y, gameObject.transform.position.z), time);
    public static LTDescr move(RectTransform rect, Vector3 to, float time) =>
        Tween(rect.gameObject, time, () => (Vector3)rect.anchoredPosition, Lerp3, v => rect.anchoredPosition = v, to);
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) =>
        Tween(gameObject, time, () => gameObject.transform.localPosition, Lerp3, v => gameObject.transform.localPosition = v, to);
    public static LTDescr moveY(GameObject gameObject, float to, float time) =>
        Tween(gameObject, time, () => gameObject.transform.position.y, Lerp1, y => { var p = gameObject.transform.position; gameObject.transform.position = new Vector3(p.x, y, p.z); }, to);
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) =>
        Tween(gameObject, time, () => gameObject.transform.localPosition.y, Lerp1, y => { var p = gameObject.transform.localPosition; gameObject.transform.localPosition = new Vector3(p.x, y, p.z); }, to);
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) =>
        Tween(gameObject, time, () => gameObject.transform.localScale, Lerp3, v => gameObject.transform.localScale = v, to);

    /// <summary>A sprite's alpha (its SpriteRenderer's colour).</summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        var sprite = gameObject.GetComponent<SpriteRenderer>();
        return Tween(gameObject, time, () => sprite != null ? sprite.color.a : 1f, Lerp1, a => { if (sprite != null) sprite.color = Fade(sprite.color, a); }, to);
    }

    /// <summary>A UI image's alpha.</summary>
    public static LTDescr alpha(RectTransform rect, float to, float time)
    {
        var image = rect.GetComponent<Image>();
        return Tween(rect.gameObject, time, () => image != null ? image.color.a : 1f, Lerp1, a => { if (image != null) image.color = Fade(image.color, a); }, to);
    }

    public static LTDescr alphaText(RectTransform rect, float to, float time)
    {
        var text = rect.GetComponent<Text>();
        return Tween(rect.gameObject, time, () => text.color.a, Lerp1, a => text.color = Fade(text.color, a), to);
    }

    public static LTDescr color(GameObject gameObject, Color to, float time)
    {
        var sprite = gameObject.GetComponent<SpriteRenderer>();
        return Tween(gameObject, time, () => sprite.color, Color.Lerp, c => sprite.color = c, to);
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) =>
        Add(gameObject, time, null, t => callOnUpdate(Lerp1(from, to, t)));

    public static bool isTweening(GameObject gameObject) => tweens.Any(d => d.target == (object)gameObject && !d.paused);
    public static void pause(GameObject gameObject) { foreach (var d in tweens.Where(d => d.target == (object)gameObject)) d.paused = true; }
    public static void cancel(GameObject gameObject) => tweens.RemoveAll(d => d.target == (object)gameObject);
}
