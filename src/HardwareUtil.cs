using UnityEngine;

public static class HardwareUtil
{
	/// <summary> A phone: a mobile platform whose screen is smaller than the layout size. </summary>
	public static bool isSmallMobileDevice()
	{
		bool mobile = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		return mobile && Mathf.Max(Screen.width, Screen.height) < GUIUtil.IpadScreen.x;
	}
}
