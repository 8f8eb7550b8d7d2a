/*
 * Wraps static calls on one Java class through Unity's AndroidJavaClass, creating a new class
 * handle on every call. Every public method returns early in the editor: GetParamOf gives an empty
 * string, IsCanRate gives false, and CheckSecondReviewStatus invokes its callback with false. The
 * private methods that take a string or no argument are not called from C# here. Each forwards to
 * its matching delegate field when one is set. Several calls pass this GameObject's name alongside
 * their own arguments.
 */
using UnityEngine;

public class ZYTools : MonoBehaviour
{
	public delegate void GetParamBackEvent(string msg);
	public delegate void GetParamErrorEvent(string errorMsg);
	public delegate void GetAdGiftEvent(string msg);
	public delegate void RateBlockEvent();
	public delegate void BigPicCloseEvent();
	public delegate void BigPicOpenEvent();
	public delegate void CheckSecondReviewStatusCallback(bool isReviewStatus);

	/// <summary>
	/// These are public delegate fields rather than events. An outside = therefore replaces every
	/// subscriber, and outside code can invoke them directly.
	/// </summary>
	public GetParamBackEvent kOnGetParamBack;
	public GetParamErrorEvent kOnGetParamError;
	public GetAdGiftEvent kOnGetAdGift;
	public RateBlockEvent kOnRateBlock;
	/// <summary>
	/// The rate-tip ok and cancel hooks reuse the no-argument RateBlockEvent signature.
	/// </summary>
	public RateBlockEvent kOnRateTipOkBlock;
	public RateBlockEvent kOnRateTipCancelBlock;
	public BigPicCloseEvent kOnBigPicClose;
	public BigPicOpenEvent kOnBigPicOpen;
	/// <summary>
	/// Holds only the latest callback passed to CheckSecondReviewStatus, and it is not cleared
	/// after it fires.
	/// </summary>
	private event CheckSecondReviewStatusCallback kCheckSecondReviewStatusCallback;

	#region 在线参数返回

	//网络正常时获取数据成功时调用
	void GetParamBack(string msg)
	{
		// The null check avoids a NullReferenceException when nobody has subscribed.
		if (kOnGetParamBack != null)
		{
			kOnGetParamBack(msg);
		}
	}

	//网络正常时获取数据发送错误调用
	void GetParamError(string errorMsg)
	{
		if (kOnGetParamError != null)
		{
			kOnGetParamError(errorMsg);
		}
	}
	#endregion

	#region 领取下载奖励

	//下载并激活广告l领取奖励调用
	void GetAdGift(string msg)
	{
		if (kOnGetAdGift != null)
		{
			kOnGetAdGift(msg);
		}
	}
	#endregion

	#region 强制评分

	//	调用强评弹框和非强评弹框时评论按钮点击时回调
	void RateBlock()
	{
		if (kOnRateBlock != null)
		{
			kOnRateBlock();
		}
	}

	void RateTipOkBlock()
	{
		if (kOnRateTipOkBlock != null)
		{
			kOnRateTipOkBlock();
		}
	}

	void RateTipCancelBlock()
	{
		if (kOnRateTipCancelBlock != null)
		{
			kOnRateTipCancelBlock();
		}
	}

	#endregion

	#region 启动图

	void BigPicOpen()
	{
		if (kOnBigPicOpen != null)
		{
			kOnBigPicOpen();
		}
	}

	void BigPicClose()
	{
		if (kOnBigPicClose != null)
		{
			kOnBigPicClose();
		}
	}

	#endregion

	#region 复查

	void OnSecondReviewCallback(string isReviewStatusStr) {
		// bool.Parse accepts only true or false, ignoring case and surrounding whitespace. It
		// throws for anything else, before any callback runs.
		bool isReviewStatus = bool.Parse(isReviewStatusStr);
		if (kCheckSecondReviewStatusCallback != null) {
			kCheckSecondReviewStatusCallback(isReviewStatus);
		}
	}

	#endregion

	#region 提审

	public void ReviewPort()
	{
		if (Application.isEditor)
		{
			return;
		}
		AndroidJavaClass zySDKUtils = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
		zySDKUtils.CallStatic("ReviewPort");
	}

	#endregion

	#region Android接口

