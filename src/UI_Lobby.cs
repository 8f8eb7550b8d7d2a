/*
 * Runs the lobby panel. Awake finds the gold label and buttons by fixed child paths and wires
 * Start, Settings and Exit to their handlers. The owner calls Init to show the saved gold and
 * SetEvent to arm the start callback. That callback fires once and is then cleared, so further
 * taps do nothing until SetEvent is called again.
 */
using UnityEngine;

using UnityEngine.UI;

class UI_Lobby : AUIBase
{
    private GameEvent onSelectMap;

    private Text goldText;
    private Button startBtn;
    private Button settingBtn;
    private Button difficultyBtn;
    private Button exitBtn;

    public void SetEvent(GameEvent selectMap)
    {
        this.onSelectMap = selectMap;
    }

    private void GoSelectMap()
    {
        if (onSelectMap != null)
        {
            onSelectMap();
            onSelectMap = null;
        }
    }

    // Use this for initialization
    void Awake()
    {
        goldText = transform.Find("Root/Gold/Text").GetComponent<Text>();

        startBtn = transform.Find("Root/StartBtn").GetComponent<Button>();
        startBtn.onClick.AddListener(GoSelectMap);

        settingBtn = transform.Find("Root/SettingBtn").GetComponent<Button>();
        settingBtn.onClick.AddListener(SettingUI);

        difficultyBtn = transform.Find("Root/DifficultyBtn").GetComponent<Button>();
        difficultyBtn.onClick.AddListener(() => JudgeUI("UI_Difficulty"));

        exitBtn = transform.Find("Root/ExitBtn").GetComponent<Button>();
        exitBtn.onClick.AddListener(Exit);
    }

    private void OnEnable()
    {
        // Each time the panel is shown, the buttons start at scale 1, whatever scale they were
        // left at.
        InitBtnScale();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init()
    {
        UpdateGold();
    }

    private void UpdateGold()
    {
        goldText.text = GameSave.Instance.Gold.ToString();
    }

    private void SettingUI()
    {
        // Opens the shared settings panel on top with its in-game node hidden, which shows its
        // mask so a tap outside closes it.
        var setting = UIManager.Instance.GetUI("UI_Setting", true) as UI_Setting;
        setting.IsShowGameNode(false);
    }

    private void InitBtnScale()
    {
        startBtn.transform.localScale = Vector3.one;
        settingBtn.transform.localScale = Vector3.one;
    }

    private void OpenUI(bool isShow, string ui, string closeUi)
    {
        if (isShow)
        {
            UIManager.Instance.GetUI(ui, true);
        }
        else
        {
            UIManager.Instance.CloseUI(closeUi);
        }
    }

    private void JudgeUI(string ui)
    {
        OpenUI(!UIManager.Instance.IsOpened(ui), ui, ui);
    }

    private void Exit()
    {
        Application.Quit();
    }
}
