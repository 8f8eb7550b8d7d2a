/*
 * Runs car selection: the player steps through seven cars in a loop, sees each one's stats and
 * lock state, buys locked cars with saved gold, and confirms a car to move on. Init copies the
 * saved unlock flags into carUnlock and starts at the saved car. Every page change updates
 * carIndex, plays or stops the radio clip, refreshes the buttons and asks the scene manager to
 * show that car model. Purchases write gold and the unlock list straight back to GameSave. The
 * select callback fires once, until SetEvent arms it again.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

class UI_SelectCar : AUIBase
{
    /// <summary>
    /// Per-car settings edited in the Inspector; configs is indexed by car index, so it needs an
    /// entry for each index from 0 to 6.
    /// </summary>
    [System.Serializable]
    public class CarInfo
    {
        /// <summary>
        /// Price in gold to unlock the car.
        /// </summary>
        public int carGold;
    }

    private GameEvent<int> onSelectMap;

    private Text goldText;

    // 解锁金币
    private GameObject unlockGold;
    private Text unlockGoldText;
    private GameObject unlockImage;

    private Button lastBtn;
    private Button nextBtn;
    private Button coinsBtn;
    private Button backBtn;
    private Button selectBtn;
    private Button buyBtn;
    private Button settingBtn;
    private Button difficultyBtn;

    private CarAttribute attribute;

    // 属性
    private Text maxSpeedText;
    private Text powerText;
    private Text hpText;

    public AudioClip policeRadio;

    public CarInfo[] configs;
    private int carIndex;
    /// <summary>
    /// Working copy of the saved unlock flags, one per car index; BuyCar writes it back to GameSave
    /// after each purchase.
    /// </summary>
    private List<bool> carUnlock;

    public void SetEvent(GameEvent<int> selectMap)
    {
        onSelectMap = selectMap;
    }

    private void GoSelectMap(int carId)
    {
        if (onSelectMap != null)
        {
            onSelectMap(carId);
            onSelectMap = null;
        }
    }

    // Use this for initialization
    void Awake()
    {
        goldText = transform.Find("Root/Gold/Text").GetComponent<Text>();

        unlockGold = transform.Find("Root/UnlockGold").gameObject;
        unlockGoldText = unlockGold.transform.Find("Text").GetComponent<Text>();
        unlockImage = transform.Find("Root/Unlock").gameObject;

        lastBtn = transform.Find("Root/LastBtn").GetComponent<Button>();
        lastBtn.onClick.AddListener(LastPage);
        nextBtn = transform.Find("Root/NextBtn").GetComponent<Button>();
        nextBtn.onClick.AddListener(NextPage);

        selectBtn = transform.Find("Root/SelectBtn").GetComponent<Button>();
        selectBtn.onClick.AddListener(SelectCar);

        buyBtn = transform.Find("Root/BuyBtn").GetComponent<Button>();
        buyBtn.onClick.AddListener(BuyCar);

        coinsBtn = transform.Find("Root/CoinsBtn").GetComponent<Button>();
        coinsBtn.onClick.AddListener(GetCoins);

        backBtn = transform.Find("Root/BackBtn").GetComponent<Button>();
        backBtn.onClick.AddListener(Back);

        settingBtn = transform.Find("Root/SettingBtn").GetComponent<Button>();
        settingBtn.onClick.AddListener(SettingUI);

        attribute = transform.Find("Root/Attribute").GetComponent<CarAttribute>();

        // The coins button is shown only when AndroidSDK.INTERSTITIAL equals the string "1".
        coinsBtn.gameObject.SetActive(AndroidSDK.INTERSTITIAL.Equals("1"));
    }

    public void Init()
    {
        UpdateGold();
        // A new list is built, so changes here reach the save only when BuyCar assigns it back.
        carUnlock = new List<bool>(GameSave.Instance.CarUnlock);
        carIndex = GameSave.Instance.SelectCarId;
        ShowCarInfo();
        GameManagers.Current.UISceneManager.CreateCar(carIndex);
        attribute.Init();
        // Hands the attribute panel UpdateGold as its callback, so it can refresh this screen's
        // gold label.
        attribute.SetEvent(new GameEvent(UpdateGold));

        InitBtnScale();
    }

    private void InitBtnScale()
    {
        lastBtn.transform.localScale = Vector3.one;
        nextBtn.transform.localScale = Vector3.one;
        coinsBtn.transform.localScale = Vector3.one;
        selectBtn.transform.localScale = Vector3.one;
        buyBtn.transform.localScale = Vector3.one;
        backBtn.transform.localScale = Vector3.one;
        settingBtn.transform.localScale = Vector3.one;
        attribute.InitBtnScale();
    }

    private void UpdateGold()
    {
        goldText.text = GameSave.Instance.Gold.ToString();
    }

    private void ShowCarInfo()
    {
        InitBtnScale();
        // Unlocked cars show the select button; locked ones show the buy button, the lock image
        // and the price instead.
        selectBtn.gameObject.SetActive(carUnlock[carIndex]);
        buyBtn.gameObject.SetActive(!carUnlock[carIndex]);
        unlockImage.SetActive(!carUnlock[carIndex]);
        unlockGold.SetActive(!carUnlock[carIndex]);
        unlockGoldText.text = configs[carIndex].carGold.ToString();
        AttributeInfo();
    }

    private void SelectCar()
    {
        CloseTipsUI();
        // The callback runs before SelectCarId is saved, so it gets the index as a parameter
        // rather than from the save.
        GoSelectMap(carIndex);
        GameSave.Instance.SelectCarId = carIndex;
    }

    private void BuyCar()
    {
        // Gold equal to the price is enough and leaves zero. Example: with 500 gold and a price of
        // 800 the purchase is skipped and the tip reports 300 missing.
        if (GameSave.Instance.Gold >= configs[carIndex].carGold)
        {
            GameSave.Instance.Gold -= configs[carIndex].carGold;
            carUnlock[carIndex] = true;
            GameSave.Instance.CarUnlock = carUnlock;
            ShowCarInfo();
            UpdateGold();
        }
        else
        {
            UI_Tips ui = UIManager.Instance.GetUI("UI_Tips", true) as UI_Tips;
            // The message says the current gold is not enough, then, after a blank line, how much
            // gold is missing.
            ui.ShowText("当前金币不足" + "\n\n缺少" + (configs[carIndex].carGold - GameSave.Instance.Gold) + "金币");
        }
    }

    private void LastPage()
    {
        CloseTipsUI();
        // Steps back through indexes 0 to 6, wrapping from 0 to 6.
        if (carIndex - 1 >= 0)
        {
            carIndex -= 1;
        }
        else
        {
            carIndex = GameDefine.CarCount - 1;
        }
        PlaySound(carIndex);
        ShowCarInfo();
        GameManagers.Current.UISceneManager.CreateCar(carIndex);
    }

    private void NextPage()
    {
        CloseTipsUI();
        // Steps forward, wrapping from 6 to 0, so the seven cars form a loop.
        if (carIndex + 1 < GameDefine.CarCount)
        {
            carIndex += 1;
        }
        else
        {
            carIndex = 0;
        }
        PlaySound(carIndex);
        ShowCarInfo();
        GameManagers.Current.UISceneManager.CreateCar(carIndex);
    }

    private void OpenCoinsUI()
    {
        CloseTipsUI();
        UIManager.Instance.GetUI("UI_GetCoins", true);
    }

    // 获取金币
    private void GetCoins()
    {
        CloseTipsUI();
        // The ad callback adds the reward only when it reports success.
        AndroidSDK.Instance.Call_ShowInterstitialAd(InterstitialAd_CallBack);
    }

    // 观看视频后回調
    private void VideoAd_CallBack(bool flag)
    {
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

    // 插屏广告回调
    private void InterstitialAd_CallBack(bool flag)
    {
        if (flag)
        {
            // The reward amount is AndroidSDK.GETGOLD parsed as an integer; a non-numeric value
            // makes int.Parse throw.
            GameSave.Instance.Gold += int.Parse(AndroidSDK.GETGOLD);
            UpdateGold();
        }
    }

    private void CloseTipsUI()
    {
        if (UIManager.Instance.IsOpened("UI_Tips"))
        {
            UIManager.Instance.CloseUI("UI_Tips");
        }
    }

    private void Back()
    {
        CloseTipsUI();
    }

    private void PlaySound(int carId)
    {
        // Car indexes 2 and 3 play the police radio clip; any other index calls StopSound.
        if (carId == 2 || carId == 3)
        {
            GameManagers.Current.SoundManager.PlaySound(policeRadio);
        }
        else
        {
            GameManagers.Current.SoundManager.StopSound();
        }
    }

    private void SettingUI()
    {
        var setting = UIManager.Instance.GetUI("UI_Setting", true) as UI_Setting;
        setting.IsShowGameNode(false);
    }

    private void AttributeInfo()
    {
        attribute.ShowInfo(carIndex);
    }
}
