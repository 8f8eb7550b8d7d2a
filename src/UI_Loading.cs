/*
 * Loading screen that shows the saved gold total each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

class UI_Loading : AUIBase
{
    private Text goldText;

    void Awake()
    {
        goldText = transform.Find("Root/Gold/Text").GetComponent<Text>();
    }

    void OnEnable()
    {
        goldText.text = GameSave.Instance.Gold.ToString();
    }
}
