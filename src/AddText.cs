/*
 * Shows a floating text label above a world point. StartTween sets it up, and Update then moves it
 * upward in screen space each frame. When the rise ends, it waits about a second, plays an alpha
 * tween, and hides itself once that tween finishes. Nothing moves unless
 * GameManagers.Current.CurrentPlayer is non-null.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddText : MonoBehaviour
{
    public Text Text;
    public TextTweenAlpha Tween;

    /// <summary>
    /// World-space anchor. It is converted to screen space every frame, so the label follows the
    /// camera.
    /// </summary>
    Vector3 position;
    bool isStart = false;
    bool isTween = false;
    float move_y = 0;
    float showTime = 1;
    //开始动画
    public void StartTween(string gold, Vector3 position)
    {
        Text.text = gold;
        gameObject.SetActive(true);
        this.position = position;
        Tween.ResetToBeginning();
        // The fade stays off during the rise. Update_Y starts it later, once showTime runs out.
        Tween.enabled = false;
        move_y = 0;
        showTime = 1;
        isStart = true;
        isTween = true;
    }
    void Update_Y()
    {
        if (GameManagers.Current.CurrentPlayer != null && isStart)
        {
            if (move_y < 2)
            {
                // move_y grows by 0.1 before each use. The rise to 2 world units therefore takes
                // about 20 frames, whatever the frame rate.
                transform.position = GameManagers.Current.camera.WorldToScreenPoint(new Vector3(position.x, position.y + (move_y += 0.1f), position.z));
            }
            else
            {
                transform.position = GameManagers.Current.camera.WorldToScreenPoint(new Vector3(position.x, position.y + move_y, position.z));
                if (isTween)
                {
                    // showTime starts at 1 and drops by deltaTime each frame. Clearing isTween
                    // keeps the fade from being restarted on later frames.
                    if (showTime < 0)
                    {
                        Tween.ResetToBeginning();
                        Tween.PlayForward();
                        Tween.SetOnFinished(() => {
                            gameObject.SetActive(false);
                            isStart = false;
                        });
                        isTween = false;
                    }
                    else
                    {
                        showTime -= Time.deltaTime;
                    }
                }
            }
        }
    }
    void Update()
    {
        Update_Y();
    }
    public void InitCarGold()
    {
        gameObject.SetActive(false);
    }
}
