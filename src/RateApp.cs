using UnityEngine;

/// <summary> Store pages, opened with Application.OpenURL, on platforms that have a store. </summary>
public static class RateApp
{
	public static bool CanShowRateApp()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	/// <summary> This game's store page. </summary>
	public static void OpenRateDialog()
	{
		OpenStorePage(PrefMgr.GetAppName(), PrefMgr.GetAppIdIOS());
	}

	/// <summary> The store page of the game for older pupils. </summary>
	public static void OpenBuyDB12PlusDialog()
	{
		OpenStorePage(PrefMgr.GetDB2AppName(), PrefMgr.GetDB2AppIdIOS());
	}

	static void OpenStorePage(string _AndroidName, string _IOSId)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			Application.OpenURL("itms-apps://itunes.apple.com/app/id" + _IOSId);
		else
			Application.OpenURL("market://details?id=" + _AndroidName);
	}
}
