/*
 * MouseEvent gives press feedback with the TweenScale on its own object. MouseDown restarts the
 * tween, while MouseUp and MouseExit disable it and restore unit scale. TimeScale is a lazily
 * created singleton whose static Pause flag sets Time.timeScale to 0 or 1.
 */
using UnityEngine;

public class MouseEvent : MonoBehaviour
{

    TweenScale tween;

    private void Awake()
    {
        // Assumes a TweenScale on the same GameObject, since every handler uses tween.
        tween = GetComponent<TweenScale>();
    }
    //松开
    public void MouseUp()
    {
        tween.enabled = false;
        transform.localScale = Vector3.one;
    }
    //按下
    public void MouseDown()
    {
        tween.ResetToBeginning();
        tween.PlayForward();
    }
    //移出
    public void MouseExit()
    {
        tween.enabled = false;
        transform.localScale = Vector3.one;
    }
}
/// <summary>
/// 暂停
/// </summary>
public class TimeScale
{
    static TimeScale instance;
    float pause = 1;
    public static TimeScale Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TimeScale();
            }
            return instance;
        }
    }
    TimeScale()
    {
        pause = 1;
    }
    public static bool Pause
    {
        // Paused exactly when the stored scale is 0.
        get { return Instance.pause > 0 ? false : true; }
        set
        {
            if (value)
            {
                Instance.pause = 0;
            }
            else
            {
                Instance.pause = 1;
            }
            // Writing Time.timeScale freezes or resumes every time-scaled update in the game.
            Time.timeScale = Instance.pause;
        }
    }
}
