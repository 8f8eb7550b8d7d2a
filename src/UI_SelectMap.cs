/*
 * Runs the map choice screen: a normal (day) map and a hard (night) map, each labelled with its
 * reward multiplier, plus a back button. SetEvent supplies a start-game callback that takes the
 * map flag and a back-to-car callback. Picking a map passes true for day or false for night and
 * saves the matching difficulty.
 */
using UnityEngine;
using UnityEngine.UI;

class UI_SelectMap : AUIBase
{
    private GameEvent<bool> onGame;
    private GameEvent onSelectCar;

    private Text title;
    private Text goldText;
    private GameObject selectMap;
    private Button dayBtn;
    private Text dayText;
    private Button nightBtn;
    private Text nightText;
    private Button mapTypeBtn;
    private Button backBtn;

    public void SetEvent(GameEvent<bool> game, GameEvent selectCar)
    {
        onGame = game;
        onSelectCar = selectCar;
    }

    /// <summary>
    /// One-shot: the callback is cleared after use, so repeated taps on back go no further until
    /// SetEvent is called again.
    /// </summary>
    private void GoSelectCar()
    {
        if (onSelectCar != null)
        {
            onSelectCar();
            onSelectCar = null;
        }
    }

    private void GoGame(bool dayOrNight)
    {
        if (onGame != null)
        {
            onGame(dayOrNight);
            onGame = null;
        }
    }

    // Use this for initialization
    void Awake()
    {
        title = transform.Find("Root/Title").GetComponent<Text>();
        goldText = transform.Find("Root/Gold/Text").GetComponent<Text>();

        selectMap = transform.Find("Root/SelectMap").gameObject;
        dayBtn = selectMap.transform.Find("DayBtn").GetComponent<Button>();
        dayBtn.onClick.AddListener(SelectDayMap);
        dayText = dayBtn.transform.Find("Text").GetComponent<Text>();
        nightBtn = selectMap.transform.Find("NightBtn").GetComponent<Button>();
        nightBtn.onClick.AddListener(SelectNightMap);
        nightText = nightBtn.transform.Find("Text").GetComponent<Text>();

        backBtn = transform.Find("Root/BackBtn").GetComponent<Button>();
        backBtn.onClick.AddListener(Back);

        InitText();
    }

    public void Init()
    {
        UpdateGold();
        InitBtnScale();
    }

    private void InitBtnScale()
    {
        dayBtn.transform.localScale = Vector3.one;
        nightBtn.transform.localScale = Vector3.one;
        backBtn.transform.localScale = Vector3.one;
    }

    // 初始化按钮文本
    private void InitText()
    {
        // The labels read difficulty normal with a 1.5 times clear reward and difficulty hard with
        // 2 times; the floats print as "1.5" and "2".
        dayText.text = "难度: 普通\n" + "通关奖励: " + GameDefine.reward_Low + "倍";
        nightText.text = "难度: 困难\n" + "通关奖励: " + GameDefine.reward_High + "倍";
    }

    private void UpdateGold()
    {
        goldText.text = GameSave.Instance.Gold.ToString();
    }
    private void SelectDayMap()
    {
        // The start callback runs before Difficulty is saved, so anything it reads from GameSave
        // at that moment still sees the previous difficulty.
        GoGame(true);
        GameSave.Instance.Difficulty = GameDifficulty.Low;
    }

    private void SelectNightMap()
    {
        GoGame(false);
        GameSave.Instance.Difficulty = GameDifficulty.High;
    }

    private void Back()
    {
        GoSelectCar();
    }
}
