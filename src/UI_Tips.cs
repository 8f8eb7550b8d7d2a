/*
 * Shows a pop-up message. Its mask closes it on tap, and its coins button opens the coin panel on
 * top and hides this pop-up.
 */
using UnityEngine.UI;

class UI_Tips : AUIBase {
    private Button mask;
    private Text content;
    private Button coinsBtn;

    private void Awake()
    {
        mask = transform.Find("Mask").GetComponent<Button>();
        mask.onClick.AddListener(CloseUI);

        content = transform.Find("Root/Content").GetComponent<Text>();
        coinsBtn = transform.Find("Root/CoinsBtn").GetComponent<Button>();
        coinsBtn.onClick.AddListener(OpenCoinsUI);
    }

    public void ShowText(string text)
    {
        content.text = text;
    }

    private void OpenCoinsUI()
    {
        UIManager.Instance.GetUI("UI_GetCoins", true);
        gameObject.SetActive(false);
    }

    private void CloseUI()
    {
        gameObject.SetActive(false);
    }
}
