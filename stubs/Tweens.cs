// Stand-in for the tween library the scripts use: each tween plays from/to over its duration on
// game time once played forward, and calls its finish callback when a forward play ends.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Update advances factor while enabled and samples the subclass pose; PlayForward only enables it,
/// ResetToBeginning rewinds to 0, and a duration of zero or less finishes on the next frame.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1;
    float factor;
    Action onFinished;

    protected abstract void Sample(float t);

    public void ResetToBeginning()
    {
        factor = 0;
        Sample(0);
    }

    public void PlayForward() => enabled = true;

    public void SetOnFinished(Action callback) => onFinished = callback;

    void Update()
    {
        factor = duration > 0 ? Mathf.Clamp01(factor + Time.deltaTime / duration) : 1;
        Sample(factor);
        if (factor >= 1)
        {
            enabled = false;
            onFinished?.Invoke();
        }
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float t) => transform.localPosition = Vector3.Lerp(from, to, t);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float t) => transform.localScale = Vector3.Lerp(from, to, t);
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float t) => transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, t));
}

public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    protected override void Sample(float t)
    {
        if (from != null && to != null)
        {
            transform.position = Vector3.Lerp(from.position, to.position, t);
        }
    }
}

public class TextTweenAlpha : UITweener
{
    public float from = 1;
    public float to;

    protected override void Sample(float t)
    {
        Text text = GetComponent<Text>();
        if (text != null)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, Mathf.Lerp(from, to, t));
        }
    }
}
