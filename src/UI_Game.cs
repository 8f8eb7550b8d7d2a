/*
 * In-game HUD: Awake looks up widgets, wires the control buttons and clones the HP icons, and Init
 * resets gold, fuel, recovery and countdown visuals at the start of a run. The game drives it
 * through the public Update and Show methods, passing raw values that are divided by GameDefine
 * limits to get fill amounts. Update only runs the recovery cooldown. The settings toggle pauses
 * TimeScale and hands the stored restart and lobby callbacks on to UI_Setting, so SetEvent should
 * be called before the settings button is used.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

class UI_Game : AUIBase
{
    /// <summary>
    /// Set by SetEvent; onReStart and onLobby are only forwarded to the settings screen.
    /// </summary>
    private GameEvent onGameOver;
    private GameEvent onReStart;
    private GameEvent onLobby;

    private Button testBtn;
    private Slider distanceImage;
    private Image oilImage;
    private Transform hp;
    private GameObject cloneHp;
    private Image backTimeImage;
    private Transform alarmClock;
    private Text remindTimeText;
    private Text goldText;
    private Transform speedOmeter_To;
    private Transform speedOmeter_From;
    private TweenTransform speedOmeter;
    private Text speedOmeterText;
    private Button settingBtn;
    private Button hornBtn;
    private Button forwardBtn;
    private Button backBtn;
    private Button recoveryBtn;
    private Image recoveryImage;
    private Button tiltBackBtn;
    private Button leftBtn;
    private Button rightBtn;
    private Text carText;

    /// <summary>
    /// Sprites for a filled and an emptied HP slot, assigned from outside this class.
    /// </summary>
    public Sprite useHp;
    public Sprite noHp;
    /// <summary>
    /// One Image per HP slot, filled once in Awake with GameDefine.HpCount clones.
    /// </summary>
    private List<Image> hpList = new List<Image>();

    private bool isSpeedOmeter;
    /// <summary>
    /// True while the settings screen is open from here; it blocks recovery and decides whether the
    /// next settings click opens or closes.
    /// </summary>
    private bool isSettingUI;
    /// <summary>
    /// Recovery cooldown length in seconds; rTime counts down from it.
    /// </summary>
    private float recoveryTime = 3;
    private bool isRecovery;
    private float rTime;
    /// <summary>
    /// Arms the countdown animation; set by InitRemindTime and cleared on the first RemindTimeTween
    /// call.
    /// </summary>
    private bool isTween;


    //事件
    public void SetEvent(GameEvent gameOver, GameEvent reStart, GameEvent lobby)
    {
        onGameOver = gameOver;
        onReStart = reStart;
        onLobby = lobby;
    }

    /// <summary>
    /// Fires at most once per SetEvent, because the callback is cleared after it runs.
    /// </summary>
    void GameOver()
    {
        if (onGameOver != null)
        {
            onGameOver();
            //防止结束时调用多次UI
            onGameOver = null;
        }
    }

    void Awake()
    {
        testBtn = transform.Find("Root/TestBtn").GetComponent<Button>();
        testBtn.onClick.AddListener(GameOver);

        distanceImage = transform.Find("Root/Distance/Slider").GetComponent<Slider>();
        oilImage = transform.Find("Root/Oil/Bar").GetComponent<Image>();

        hp = transform.Find("Root/HP");
        // "Clone" is a template child; InitHp instantiates its copies under the same HP parent.
        cloneHp = hp.Find("Clone").gameObject;

        backTimeImage = transform.Find("Root/BackTime/Bar").GetComponent<Image>();
        alarmClock = transform.Find("Root/BackTime/Image");

        remindTimeText = transform.Find("Root/RemindTime").GetComponent<Text>();

        goldText = transform.Find("Root/Gold/Text").GetComponent<Text>();

        speedOmeter_To = transform.Find("Root/Position/To");
        speedOmeter_From = transform.Find("Root/Position/From");
        speedOmeter = transform.Find("Root/SpeedOmeter").GetComponent<TweenTransform>();

        settingBtn = transform.Find("Root/SettingBtn").GetComponent<Button>();
        settingBtn.onClick.AddListener(SettingUI);

        hornBtn = transform.Find("Root/HornBtn").GetComponent<Button>();
        hornBtn.onClick.AddListener(Horn);

        forwardBtn = transform.Find("Root/ForwardBtn").GetComponent<Button>();
        forwardBtn.onClick.AddListener(CarForward);

        backBtn = transform.Find("Root/BackBtn").GetComponent<Button>();
        backBtn.onClick.AddListener(CarBack);

        tiltBackBtn = transform.Find("Root/TiltBackBtn").GetComponent<Button>();
        // Tilt mode has its own back button wired to the same handler.
        tiltBackBtn.onClick.AddListener(CarBack);

        leftBtn = transform.Find("Root/LeftBtn").GetComponent<Button>();
        leftBtn.onClick.AddListener(CarLeft);

        rightBtn = transform.Find("Root/RightBtn").GetComponent<Button>();
        rightBtn.onClick.AddListener(CarRight);

        recoveryBtn = transform.Find("Root/RecoveryBtn").GetComponent<Button>();
        recoveryImage = transform.Find("Root/RecoveryBtn/Image").GetComponent<Image>();
        recoveryBtn.onClick.AddListener(RecoveryCar);

        carText = transform.Find("Root/CarText").GetComponent<Text>();

        InitHp();
    }

    void Update()
    {
        RecoveryCD();
    }

    /// <summary>
    /// Meant for the start of each run: gold shows 0, fuel is full, recovery is ready with an empty
    /// cooldown fill, and the countdown animation is re-armed.
    /// </summary>
    public void Init()
    {
        KeypadOrTilt();
        UpdateGold(0);
        UpdateOil(GameDefine.OilTime);
        isRecovery = true;
        RecoveryEffect(0);

        InitRemindTime();
    }

    void KeypadOrTilt()
    {
        // True shows the back, left and right buttons and hides the tilt back button; false shows
        // only the tilt back button. Also passed to UI_Setting, so a change made there can be
        // reapplied.
        bool flag = GameSave.Instance.KeypadOrTilt;
        backBtn.gameObject.SetActive(flag);
        tiltBackBtn.gameObject.SetActive(!flag);
        leftBtn.gameObject.SetActive(flag);
        rightBtn.gameObject.SetActive(flag);

    }

    public void UpdateGold(int gold)
    {
        goldText.text = gold.ToString();
    }

    void SettingUI()
    {
        // The same button both opens and closes, so the flag flips on each click.
        isSettingUI = !isSettingUI;

        if (isSettingUI)
        {
            //暂停游戏
            TimeScale.Pause = true;
            UI_Setting uiSetting = (UI_Setting)UIManager.Instance.GetUI("UI_Setting", true);
            uiSetting.SetEvent(onReStart, onLobby, KeypadOrTilt, InitIsSetting);
            uiSetting.IsShowGameNode(true);

            // A null callback means nothing runs when the ad finishes.
            AndroidSDK.Instance.Call_ShowInterstitialAd(null);
        }
        else
        {
            //开启游戏
            TimeScale.Pause = false;
            UIManager.Instance.CloseUI("UI_Setting");
        }
    }

    void Horn()
    {
    }
    void CarForward()
    {
    }
    void CarBack()
    {
    }
    void CarLeft()
    {
    }
    void CarRight()
    {
    }

    void OpenSpeedOmeter()
    {
        // Opening and closing play the same tween with the endpoints swapped.
        SpeedOmeterTween(speedOmeter_From, speedOmeter_To);
    }

    void CloseSpeedOmeter()
    {
        SpeedOmeterTween(speedOmeter_To, speedOmeter_From);
    }

    void SpeedOmeterTween(Transform from, Transform to)
    {
        speedOmeter.from = from;
        speedOmeter.to = to;
        // Rewinding before PlayForward makes each call start from the given from point, even
        // mid-tween.
        speedOmeter.ResetToBeginning();
        speedOmeter.PlayForward();
    }

    void InitIsSetting()
    {
        // Clears the toggle so the next settings click opens the screen again; handed to
        // UI_Setting with the other callbacks.
        isSettingUI = false;
    }

    public void UpdateBackTime(float bar)
    {
        // If GameTime were 60, a bar of 15 would give a fill of 0.25; the truncated bar then
        // drives the countdown text.
        backTimeImage.fillAmount = bar / GameDefine.GameTime;

        RemindTime((int)bar);
    }

    public void UpdateOil(float bar)
    {
        // Same ratio against GameDefine.OilTime; Init passes OilTime itself for a full bar.
        oilImage.fillAmount = bar / GameDefine.OilTime;
    }

    public void AddGold(string gold, Vector3 position)
    {
        // The floating gold text is delegated to the AddText component on carText.
        carText.GetComponent<AddText>().StartTween(gold, position);
    }

    public void InitBtnScale()
    {
        carText.GetComponent<AddText>().InitCarGold();
        forwardBtn.transform.localScale = Vector3.one;
        backBtn.transform.localScale = Vector3.one;
        leftBtn.transform.localScale = Vector3.one;
        rightBtn.transform.localScale = Vector3.one;
        settingBtn.transform.localScale = Vector3.one;
        recoveryBtn.transform.localScale = Vector3.one;
    }


    void InitHp()
    {
        //初始化生命值
        for (int i = 0; i < GameDefine.HpCount; i++)
        {
            // Each copy is parented to hp and activated explicitly.
            GameObject obj = Instantiate(cloneHp, hp);
            obj.SetActive(true);

            hpList.Add(obj.GetComponent<Image>());
        }
    }
    public void ShowHp(int hpCount)
    {
        // Every slot is hidden through zero alpha first; hpCount above hpList.Count throws
        // ArgumentOutOfRangeException in the second loop.
        for (int i = 0; i < hpList.Count; i++)
        {
            hpList[i].color = new Color(1, 1, 1, 0);
        }

        for (int i = 0; i < hpCount; i++)
        {
            hpList[i].sprite = useHp;
            hpList[i].color = new Color(1, 1, 1, 1);
        }
    }

    public void UpdateHp(int hpCount)
    {
        // Only sprites from index hpCount onward change, and visibility stays as is; e.g. with 3
        // slots, UpdateHp(1) keeps slot 0 full and marks slots 1 and 2 empty. Lower slots are not
        // restored, so refilling needs ShowHp.
        for (int i = hpCount; i < hpList.Count; i++)
        {
            hpList[i].sprite = noHp;
        }
    }

    public void UpdateDistance(float f)
    {
        // Distance travelled as a fraction of GameDefine.Distance; the Slider clamps the value to
        // its range.
        distanceImage.value = f / GameDefine.Distance;
    }

    void RecoveryCar()
    {
        // Ignored while settings are open or during cooldown; otherwise it recovers the car, turns
        // off raycasts on the overlay image and starts the rTime countdown.
        if (!isSettingUI && isRecovery)
        {
            GameManagers.Current.CarManager.RecoveryCar();
            IsRecoveryClick(false);
            isRecovery = false;
            rTime = recoveryTime;
        }
    }

    void RecoveryCD()
    {
        // Runs every frame: e.g. 1.5 s after a click, rTime is 1.5 and the fill is 0.5. Recovery
        // comes back on the first frame rTime is below zero; the last fill passed may be slightly
        // negative, which Image clamps to 0.
        if (!isRecovery)
        {
            if (rTime < 0)
            {
                isRecovery = true;
                IsRecoveryClick(true);
            }
            else
            {
                rTime -= Time.deltaTime;
                RecoveryEffect(rTime);
            }
        }
    }

    void RecoveryEffect(float f)
    {
        recoveryImage.fillAmount = f / recoveryTime;
    }

    void IsRecoveryClick(bool flag)
    {
        // Clicks during cooldown are rejected by the isRecovery check in RecoveryCar; this only
        // toggles the overlay's raycastTarget.
        recoveryImage.raycastTarget = flag;
    }

    void RemindTime(int time)
    {
        // Only truncated times 0 to 4 show the text, displaying one more: 3.7 gives 3 and shows
        // "4", and 4.9 shows "5". The int cast rounds toward zero, so -0.5 becomes 0 and still
        // shows "1"; 5 or more, or -1 and below, hides it.
        if (time < 5 && time >= 0)
        {
            RemindTimeTween();
            SetRemindTime(time + 1);
        }
        else
        {
            remindTimeText.gameObject.SetActive(false);
        }
    }

    void SetRemindTime(int time)
    {
        remindTimeText.text = time.ToString();
    }

    void RemindTimeTween()
    {
        //只调用一次
        if (isTween)
        {
            isTween = false;
            remindTimeText.gameObject.SetActive(true);
            TweenScale tsRT = remindTimeText.GetComponent<TweenScale>();
            TweenScale tsAC = alarmClock.GetComponent<TweenScale>();
            TweenRotation trAC = alarmClock.GetComponent<TweenRotation>();

            tsRT.ResetToBeginning();
            tsRT.PlayForward();

            tsAC.ResetToBeginning();
            tsAC.PlayForward();

            //表在大小变化结束以后开始摇摆
            tsAC.SetOnFinished(() =>
            {
                trAC.ResetToBeginning();
                trAC.PlayForward();
            });
        }
    }

    void InitRemindTime()
    {
        // Rewinds both scale tweens, disables the swing and resets the clock's rotation, so the
        // next countdown starts from rest.
        isTween = true;
        TweenScale tsRT = remindTimeText.GetComponent<TweenScale>();
        tsRT.ResetToBeginning();
        TweenScale tsAC = alarmClock.GetComponent<TweenScale>();
        tsAC.ResetToBeginning();
        TweenRotation trAC = alarmClock.GetComponent<TweenRotation>();
        trAC.enabled = false;
        alarmClock.localRotation = Quaternion.identity;
    }


}
