/*
 * Shows one car's three upgradeable attributes (max speed, power, HP), each with its level,
 * maximum level, current value and the gold price of the next level, all read from
 * GameManagers.Current.CarManager for the car passed to ShowInfo. A level-up press checks
 * GameSave.Instance.Gold against the price, takes the gold, raises the updateGold event, asks
 * CarManager to raise the level and then reads everything back to redraw. ShowInfo(int) must run
 * before any button is pressed, because it sets the car id that every lookup uses. Tapping the
 * mask hides the panel and raises the onShow event with true.
 */
using UnityEngine;
using UnityEngine.UI;

class CarAttribute : AUIBase
{
    /// <summary>
    /// Raised after every purchase so that listeners can refresh the gold shown elsewhere; it may
    /// be null, and then nothing is raised.
    /// </summary>
    private GameEvent updateGold;
    /// <summary>
    /// Raised with true by CloseUI; it stays null when the one-argument SetEvent is used.
    /// </summary>
    private GameEvent<bool> onShow;
    private Button mask;

    /// <summary>
    /// Key into CarManager.attributeLv and attributeInfo; set only by ShowInfo(int).
    /// </summary>
    private int carId;

    private Text maxSpeedText;
    private Button maxSpeedBtn;
    private Text maxSpeedGoldText;
    private GameObject maxSpeedNoUp;
    private int speedLv;
    private int speedLvMax;
    private float speedLvValue;
    /// <summary>
    /// Price of the next level, or of the last level once the attribute is at its maximum; the
    /// LevelUp handlers charge this value.
    /// </summary>
    private int speedLvGold;
    private float speed;

    private Text powerText;
    private Button powerBtn;
    private Text powerGoldText;
    private GameObject powerNoUp;
    private int powerLv;
    private int powerLvMax;
    private float powerLvValue;
    private int powerLvGold;
    private float power;

    private Text hpText;
    private Button hpBtn;
    private Text hpGoldText;
    private GameObject hpNoUp;
    private int hpLv;
    private int hpLvMax;
    private int hpLvValue;
    private int hpLvGold;
    private float hp;

    public void SetEvent(GameEvent<bool> show, GameEvent gold)
    {
        onShow = show;
        updateGold = gold;
    }

    public void SetEvent(GameEvent gold)
    {
        // With no show event, closing the panel raises nothing.
        SetEvent(null, gold);
    }

    void GoShow(bool flag)
    {
        if (onShow != null)
        {
            onShow(flag);
        }
    }

    void UpdateGold()
    {
        if (updateGold != null)
        {
            updateGold();
        }
    }

    /// <summary>
    /// Controls are found by fixed child paths, so renaming or moving an object in the panel's
    /// hierarchy breaks this lookup.
    /// </summary>
    void Awake()
    {
        mask = transform.Find("Mask").GetComponent<Button>();
        mask.onClick.AddListener(CloseUI);

        maxSpeedText = transform.Find("Root/BG/MaxSpeed/Content").GetComponent<Text>();
        maxSpeedBtn = transform.Find("Root/BG/MaxSpeed/LevelUp").GetComponent<Button>();
        maxSpeedBtn.onClick.AddListener(MaxSpeedLevelUp);
        maxSpeedGoldText = maxSpeedBtn.transform.Find("Text").GetComponent<Text>();
        maxSpeedNoUp = transform.Find("Root/BG/MaxSpeed/NoUp").gameObject;

        powerText = transform.Find("Root/BG/Power/Content").GetComponent<Text>();
        powerBtn = transform.Find("Root/BG/Power/LevelUp").GetComponent<Button>();
        powerBtn.onClick.AddListener(PowerLevelUp);
        powerGoldText = powerBtn.transform.Find("Text").GetComponent<Text>();
        powerNoUp = transform.Find("Root/BG/Power/NoUp").gameObject;

        hpText = transform.Find("Root/BG/HP/Content").GetComponent<Text>();
        hpBtn = transform.Find("Root/BG/HP/LevelUp").GetComponent<Button>();
        hpBtn.onClick.AddListener(HPLevelUp);
        hpGoldText = hpBtn.transform.Find("Text").GetComponent<Text>();
        hpNoUp = transform.Find("Root/BG/HP/NoUp").gameObject;
    }

    public void Init()
    {
        gameObject.SetActive(true);
    }

