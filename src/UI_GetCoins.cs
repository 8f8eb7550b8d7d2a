/*
 * Coin screen that shows the saved gold each time it opens; the back button hides it, and the
 * coins button only logs a message.
 */
using UnityEngine;
using UnityEngine.UI;
class UI_GetCoins : AUIBase
{
    private Text goldText;
    private Button coinsBtn;
    private Button backBtn;

    void Awake()
    {
        goldText = transform.Find("Root/Gold/Text").GetComponent<Text>();
        coinsBtn = transform.Find("Root/CoinsBtn").GetComponent<Button>();
        coinsBtn.onClick.AddListener(GetCoins);
        backBtn = transform.Find("Root/BackBtn").GetComponent<Button>();
        backBtn.onClick.AddListener(CloseUI);
    }

    void OnEnable()
    {
        UpdateGold();
    }

    void UpdateGold()
    {
        // Read again on every enable, so gold earned elsewhere shows when the screen reopens.
        goldText.text = GameSave.Instance.Gold.ToString();
    }

    void GetCoins()
    {
        Debug.Log("视频广告,获取金币");
    }

    void CloseUI()
    {
        gameObject.SetActive(false);
    }


}
