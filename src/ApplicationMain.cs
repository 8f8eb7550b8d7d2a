/*
 * Boots the game, ticks its state machine every frame, and shows an interstitial ad when the app
 * resumes after a long pause. Start loads car attributes before it builds the state machine, so
 * states created there can read them. Pause timing only runs once OpenPause has set the SDK flag.
 */
using StateMachines.Application;
using System;
using UnityEngine;

public class ApplicationMain : MonoBehaviour
{
    private ApplicationStateMachine stateMachine;

    /// <summary>
    /// Time of the last pause. It is reset after an ad is shown, so the next resume is measured
    /// from then.
    /// </summary>
    private DateTime dt = DateTime.Now;

    // Use this for initialization
    private void Start()
    {
        GameManagers.Current.CarManager.InitAttribute();
        stateMachine = new ApplicationStateMachine();
    }

    // Update is called once per frame
    private void Update()
    {
        if (stateMachine != null)
        {
            stateMachine.Update(Time.deltaTime);
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            PlayerPrefs.DeleteAll();
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (AndroidSDK.Instance.isPause)
        {
            if (pause)
            {
                Debug.Log("挂起");
                dt = DateTime.Now;
            }
            else
            {
                var timePause = DateTime.Now - dt;
                Debug.Log("挂起时间: " + timePause.TotalSeconds);
                // For example, a 12 second pause gives 12 > 10 and shows an ad, while an 8 second
                // pause shows nothing.
                if (timePause.TotalSeconds > 10)
                {
                    Debug.Log("Android_挂起插屏");
                    AndroidSDK.Instance.Call_ShowInterstitialAd(null);
                    dt = DateTime.Now;
                }
            }
        }
        else
        {
            Debug.Log("1");
        }
    }

    public void OpenPause(string str)
    {
        // Only the exact text "1" sets the flag; any other text leaves it as it was.
        if (str.Equals("1"))
        {
            AndroidSDK.Instance.isPause = true;
        }
    }
}