    public void InitBtnScale()
    {
        maxSpeedBtn.transform.localScale = Vector3.one;
        powerBtn.transform.localScale = Vector3.one;
        hpBtn.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// The button states are set here and not in the parameterless ShowInfo, because that overload
    /// only rereads the values and text.
    /// </summary>
    public void ShowInfo(int carId)
    {
        this.carId = carId;

        ShowInfo();

        ShowLevelBtn(maxSpeedBtn.gameObject, maxSpeedNoUp, speedLv, speedLvMax);
        ShowLevelBtn(powerBtn.gameObject, powerNoUp, powerLv, powerLvMax);
        ShowLevelBtn(hpBtn.gameObject, hpNoUp, hpLv, hpLvMax);
    }

    void ShowInfo()
    {
        speedLv = GameManagers.Current.CarManager.attributeLv[carId][AttributeType.Speed];
        speedLvMax = GameManagers.Current.CarManager.attributeInfo[carId].speedLvMax;
        speedLvValue = GameManagers.Current.CarManager.attributeInfo[carId].speedLvValue;
        // The price table is indexed by the current level, so it needs at least LvMax entries. For
        // example, at level 2 of 5 the price comes from entry 2; at level 5 it comes from entry 4,
        // so the label still shows a number while the button is hidden.
        if (!IsMaxLevel(speedLv, speedLvMax))
        {
            speedLvGold = GameManagers.Current.CarManager.attributeInfo[carId].speedLvGold[speedLv].gold;
        }
        else
        {
            speedLvGold = GameManagers.Current.CarManager.attributeInfo[carId].speedLvGold[speedLvMax - 1].gold;
        }
        speed = GameManagers.Current.CarManager.GetMaxSpeedById(carId);

        maxSpeedText.text = "Lv." + speedLv + " / " + speedLvMax + "     " + "最大速度 : " + speed;
        maxSpeedGoldText.text = speedLvGold.ToString();

        powerLv = GameManagers.Current.CarManager.attributeLv[carId][AttributeType.Power];
        powerLvMax = GameManagers.Current.CarManager.attributeInfo[carId].powerLvMax;
        powerLvValue = GameManagers.Current.CarManager.attributeInfo[carId].powerLvValue;
        if (!IsMaxLevel(powerLv, powerLvMax))
        {
            powerLvGold = GameManagers.Current.CarManager.attributeInfo[carId].powerLvGold[powerLv].gold;
        }
        else
        {
            powerLvGold = GameManagers.Current.CarManager.attributeInfo[carId].powerLvGold[powerLvMax - 1].gold;
        }
        power = GameManagers.Current.CarManager.GetPowerById(carId);

        powerText.text = "Lv." + powerLv + " / " + powerLvMax + "     " + "加速度 : " + power;
        powerGoldText.text = powerLvGold.ToString();

        hpLv = GameManagers.Current.CarManager.attributeLv[carId][AttributeType.HP];
        hpLvMax = GameManagers.Current.CarManager.attributeInfo[carId].hpLvMax;
        hpLvValue = GameManagers.Current.CarManager.attributeInfo[carId].hpLvValue;
        if (!IsMaxLevel(hpLv, hpLvMax))
        {
            hpLvGold = GameManagers.Current.CarManager.attributeInfo[carId].hpLvGold[hpLv].gold;
        }
        else
        {
            hpLvGold = GameManagers.Current.CarManager.attributeInfo[carId].hpLvGold[hpLvMax - 1].gold;
        }
        hp = GameManagers.Current.CarManager.GetHPById(carId);

        hpText.text = "Lv." + hpLv + " / " + hpLvMax + "     " + "生命值 : " + hp;
        hpGoldText.text = hpLvGold.ToString();
    }

    void MaxSpeedLevelUp()
    {
        // Gold is taken before the level is raised. ShowInfo then reads the new level back, so
        // speedLvGold becomes the price of the following level.
        if (IsLevelUp(speedLvGold))
        {
            GameSave.Instance.Gold -= speedLvGold;
            UpdateGold();
            GameManagers.Current.CarManager.UpdateAttributeLv(GameManagers.Current.CarManager.attributeLv[carId], AttributeType.Speed, carId);
            ShowInfo();

            // This runs after ShowInfo so that it uses the refreshed speedLv; reaching the maximum
            // swaps the button for the NoUp marker.
            ShowLevelBtn(maxSpeedBtn.gameObject, maxSpeedNoUp, speedLv, speedLvMax);
        }
        else
        {
            Tips();
        }
    }
    void PowerLevelUp()
    {
        if (IsLevelUp(powerLvGold))
        {
            GameSave.Instance.Gold -= powerLvGold;
            UpdateGold();
            GameManagers.Current.CarManager.UpdateAttributeLv(GameManagers.Current.CarManager.attributeLv[carId], AttributeType.Power, carId);
            ShowInfo();

            ShowLevelBtn(powerBtn.gameObject, powerNoUp, powerLv, powerLvMax);
        }
        else
        {
            Tips();
        }
    }
    void HPLevelUp()
    {
        if (IsLevelUp(hpLvGold))
        {
            GameSave.Instance.Gold -= hpLvGold;
            UpdateGold();
            GameManagers.Current.CarManager.UpdateAttributeLv(GameManagers.Current.CarManager.attributeLv[carId], AttributeType.HP, carId);
            ShowInfo();

            ShowLevelBtn(hpBtn.gameObject, hpNoUp, hpLv, hpLvMax);
        }
        else
        {
            Tips();
        }
    }

    /// <summary>
    /// Having exactly the price is enough: with 100 gold and a price of 100 the upgrade goes
    /// through and leaves 0.
    /// </summary>
    bool IsLevelUp(int gold)
    {
        if (GameSave.Instance.Gold < gold)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    void ShowLevelBtn(GameObject up, GameObject noUp, int level, int maxLevel)
    {
        // Exactly one of the two objects is visible at a time.
        up.SetActive(!IsMaxLevel(level, maxLevel));
        noUp.SetActive(IsMaxLevel(level, maxLevel));
    }

    /// <summary>
    /// A level at or above the maximum counts as maxed, so a level past the maximum also hides the
    /// button.
    /// </summary>
    bool IsMaxLevel(int level, int maxLevel)
    {
        if (maxLevel > level)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    void Tips()
    {
        // The cast assumes that the object registered as "UI_Tips" is a UI_Tips panel.
        UI_Tips ui_tips = (UI_Tips)UIManager.Instance.GetUI("UI_Tips", true);
        ui_tips.ShowText("金币不足");
    }

    void CloseUI()
    {
        // The panel is hidden before the show event fires, so listeners see it already inactive.
        gameObject.SetActive(false);
        GoShow(true);
    }
}