	public void Init(string zykey, string zyChannel, string appId)
	{
		if (Application.isEditor)
		{
			return;
		}
		AndroidJavaClass zySDKUtils = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
		// The GameObject name is passed first, followed by the key and the channel.
		zySDKUtils.CallStatic("Init",name, zykey, zyChannel);

	}

	public void InitAdsdk()
	{
		if (Application.isEditor)
		{
			return;
		}
		AndroidJavaClass zySDKUtils = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
		zySDKUtils.CallStatic("InitAdSdk");
	}

	public string GetParamOf(string key)
	{
		if (Application.isEditor)
		{
			return string.Empty;
		}
		AndroidJavaClass zySDKUtils = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
		// The native return value is marshalled back to C# as a string.
		return zySDKUtils.CallStatic<string>("GetParamOf", key);

	}

	public bool IsCanRate()
	{
		if (Application.isEditor)
		{
			return false;
		}
		AndroidJavaClass zySDKUtils = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
		return zySDKUtils.CallStatic<bool>("IsCanRate");

	}

	public void RateWithTip(string title, string message, string yesButton, string noButton, string rateSuccessMessage)
	{
		if (Application.isEditor)
		{
			return;
		}
		AndroidJavaClass zySDKUtils = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
		// A fixed package string is inserted between the no-button label and the success message.
		zySDKUtils.CallStatic("RateWithTip", name, title, message, yesButton, noButton, "com.huawei.appmarket", rateSuccessMessage);

	}

	public void RateWithUrl(string rateSuccessMessage)
	{
		if (Application.isEditor)
		{
			return;
		}
		AndroidJavaClass zySDKUtils = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
		zySDKUtils.CallStatic("RateWithUrl", name, rateSuccessMessage);
	}

    /// <summary>
    /// 显示小图广告
    /// </summary>
	public void ShowAdCircle()
	{
		if (Application.isEditor)
		{
			return;
		}
		AndroidJavaClass zySDKUtils = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
		// Three fixed float arguments go to the native call unchanged.
		zySDKUtils.CallStatic("ShowAdCircle", 0.8f, 0.85f, 1f);
	}

	public void HideAdCircle()
	{
		if (Application.isEditor)
		{
			return;
		}
		AndroidJavaClass zySDKUtils = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
		zySDKUtils.CallStatic("HideAdCircle");
	}

    /// <summary>
    /// 显示第三小图广告
    /// </summary>
	public void ShowAdTriangle()
	{
		if (Application.isEditor)
		{
			return;
		}
		AndroidJavaClass zySDKUtils = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
		zySDKUtils.CallStatic("ShowAdTriangle", 1f);
	}

    /// <summary>
    /// 隐藏第三小图广告
    /// </summary>
	public void HideAdTriangle()
	{
		if (Application.isEditor)
		{
			return;
		}

		AndroidJavaClass zySDKUtils = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
		zySDKUtils.CallStatic("HideAdTriangle");
	}

    /// <summary>
    /// 展示全屏广告
    /// </summary>
	public void ShowBigPic()
	{
		if (Application.isEditor)
		{
			return;
		}

		AndroidJavaClass zySDKUtils = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
		zySDKUtils.CallStatic("ShowBigPic");
	}

	/// <summary>
	/// Unity calls this on focus changes. Only gaining focus forwards OnResume, and losing focus
	/// does nothing.
	/// </summary>
	void OnApplicationFocus(bool focus)
	{
		if (Application.isEditor)
		{
			return;
		}
		if (focus)
		{
			AndroidJavaClass zySDKUtils = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
			zySDKUtils.CallStatic("OnResume");
		}
	}

	public void CheckSecondReviewStatus(CheckSecondReviewStatusCallback callback) {
		if (Application.isEditor)
		{
			// In the editor the callback is invoked synchronously, and a null callback is skipped.
			if (callback != null) {
				callback(false);
			}
			return;
		}
		// Stored before the native call so a later OnSecondReviewCallback can reach it. A second
		// request replaces the first callback.
		kCheckSecondReviewStatusCallback = callback;
		AndroidJavaClass zySDKUtils = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
		zySDKUtils.CallStatic("CheckSecondReviewStatus", name);
	}
	#endregion
}
