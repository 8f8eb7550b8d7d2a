/*
 * Lets the player pick a difficulty stored in GameSave.Instance.Difficulty: Awake wires the three
 * buttons, and Start and each Low or High click redraw which buttons and "Enabled" markers are
 * visible from the saved value.
 */
using UnityEngine;
using UnityEngine.UI;

class UI_Difficulty : AUIBase
{

    private Button lowBtn;
    private GameObject lowEnabled;
    private Button medBtn;
    private GameObject medEnabled;
    private Button highBtn;
    private GameObject highEnabled;

    /// <summary>
    /// Each button sits under its own node next to a sibling "Enabled" marker; if a path is not
    /// found, Find returns null and the GetComponent call throws.
    /// </summary>
    void Awake()
    {
        lowBtn = transform.Find("Root/BG/LowBtn/LowBtn").GetComponent<Button>();
        lowEnabled = transform.Find("Root/BG/LowBtn/Enabled").gameObject;
        lowBtn.onClick.AddListener(Low);

        medBtn = transform.Find("Root/BG/MedBtn/MedBtn").GetComponent<Button>();
        medEnabled = transform.Find("Root/BG/MedBtn/Enabled").gameObject;
        medBtn.onClick.AddListener(Med);

        highBtn = transform.Find("Root/BG/HighBtn/HighBtn").GetComponent<Button>();
        highEnabled = transform.Find("Root/BG/HighBtn/Enabled").gameObject;
        highBtn.onClick.AddListener(High);
    }

    void Start()
    {
        ShowDifficultyBtn();
    }

    void ShowDifficultyBtn()
    {
        // The chosen level's button is hidden and its marker shown, while the other buttons stay
        // visible; e.g. Low turns the low marker on and the medium and high buttons on. Any other
        // value leaves the nodes as they are.
        switch (GameSave.Instance.Difficulty)
        {
            case GameDifficulty.Low:
                ShowBtnNode(false, true, true, false, true, false);
                break;
            case GameDifficulty.High:
                ShowBtnNode(true, false, true, false, false, true);
                break;
            default:
                break;
        }
    }

    void Low()
    {
        GameSave.Instance.Difficulty = GameDifficulty.Low;
        ShowDifficultyBtn();
    }
    void Med()
    {

    }
    void High()
    {
        GameSave.Instance.Difficulty = GameDifficulty.High;
        ShowDifficultyBtn();
    }

    /// <summary>
    /// Arguments come in button/marker pairs per level, in the order low, medium, high.
    /// </summary>
    void ShowBtnNode(bool lowB, bool lowE, bool medB, bool medE, bool highB, bool highE)
    {
        lowBtn.gameObject.SetActive(lowB);
        lowEnabled.SetActive(lowE);
        medBtn.gameObject.SetActive(medB);
        medEnabled.SetActive(medE);
        highBtn.gameObject.SetActive(highB);
        highEnabled.SetActive(highE);
    }

}
