/*
 * Runs the settings panel used in both lobby and game. It switches control between keypad and
 * tilt, toggles music, and in game offers restart, continue and return to lobby. Sound is turned
 * off while the panel is enabled and set back to the saved music flag when it is disabled. Choices
 * are written to GameSave and the buttons are redrawn from it, and mode changes and closing are
 * reported through callbacks set by SetEvent.
 */
using UnityEngine;
using UnityEngine.UI;

class UI_Setting : AUIBase
{
    private GameEvent onReStart;
    private GameEvent onLobby;
    private GameEvent keypadOrTilt;
    private GameEvent isSetting;

    private Button keypadBtn;
    private GameObject keypadEnabled;
    private Button tiltBtn;
    private GameObject tiltEnabled;
    private Button musicBtn;
    private Button muteBtn;
    private GameObject gameNode;
    private Button reStartBtn;
    private Button continueBtn;
    private Button goLobbyBtn;
    private Button mask;

    /// <summary>
    /// Restart and lobby callbacks are replaced on every call, but the mode and settings callbacks
    /// are kept from the first call that supplies them; later values for those two are ignored.
    /// </summary>
    public void SetEvent(GameEvent reStart, GameEvent lobby, GameEvent keypadOrTilt, GameEvent isSetting)
    {
        this.onReStart = reStart;
        this.onLobby = lobby;

        if (this.keypadOrTilt == null)
            this.keypadOrTilt = keypadOrTilt;
        if (this.isSetting == null)
            this.isSetting = isSetting;
    }

    /// <summary>
    /// Restart and lobby are one-shot and cleared after firing, while the mode and settings
    /// callbacks stay armed and fire on every use.
    /// </summary>
    private void ReStart()
    {
        if (onReStart != null)
        {
            onReStart();
            onReStart = null;
        }
    }

    private void GoLobby()
    {
        if (onLobby != null)
        {
            onLobby();
            onLobby = null;
        }
    }

    private void KeypadOrTilt()
    {
        if (keypadOrTilt != null)
        {
            keypadOrTilt();
        }
    }

    private void IsSetting()
    {
        if (isSetting != null)
        {
            isSetting();
        }
    }


    // Use this for initialization
    void Awake()
    {
        keypadBtn = transform.Find("Root/BG/KeypadBtn/KeypadBtn").GetComponent<Button>();
        keypadEnabled = transform.Find("Root/BG/KeypadBtn/Enabled").gameObject;
        keypadBtn.onClick.AddListener(Keypad);
        tiltBtn = transform.Find("Root/BG/TiltBtn/TiltBtn").GetComponent<Button>();
        tiltEnabled = transform.Find("Root/BG/TiltBtn/Enabled").gameObject;
        tiltBtn.onClick.AddListener(Tilt);
        musicBtn = transform.Find("Root/BG/MusicBtn/MusicBtn").GetComponent<Button>();
        muteBtn = transform.Find("Root/BG/MusicBtn/MuteBtn").GetComponent<Button>();
        musicBtn.onClick.AddListener(MusicOnClick);
        muteBtn.onClick.AddListener(MusicOnClick);

        gameNode = transform.Find("Root/BG/GameNode").gameObject;
        reStartBtn = gameNode.transform.Find("ReStartBtn").GetComponent<Button>();
        reStartBtn.onClick.AddListener(ReStartGame);
        continueBtn = gameNode.transform.Find("ContinueBtn").GetComponent<Button>();
        continueBtn.onClick.AddListener(ContinueGame);
        goLobbyBtn = gameNode.transform.Find("GoLobbyBtn").GetComponent<Button>();
        goLobbyBtn.onClick.AddListener(GoLobbyGame);

        mask = transform.Find("Mask").GetComponent<Button>();
        mask.onClick.AddListener(CloseUI);
    }

    private void OnEnable()
    {
        // On first opening this passes false, then Start calls ShowMusicBtn, which applies the
        // saved music flag again if the game is not paused.
        GameManagers.Current.SoundManager.OpenSound(false);
        InitBtnScale();
    }

    // Use this for initialization
    void Start()
    {
        // Start runs only once, after the first enable, so later openings show the buttons as last
        // drawn by clicks here.
        KeypadIsTilt();
        ShowMusicBtn();
    }

    private void OnDisable()
    {
        GameManagers.Current.SoundManager.OpenSound(GameSave.Instance.IsMusic);
    }

    private void InitBtnScale()
    {
        musicBtn.transform.localScale = Vector3.one;
        muteBtn.transform.localScale = Vector3.one;
        reStartBtn.transform.localScale = Vector3.one;
        continueBtn.transform.localScale = Vector3.one;
        goLobbyBtn.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Passing true shows the restart, continue and lobby buttons and hides the mask; false does
    /// the reverse, so outside the game a tap on the mask closes the panel.
    /// </summary>
    public void IsShowGameNode(bool flag)
    {
        gameNode.SetActive(flag);
        mask.gameObject.SetActive(!flag);
    }

    // 显示是键盘或者重力感应
    private void KeypadIsTilt()
    {
        // Example: with keypad saved, the keypad button is hidden and its Enabled marker shown,
        // while the tilt button shows and its marker hides; tilt gives the reverse.
        bool isKeypad = GameSave.Instance.KeypadOrTilt;
        keypadBtn.gameObject.SetActive(!isKeypad);
        keypadEnabled.gameObject.SetActive(isKeypad);
        tiltBtn.gameObject.SetActive(isKeypad);
        tiltEnabled.gameObject.SetActive(!isKeypad);
    }

    private void Keypad()
    {
        GameSave.Instance.KeypadOrTilt = true;
        KeypadIsTilt();
        KeypadOrTilt();
    }

    private void Tilt()
    {
        GameSave.Instance.KeypadOrTilt = false;
        KeypadIsTilt();
        KeypadOrTilt();
    }

    // 显示开关按钮
    private void ShowMusicBtn()
    {
        bool isMusic = GameSave.Instance.IsMusic;
        musicBtn.gameObject.SetActive(isMusic);
        muteBtn.gameObject.SetActive(!isMusic);

        // While paused, the sound stays as OnEnable set it; otherwise the saved music flag is
        // applied at once.
        if (!TimeScale.Pause)
        {
            GameManagers.Current.SoundManager.OpenSound(isMusic);
        }
    }

    private void MusicOnClick()
    {
        GameSave.Instance.IsMusic = !GameSave.Instance.IsMusic;

        ShowMusicBtn();
    }

    private void ContinueGame()
    {
        // Unpauses time and reports before hiding; the hide triggers OnDisable, which restores
        // sound from the saved flag.
        TimeScale.Pause = false;
        IsSetting();
        gameObject.SetActive(false);
    }

    private void ReStartGame()
    {
        // Continue runs first, so time is unpaused and the panel hidden before the one-shot
        // restart callback fires.
        ContinueGame();
        ReStart();
    }

    private void GoLobbyGame()
    {
        ContinueGame();
        GoLobby();
    }

    private void CloseUI()
    {
        gameObject.SetActive(false);
    }
}
