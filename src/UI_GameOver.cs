/*
 * Result screen for the end of a run: each time it is enabled it resets button scales, applies the
 * difficulty multiplier on a win, then shows the run's gold and adds it to the saved total. The
 * lobby and restart buttons fire their SetEvent callbacks once each. The coins button appears only
 * when AndroidSDK.INTERSTITIAL is "1" and credits GETGOLD after a successful ad.
 */
using UnityEngine;
using UnityEngine.UI;

class UI_GameOver : AUIBase
{
    private GameEvent onGoLobby;
    private GameEvent onReStart;

    private Text titleText;
    private Text goldText;
    private Button goLobbyBtn;
    private Button reStartBtn;
    private Button coinsBtn;
    private Text coinsCount;
    private GameObject reward;

    public void SetEvent(GameEvent goLobby, GameEvent reStart)
    {
        onGoLobby = goLobby;
        onReStart = reStart;
    }

    void GoLobby()
    {
        if (onGoLobby != null)
        {
            onGoLobby();
            //防止结束时调用多次UI
            onGoLobby = null;
        }
    }

    void ReStart()
    {
        if (onReStart != null)
        {
            onReStart();
            //防止结束时调用多次UI
            onReStart = null;
        }
    }

    void Awake()
    {
        titleText = transform.Find("Root/BG/Title").GetComponent<Text>();
        goldText = transform.Find("Root/BG/Gold/Text").GetComponent<Text>();
        goLobbyBtn = transform.Find("Root/BG/Grid/GoLobbyBtn").GetComponent<Button>();
        goLobbyBtn.onClick.AddListener(GoLobby);
        reStartBtn = transform.Find("Root/BG/Grid/ReStartBtn").GetComponent<Button>();
        reStartBtn.onClick.AddListener(ReStart);
        coinsBtn = transform.Find("Root/BG/Grid/CoinsBtn").GetComponent<Button>();
        coinsBtn.onClick.AddListener(GetCoins);
        coinsCount = coinsBtn.transform.Find("Text").GetComponent<Text>();

        reward = transform.Find("Root/BG/Reward").gameObject;

        // The label shows the GETGOLD string with a plus sign in front.
        coinsBtn.gameObject.SetActive(AndroidSDK.INTERSTITIAL.Equals("1"));
        coinsCount.text = "+" + AndroidSDK.GETGOLD;
    }

    void OnEnable()
    {
        // Order matters: Reward must scale GameGold before UpdateGold shows it and adds it to
        // GameSave.Instance.Gold. Each activation adds it again.
        InitBtnScale();
        Reward();
        UpdateGold();
    }

    void InitBtnScale()
    {
        goLobbyBtn.transform.localScale = Vector3.one;
        reStartBtn.transform.localScale = Vector3.one;
        coinsBtn.transform.localScale = Vector3.one;
    }

    void UpdateGold()
    {
        goldText.text = GameManagers.Current.GameGold.ToString();
        GameSave.Instance.Gold += GameManagers.Current.GameGold;
    }

    void GetCoins()
    {
        AndroidSDK.Instance.Call_ShowInterstitialAd(InterstitialAd_CallBack);
    }

    void VideoAd_CallBack(bool flag)
    {
        // A successful result credits the gold directly; otherwise it falls back to an
        // interstitial with the crediting callback. isPause is set in both cases.
        if (flag)
        {
            InterstitialAd_CallBack(flag);
        }
        else
        {
            AndroidSDK.Instance.Call_ShowInterstitialAd(InterstitialAd_CallBack);
        }

        AndroidSDK.Instance.isPause = true;
    }
    void InterstitialAd_CallBack(bool flag)
    {
        // Gold is credited only on success; GETGOLD must parse as an int, or int.Parse throws.
        if (flag)
        {
            GameSave.Instance.Gold += int.Parse(AndroidSDK.GETGOLD);
        }
    }

    void Reward()
    {
        // A win multiplies GameGold by the level's factor and truncates; e.g. a factor of 1.5
        // turns 25 into 37. Any other difficulty keeps it unchanged.
        if (GameManagers.Current.IsWin())
        {
            titleText.text = "胜利!";
            reward.SetActive(true);

            switch (GameSave.Instance.Difficulty)
            {
                case GameDifficulty.Low:
                    GameManagers.Current.GameGold = (int)(GameManagers.Current.GameGold * GameDefine.reward_Low);
                    break;
                case GameDifficulty.High:
                    GameManagers.Current.GameGold = (int)(GameManagers.Current.GameGold * GameDefine.reward_High);
                    break;
                default:
                    break;
            }
        }
        else
        {
            titleText.text = "结束!";
            reward.SetActive(false);
        }
    }



}
