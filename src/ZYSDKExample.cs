/*
 * Drives a ZYTools instance and shows the results as status text. Awake initializes ZYTools and
 * subscribes handlers that write that text, and OnDestroy removes those handlers again. Each
 * public no-argument method forwards one SDK call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZYSDKExample : MonoBehaviour {

	public ZYTools zyTools;
	public string zyKey;
	public string appId;
	public Text outputText;

	void Awake() {
		zyTools.Init(zyKey, "iOS", appId);
		zyTools.InitAdsdk();
		// Handlers are added with += so any other subscribers on these public delegate fields stay
		// attached.
		zyTools.kOnGetParamBack += OnGetParamSuccess;
		zyTools.kOnRateBlock += OnRateSuccess;
		zyTools.kOnBigPicClose += OnBigPicAdClose;
		zyTools.kOnGetParamError += OnGetParamError;
	}

	void OnDestroy() {
		// Removes the same four handlers so the ZYTools delegates no longer point at this
		// destroyed component.
		zyTools.kOnGetParamBack -= OnGetParamSuccess;
		zyTools.kOnRateBlock -= OnRateSuccess;
		zyTools.kOnBigPicClose -= OnBigPicAdClose;
		zyTools.kOnGetParamError -= OnGetParamError;
	}

	private void OnGetParamError(string errorMessage) {
		outputText.text = "在线参数错误";
		Debug.Log("在线参数错误："+ errorMessage);
	}

	private void OnGetParamSuccess(string msg) {
		outputText.text = "初始化成功";
		Debug.Log("在线参数："+msg);
	}

	private void OnRateSuccess() {
		outputText.text = "评论成功";
	}

	private void OnBigPicAdClose() {
		outputText.text = "开屏广告已关闭";
	}

	public void OnZYSDKShowBigPicButtonClicked() {
		zyTools.ShowBigPic();
	}

	public void OnZYSDKShowTriangleAdButtonClicked() {
		zyTools.ShowAdTriangle();
	}

	public void OnZYSDKHideTriangleAdButtonClicked() {
		zyTools.HideAdTriangle();
	}

	public void OnZYSDKShowCircleAdButtonClicked() {
		zyTools.ShowAdCircle();
	}

	public void OnZYSDKHideCircleAdButtonClicked() {
		zyTools.HideAdCircle();
	}

	public void OnZYSDKReviewPortButtonClicked() {
		zyTools.ReviewPort();
	}

	public void OnZYSDKRateButtonClicked() {
		// Arguments map by position to title, message, confirm label, decline label and success
		// message.
		zyTools.RateWithTip("玩的开心吗？",
			"良心游戏不容易，给个好评暖暖心？",
			"好嘞！",
			"不去！",
			"评论成功！");
	}

	public void OnZYSDKCheckSecondReviewButtonClicked() {
		// In the editor the callback runs at once with false, so the second text is shown.
		zyTools.CheckSecondReviewStatus((isReviewStatus) => {
			if (isReviewStatus) {
				outputText.text = "当前处于复查状态";
			}
			else{
				outputText.text = "当前不处于复查状态";
			}
		});
	}
}
