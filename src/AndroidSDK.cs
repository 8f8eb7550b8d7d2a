/*
 * Acts as a singleton bridge to the Android activity. Each Call_ method looks up
 * UnityPlayer.currentActivity and invokes a method on it by name, with errors logged. Results come
 * back through public methods that take a string; these forward to a stored delegate. Online
 * parameters from zyTools overwrite the static string settings in GetParam. The ad methods check
 * those flags, where "1" means enabled. Rating and run data persist in PlayerPrefs through static
 * properties that go through Instance, so Awake must run before any of them is used.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Guarantees a ZYTools on the same GameObject, so the GetComponent fallback in Awake finds one.
/// </summary>
[RequireComponent(typeof(ZYTools))]
public class AndroidSDK : MonoBehaviour
{
    #region private static注解

    /// <summary>
    /// 实例
    /// </summary>
    private static AndroidSDK _instance;

    #endregion

    #region Inspector

    /// <summary>
    /// When left empty in the Inspector, Awake fills this from the component on the same object.
    /// </summary>
    public ZYTools zyTools;
    public string zyKey;

    #endregion
    #region 事件
    /// <summary>
    /// 支付委托
    /// </summary>
    public AndroidSDKGameEvent<string> PayEvent;
    /// <summary>
    /// 横幅广告委托
    /// </summary>
    public AndroidSDKGameEvent<bool> onAdByCallBack;
    /// <summary>
    /// 视频广告委托
    /// </summary>
    public AndroidSDKGameEvent<bool> onVideoAdCallBack;
    /// <summary>
    /// 评价委托
    /// </summary>
    public AndroidSDKGameEvent<bool> onRateSuccess;
    #endregion

    /// <summary>
    /// These backing fields serve the static properties, whose getters reload them from PlayerPrefs
    /// whenever a saved key exists.
    /// </summary>
    string firstStartTime;
    int runTime;
    /// <summary>
    /// Never persisted. It counts rating prompts granted by CommentWhether since this instance was
    /// created.
    /// </summary>
    int rateCountOnDay;
    bool isRated;

    /// <summary>
    /// Seconds between InitVideoAd retries in UpdateInitVideoAd.
    /// </summary>
    float videoTimeLimit = 10;
    [NonSerialized]
    public int starttime;
    /// <summary>
    /// A countdown in seconds. It is ticked by Update_ThreeMinutes, formatted by ShowTime and saved
    /// by SetTiming.
    /// </summary>
    int timing;
    /// <summary>
    /// Set on resume. Pause and quit add the whole minutes since this moment to RunTime.
    /// </summary>
    DateTime start;
    public bool isPause = true;

    #region 参数
    //评分参数
    public static string RateTitleCN = "玩的开心吗？";
    public static string RateTextCN = "给我们一个评价吧，祝你好运！\n";
    public static string RateYesButCN = "现在就去";
    public static string RateNoButCN = "以后再说";
    public static string RateSuccButCN = "感谢您的评价";
    public static string RateTitleEN = "RATE US！";
    public static string RateTextEN = "Please give us a review.And good luck！\n";
    public static string RateYesButEN = "GO";
    public static string RateNoButEN = "No";
    public static string RateSuccButEN = "Thank you for your comment.";
    /// <summary>
    /// Minutes since first launch before a rating prompt may appear. CommentWhether parses it and
    /// uses 30 if parsing fails.
    /// </summary>
    public static string TIME_INTERVAL = "30";//间隔时间分钟	评分一次的时候 才执行
    /// <summary>
    /// Maximum number of prompts per instance, parsed with a fallback of 3.
    /// </summary>
    public static string RateNumber = "3";//评价次数
    //广告参数
    public static string BANNER = "0";//开启横幅
    public static string INTERSTITIAL = "0";//开启插屏
    public static string VIDEO = "0";//开启视频
    /// <summary>
    /// One or more "start-end" hour ranges joined by '|'. JudgeTimeRange treats both ends as
    /// inclusive.
    /// </summary>
    public static string TIME_RANGE = "0-24";//时间段
    /// <summary>
    /// Parsed by InterstitialIfShow. A negative or unparsable value disables interstitials, 0 shows
    /// them every time, and N shows one every N+1 sessions.
    /// </summary>
    public static string InterstitialNumber = "-1";//插屏频次
    public static string NATIVE = "0";//开启原生
    //SDK走的参数
    public static string TOASTTEXT = "请阅读广告信息";
    public static string GETGOLD = "500";
    #endregion
    #region 注解
    /// <summary>
    /// Set by BannerSuccessShow. While it is false and banners are enabled, Update_BannerIsShow
    /// keeps retrying.
    /// </summary>
    bool banner_succ = false;

    /// <summary>
    /// Seconds between banner retries. The BannerIntervalTime parameter can replace it.
    /// </summary>
    float bannernexttime = 10;

    float bannertime;
    float videoTime;

    [NonSerialized]
    public bool videoLoadAd = false;

    [NonSerialized]
    public bool if_timing = false;
    /// <summary>
    /// Seconds accumulated toward the next countdown tick.
    /// </summary>
    float nexttime;

    public AndroidSDKGameEvent AddParamCallBack;


    /// <summary>
    /// Session counter that InterstitialIfShow takes modulo. This class never changes it.
    /// </summary>
    public static int TheGameSession = 0;

    /// <summary>
    /// Null until Awake runs; the static properties dereference it.
    /// </summary>
    public static AndroidSDK Instance
    {
        get { return _instance; }
    }
    //销毁
    private void OnDestroy()
    {
        zyTools.kOnGetParamBack -= OnGetParamSuccess;
        zyTools.kOnRateBlock -= OnRateSuccess;
    }
    void OnGetParamError(string errorMessage)
    {
        Debug.Log("在线参数错误：" + errorMessage);
    }
    //获取在线参数回调
    void OnGetParamSuccess(string msg)
    {
        Debug.Log("在线参数：" + msg);
        GetParam();
    }
    private void OnRateSuccess()
    {
        RateSuccess();
    }
    #endregion
    #region Unity Call Back
    /// <summary>
    /// Instance is assigned first because the FirstStartTime setter on the next line goes through
    /// Instance.
    /// </summary>
    void Awake()
    {
        _instance = this;
        // The setter writes only when no value is saved yet. This records the first-ever launch
        // time and starts the countdown flag.
        FirstStartTime = DateTime.Now.ToString();
        if (zyTools == null)
        {
            zyTools = GetComponent<ZYTools>();
        }
        zyTools.Init(zyKey, "android", string.Empty);
        zyTools.InitAdsdk();
        zyTools.kOnGetParamBack += OnGetParamSuccess;
        zyTools.kOnRateBlock += OnRateSuccess;
        zyTools.kOnGetParamError += OnGetParamError;
    }
    void Start()
    {
        AndroidSDK.Instance.Call_Login();
    }

    void Update()
    {
        // On Android the back button arrives as Escape, and it opens the Java-side quit overlay.
        if (ClickBack())
        {
            Call_AppQuit();
        }
    }

    /// <summary>
    /// Pausing adds the whole minutes since resume to RunTime and saves timing. For example, a
    /// resume at 10:00 followed by a pause at 10:07:50 adds 7. Resuming reloads the flag and
    /// countdown and restarts the clock.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            RunTime += (int)(DateTime.Now - start).TotalMinutes;//获取运行间隔
            SetTiming(timing);
        }
        else
        {
            // A missing key counts as false.
            if_timing = PlayerPrefs.HasKey("if_timing") ? (PlayerPrefs.GetInt("if_timing") == 1 ? true : false) : false;
            timing = GetTiming();
            start = DateTime.Now;
        }
    }

    private void OnApplicationQuit()
    {
        RunTime += (int)(DateTime.Now - start).TotalMinutes;//获取运行间隔
        SetTiming(timing);
    }
    #endregion
    #region Android相关
    /// <summary>
    /// The three Pay overloads differ only in the arguments passed to Java "Pay". A null callback
    /// keeps the previous PayEvent. The result arrives later through PayCallBack.
    /// </summary>
    public void Call_Pay(string money, string verification, string productid, string paytype, AndroidSDKGameEvent<string> PayCallBack)
    {
        try
        {
            if (PayCallBack != null)
            {
                PayEvent = PayCallBack;
            }
            AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
            ajo.Call("Pay", money, verification, productid, paytype);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }
    public void Call_Pay(string money, string verification, string productid, AndroidSDKGameEvent<string> PayCallBack)
    {
        try
        {
            if (PayCallBack != null)
            {
                PayEvent = PayCallBack;
            }
            AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
            ajo.Call("Pay", money, verification, productid);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }
    public void Call_Pay(string money, string verification, AndroidSDKGameEvent<string> PayCallBack)
    {
        try
        {
            if (PayCallBack != null)
            {
                PayEvent = PayCallBack;
            }
            AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
            ajo.Call("Pay", money, verification);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }
    private void Call_Login()
    {
        try
        {
            AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
            ajo.Call("Login");
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }
    /// <summary>
    /// 退出浮层
    /// </summary>
    public void Call_AppQuit()
    {
        try
        {
            AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
            ajo.Call("AppQuit");
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }

    #endregion

    #region Banner广告相关
    /// <summary>
    /// 初始化横幅广告
    /// </summary>
    public void Call_ShowBannerAd()
    {
        try
        {
            // When banners are disabled, no Java call is made.
            if (BANNER.Equals("1"))
            {
                AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                ajo.Call("ShowBannerAd");
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }
    /// <summary>
    /// 销毁横幅广告
    /// </summary>
    public void Call_DestroyBannerAd()
    {
        try
        {
            if (BANNER.Equals("1"))
            {
                AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                ajo.Call("DestroyBannerAd");
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }

    #endregion
    #region InterstitialAd广告相关
    /// <summary>
    /// 展示插屏广告
    /// </summary>
    public void Call_ShowInterstitialAd(AndroidSDKGameEvent<bool> interstitialAdByCallBack)
    {
        try
        {
            // The callback is stored even when interstitials are disabled. It stays set until
            // OnInterstitialAdClick fires.
            if (interstitialAdByCallBack != null)
            {
                onAdByCallBack = interstitialAdByCallBack;
            }
            if (INTERSTITIAL.Equals("1"))
            {
                AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                ajo.Call("ShowInterstitialAd");
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }
    #endregion
    #region OpenAd广告相关
    /// <summary>
    /// 展示开屏广告
    /// </summary>
    public void Call_ShowOpenAd()
    {
        try
        {
            AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
            ajo.Call("ShowOpenAd");
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }
    #endregion
    #region Native广告相关
    /// <summary>
    /// 展示原生广告
    /// </summary>
    public void Call_ShowNativeAd()
    {
        try
        {
            if (NATIVE.Equals("1"))
            {
                AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                ajo.Call("ShowNativeAd");
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }
    /// <summary>
    /// 销毁原生广告
    /// </summary>
    public void Call_DestroyNativeAd()
    {
        try
        {
            if (NATIVE.Equals("1"))
            {
                AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                ajo.Call("DestroyNativeAd");
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }
    #endregion
    #region VideoAd广告相关
    /// <summary>
    /// 展示视频广告
    /// </summary>
    public void Call_ShowVideoAd(AndroidSDKGameEvent<bool> videoAdByCallBack)
    {
        try
        {
            if (videoAdByCallBack != null)
            {
                onVideoAdCallBack = videoAdByCallBack;
            }
            if (VIDEO.Equals("1"))
            {
                AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                ajo.Call("ShowVideoAd");
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }
    private void Call_InitVideoAd()
    {
        try
        {
            // The init call is skipped once video has reported it is loaded.
            if (VIDEO.Equals("1") && !videoLoadAd)
            {
                AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                ajo.Call("InitVideoAd");
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }

    #endregion

    #region 本地测试
    /// <summary>
    /// Toast文本
    /// </summary>
    /// <param name="text">文本内容</param>
    public void ShowToast(string text)
    {
        try
        {
            AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
            ajo.Call("ShowToast", text);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }
    /// <summary>
    /// 退出游戏
    /// </summary>
    /// <param name="str"></param>
    public void AppQuit(string str)
    {
        // str is ignored.
        Application.Quit();
    }
    #endregion
    #region 回调
    /// <summary>
    /// 支付回调
    /// </summary>
    /// <param name="succ">是否成功</param>
    public void PayCallBack(string succ)
    {
        // The raw result string is passed through. Unlike the ad callbacks, PayEvent is not
        // cleared afterward, so it handles later results until it is replaced.
        if (PayEvent != null)
        {
            PayEvent(succ);
        }
    }
    /// <summary>
    /// 插屏广告点击回调
    /// </summary>
    /// <param name="click">是否成功</param>
    public void OnInterstitialAdClick(string click)
    {
        // "1" maps to true and anything else to false. The delegate is cleared after one call, so
        // each stored callback fires at most once.
        if (onAdByCallBack != null)
        {
            if ("1".Equals(click))
            {
                onAdByCallBack(true);
            }
            else
            {
                onAdByCallBack(false);
            }
            onAdByCallBack = null;
        }
    }
    /// <summary>
    /// 视频广告回调
    /// </summary>
    /// <param name="show">Show</param>
    public void OnVideoAdCallBack(string show)
    {
        if (onVideoAdCallBack != null)
        {
            if ("1".Equals(show))
            {
                onVideoAdCallBack(true);
            }
            else
            {
                onVideoAdCallBack(false);
            }
            onVideoAdCallBack = null;
        }
    }
    /// <summary>
    /// 初始化Video广告回调
    /// </summary>
    /// <param name="succ">Show</param>
    public void VideoInitSucc(string succ)
    {
        // Load state is only tracked while video is enabled.
        if (VIDEO.Equals("1"))
        {
            videoLoadAd = "1".Equals(succ);
        }
    }

    #endregion
    #region 原有的逻辑
    /// <summary>
    /// 展示评价
    /// </summary>
    /// <param name="proactive">是否主动评价</param>
    public void Rate(AndroidSDKGameEvent<bool> callback, bool proactive)
    {
        // Non-proactive calls must pass CommentWhether. If they fail, an interstitial may be shown
        // instead. Proactive calls skip that gate. The prompt text is Chinese when the system
        // language is Chinese. The callback fires later from RateSuccess, and exceptions are
        // swallowed.
        try
        {
            if (!proactive && !CommentWhether())
            {
                //评价展示不成功,则展示一次插屏广告
                if (InterstitialIfShow())
                {
                    Call_ShowInterstitialAd(null);
                }
                return;
            }
            if (IsTranslate())
            {
                zyTools.RateWithTip(RateTitleCN, RateTextCN, RateYesButCN, RateNoButCN, RateSuccButCN);
            }
            else
            {
                zyTools.RateWithTip(RateTitleEN, RateTextEN, RateYesButEN, RateNoButEN, RateSuccButEN);
            }
            if (callback != null)
            {
                onRateSuccess = callback;
            }
        }
        catch (Exception)
        {
        }
    }
    //评价成功或者失败
    public void RateSuccess()
    {
        // The IsRated setter never resets true to false, so this permanently blocks future
        // CommentWhether prompts.
        IsRated = true;//发送评价成功时
        if (onRateSuccess != null)
        {
            onRateSuccess(true);
            onRateSuccess = null;
        }
    }
    //时间差
    int TDOA(DateTime starttime, DateTime endtime, _time time)
    {
        // The difference is taken as an absolute value. minutes uses the total, while the other
        // units return span components. For example, 1 day 2h 30m gives 1590 for minutes but 2 for
        // hours.
        TimeSpan ts1 = new TimeSpan(starttime.Ticks);
        TimeSpan ts2 = new TimeSpan(endtime.Ticks);
        TimeSpan ts3 = ts1.Subtract(ts2).Duration();
        switch (time)
        {
            case _time.days: return ts3.Days;
            case _time.housrs: return ts3.Hours;
            case _time.minutes: return (int)ts3.TotalMinutes;
            case _time.seconds: return ts3.Seconds;
            default: return -1;
        }
    }
    public enum _time
    {
        days,
        housrs,
        minutes,
        seconds
    }
    /// <summary>
    /// Returns true only if not yet rated, at least interval minutes have passed since first
    /// launch, and fewer than rateNumber prompts were granted. Each true result uses up one prompt.
    /// For example, a first launch 40 minutes ago with interval 30 and count 0 returns true and
    /// count becomes 1.
    /// </summary>
    bool CommentWhether()
    {
        if (!IsRated)
        {
            int runTime = TDOA(Convert.ToDateTime(FirstStartTime), DateTime.Now, _time.minutes);

            int timeInterval;
            int interval = Int32.TryParse(TIME_INTERVAL, out timeInterval) ? timeInterval : 30;
            // timeInterval is reused as the out variable for the second parse.
            int rateNumber = Int32.TryParse(RateNumber, out timeInterval) ? timeInterval : 3;
            if (runTime != -1 && rateCountOnDay < rateNumber && runTime >= interval)
            {
                rateCountOnDay++;
                return true;
            }
        }
        Debug.Log("评价不能展示");
        return false;
    }
    //获取参数
    void GetParam()
    {
        try
        {
            // Each online key overrides its setting only when non-empty. BannerIntervalTime is
            // parsed here, and an unparsable value keeps the current one. The other values are
            // stored as strings and parsed where they are used.
            if (zyTools.GetParamOf("BannerIntervalTime") != string.Empty)
            {
                bannernexttime = float.TryParse(zyTools.GetParamOf("BannerIntervalTime"), out float interval) ? interval : bannernexttime;
            }
            if (zyTools.GetParamOf("InterstitialNumber") != string.Empty)
            {
                InterstitialNumber = zyTools.GetParamOf("InterstitialNumber");
            }

            if (zyTools.GetParamOf("RateTitleCN") != string.Empty)
            {
                RateTitleCN = zyTools.GetParamOf("RateTitleCN");
            }
            if (zyTools.GetParamOf("RateTextCN") != string.Empty)
            {
                RateTextCN = zyTools.GetParamOf("RateTextCN");
            }
            if (zyTools.GetParamOf("RateYesButCN") != string.Empty)
            {
                RateYesButCN = zyTools.GetParamOf("RateYesButCN");
            }
            if (zyTools.GetParamOf("RateNoButCN") != string.Empty)
            {
                RateNoButCN = zyTools.GetParamOf("RateNoButCN");
            }
            if (zyTools.GetParamOf("RateSuccButCN") != string.Empty)
            {
                RateSuccButCN = zyTools.GetParamOf("RateSuccButCN");
            }

            if (zyTools.GetParamOf("RateTitleEN") != string.Empty)
            {
                RateTitleEN = zyTools.GetParamOf("RateTitleEN");
            }
            if (zyTools.GetParamOf("RateTextEN") != string.Empty)
            {
                RateTextEN = zyTools.GetParamOf("RateTextEN");
            }
            if (zyTools.GetParamOf("RateYesButEN") != string.Empty)
            {
                RateYesButEN = zyTools.GetParamOf("RateYesButEN");
            }
            if (zyTools.GetParamOf("RateNoButEN") != string.Empty)
            {
                RateNoButEN = zyTools.GetParamOf("RateNoButEN");
            }
            if (zyTools.GetParamOf("RateSuccButEN") != string.Empty)
            {
                RateSuccButEN = zyTools.GetParamOf("RateSuccButEN");
            }


            if (zyTools.GetParamOf("TimeInterval") != string.Empty)
            {
                TIME_INTERVAL = zyTools.GetParamOf("TimeInterval");
            }
            if (zyTools.GetParamOf("RateNumber") != string.Empty)
            {
                RateNumber = zyTools.GetParamOf("RateNumber");
            }
            if (zyTools.GetParamOf("Banner") != string.Empty)
            {
                BANNER = zyTools.GetParamOf("Banner");
            }
            if (zyTools.GetParamOf("Interstitial") != string.Empty)
            {
                INTERSTITIAL = zyTools.GetParamOf("Interstitial");
            }
            if (zyTools.GetParamOf("Video") != string.Empty)
            {
                VIDEO = zyTools.GetParamOf("Video");
            }
            if (zyTools.GetParamOf("TimeRange") != string.Empty)
            {
                TIME_RANGE = zyTools.GetParamOf("TimeRange");
            }
            if (zyTools.GetParamOf("Native") != string.Empty)
            {
                NATIVE = zyTools.GetParamOf("Native");
            }
            if (zyTools.GetParamOf("ToastText") != string.Empty)
            {
                TOASTTEXT = zyTools.GetParamOf("ToastText");
            }
            if (zyTools.GetParamOf("GetGold") != string.Empty)
            {
                GETGOLD = zyTools.GetParamOf("GetGold");
            }
        }
        catch (Exception)
        {

        }
    }
    /// <summary>
    /// 增加在线参数委托
    /// </summary>
    /// <param name="addParam"></param>
    public void AddParam(AndroidSDKGameEvent addParam)
    {
        if (addParam != null)
        {
            AddParamCallBack = addParam;
        }
    }

    /// <summary>
    /// Uses the saved value if there is one, otherwise starttime. The result is also written into
    /// the timing field.
    /// </summary>
    int GetTiming()
    {
        if (PlayerPrefs.HasKey("timing"))
        {
            timing = PlayerPrefs.GetInt("timing");
        }
        else
        {
            timing = starttime;
        }
        return timing;
    }
    /// <summary>
    /// Saves the countdown value and the running flag together.
    /// </summary>
    void SetTiming(int time)
    {
        timing = time;
        PlayerPrefs.SetInt("timing", time);
        PlayerPrefs.SetInt("if_timing", if_timing ? 1 : 0);
        PlayerPrefs.Save();
    }
    #endregion

    #region Common
    /// <summary>
    /// The getter prefers the saved string. The setter is write-once: later sets are ignored once
    /// the key exists.
    /// </summary>
    static string FirstStartTime
    {
        get
        {
            if (PlayerPrefs.HasKey("FirstStartTime"))
            {
                Instance.firstStartTime = PlayerPrefs.GetString("FirstStartTime");
            }
            return Instance.firstStartTime;
        }
        set
        {
            if (!PlayerPrefs.HasKey("FirstStartTime"))
            {
                Instance.firstStartTime = value;
                PlayerPrefs.SetString("FirstStartTime", Instance.firstStartTime);
                PlayerPrefs.Save();
                Instance.if_timing = true;
            }
        }
    }
    /// <summary>
    /// Accumulated run minutes, saved immediately on every set.
    /// </summary>
    static int RunTime
    {
        get
        {
            if (PlayerPrefs.HasKey("RunTime"))
            {
                Instance.runTime = PlayerPrefs.GetInt("RunTime");
            }
            return Instance.runTime;
        }
        set
        {
            Instance.runTime = value;
            PlayerPrefs.SetInt("RunTime", Instance.runTime);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Stored as bool.ToString text and read back with bool.Parse. The setter keeps true once set
    /// and saves the current value.
    /// </summary>
    static bool IsRated
    {
        get
        {
            if (PlayerPrefs.HasKey("IsRated"))
            {
                Instance.isRated = bool.Parse(PlayerPrefs.GetString("IsRated"));
            }
            return Instance.isRated;
        }
        set
        {
            if (!Instance.isRated)
            {
                Instance.isRated = value;
            }
            PlayerPrefs.SetString("IsRated", Instance.isRated.ToString());
            Debug.Log(Instance.isRated.ToString());
            PlayerPrefs.Save();
        }
    }
    #endregion

    #region GA统计接口
    [Obsolete("Please use GA.Event instead")]
    public void GA_Event(string name, Dictionary<string, string> dic, int du)
    {
        try
        {
            AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject taskMap = DicToMap(dic);
            ajo.Call("GA_Event", name, taskMap, du);
        }
        catch (Exception)
        {
        }
    }
    [Obsolete("Please use GA.Event instead")]
    public void GA_Event(string name, Dictionary<string, string> dic)
    {
        try
        {
            AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject taskMap = DicToMap(dic);
            ajo.Call("GA_Event", name, taskMap);
        }
        catch (Exception)
        {
        }
    }
    [Obsolete("Please use GA.Event instead")]
    public void GA_Event(string name)
    {
        try
        {
            AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
            ajo.Call("GA_Event", name);
        }
        catch (Exception)
        {
        }
    }
    #endregion
    #region 公用类
    /// <summary>
    /// A null dictionary becomes null. Otherwise each entry is copied into a new java.util.HashMap
    /// through put.
    /// </summary>
    private AndroidJavaObject DicToMap(Dictionary<string, string> dictionary)
    {
        if (dictionary == null)
        {
            return null;
        }
        AndroidJavaObject androidMap = new AndroidJavaObject("java.util.HashMap");
        foreach (KeyValuePair<string, string> entry in dictionary)
        {
            androidMap.Call<string>("put", entry.Key, entry.Value);
        }
        return androidMap;
    }
    //退出监听
    public bool ClickBack()
    {
        //监听返回键
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            return true;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            return true;
        }
        return false;
    }
    //多语言
    /// <summary>
    /// 判断是否是中文
    /// </summary>
    /// <returns></returns>
    public bool IsTranslate()
    {
        return Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified
            || Application.systemLanguage == SystemLanguage.ChineseTraditional;
    }
    //判断上网方式   仅供参考 可能会有不确定性
    public bool IsNetworking()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            Debug.Log("当前为运行商网络（2g、3g、4g）");
            return true;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("没有连接网络");
            return false;
        }
        return false;
    }
    /// <summary>
    /// Formats timing as two-digit minutes and seconds. For example, 125 becomes "02:05".
    /// </summary>
    public string ShowTime()
    {
        int h = timing / 60;
        int f = timing % 60;
        string m = h >= 10 ? h.ToString() : "0" + h;
        string s = f >= 10 ? f.ToString() : "0" + f;
        return m + ":" + s;
    }
    /// <summary>
    /// 判断时段是否有效
    /// </summary>
    /// <returns></returns>
    public bool JudgeTimeRange()
    {
        int time = DateTime.Now.Hour;
        string range = TIME_RANGE;
        try
        {
            string[] rangeArray = range.Split('|');
            for (int i = 0; i < rangeArray.Length; i++)
            {
                string[] rangeValue = rangeArray[i].Split('-');
                if (time - int.Parse(rangeValue[0]) >= 0 && time - int.Parse(rangeValue[1]) <= 0)
                {
                    return true;
                }
            }
        }
        catch (Exception)
        {
            return false;
        }
        return false;
    }

    /// <summary>
    /// Must be called every frame. It subtracts one from timing each time at least a second has
    /// accumulated, then resets the accumulator to 0. At zero it stops the countdown and resets
    /// timing to starttime.
    /// </summary>
    public void Update_ThreeMinutes()
    {
        if (if_timing)
        {
            if (timing > 0)
            {
                if (nexttime >= 1)
                {
                    timing--;
                    nexttime = 0;
                }
                else
                {
                    nexttime += Time.deltaTime;
                }
            }
            else
            {
                if_timing = false;
                timing = starttime;
            }
        }
    }
    #endregion
    #region 横幅广告
    public void BannerSuccessShow(string str)
    {
        banner_succ = "1".Equals(str);
    }
    //获取是否展示横幅
    public void Update_BannerIsShow()
    {
        try
        {
            if (BANNER.Equals("1") && !banner_succ)
            {
                bannertime += Time.deltaTime;
                if (bannertime >= bannernexttime)
                {
                    bannertime = 0;
                    Call_ShowBannerAd();
                }
            }
        }
        catch (Exception)
        {
            Debug.LogError("实时更新横幅广告加载错误");
        }
    }
    #endregion
    #region 插屏广告
    public bool InterstitialIfShow()
    {
        int frequency;
        frequency = Int32.TryParse(InterstitialNumber, out frequency) ? frequency : -1;
        if (frequency < 0)
        {
            return false;
        }
        if (frequency == 0)
        {
            return true;
        }
        // With frequency 2, this is true when TheGameSession is 0, 3, 6, and so on.
        if (TheGameSession % (frequency + 1) == 0)
            return true;
        return false;
    }
    [Obsolete("It's no use!Please")]
    public bool JudgeVersion(string version)
    {
        string[] nowVersionStr = Application.version.Split('.');
        string[] serverVersionStr = version.Split('.');
        if (serverVersionStr.Length != 2)
        {
            for (int i = 0; i < nowVersionStr.Length; i++)
            {
                if (int.Parse(nowVersionStr[i]) <= int.Parse(serverVersionStr[i]))
                {
                    return false;
                }
            }
        }
        return true;
    }
    #endregion
    #region 视频广告

    /// <summary>
    /// While video is not loaded, counts videoTime down. Once it drops below 0, the timer resets to
    /// videoTimeLimit and init is retried.
    /// </summary>
    void UpdateInitVideoAd()
    {
        if (!videoLoadAd)
        {
            if (videoTime < 0)
            {
                videoTime = videoTimeLimit;
                Call_InitVideoAd();
            }
            else
            {
                videoTime -= Time.deltaTime;
            }
        }
    }

    public void InterstitialAd_Tips(string str)
    {
        // "1" shows the configurable TOASTTEXT; any other value shows a fixed retry message.
        if (str.Equals("1"))
        {
            ShowToast(TOASTTEXT);
        }
        else
        {
            ShowToast("稍后再试!");
        }
    }

    /// <summary>
    /// 判定视频广告是否可播 
    /// </summary>
    /// <returns></returns>
    public bool IsVideoLoadAd()
    {
        return videoLoadAd;
    }
    #endregion
}
