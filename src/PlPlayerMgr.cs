using UnityEngine;

/// <summary>
/// The current player: the progress of the selected slot, saved under the slot's name.
/// </summary>
public static class PlPlayerMgr
{
	public static PlPlayerStatus m_CurrentPlayer;

	/// <summary> Slot of the current player. </summary>
	static int m_CurrentSlot;

	/// <summary> Loads the selected slot's player when none is loaded. </summary>
	public static void Start()
	{
		if (m_CurrentPlayer == null) LoadPlayer(PrefMgr.m_SlotSelected);
	}

	/// <summary> Selects the slot and makes its saved progress the current player. </summary>
	public static void LoadPlayer(int _Slot)
	{
		PrefMgr.m_SlotSelected = _Slot;
		m_CurrentSlot = _Slot;
		m_CurrentPlayer = new PlPlayerStatus();
		m_CurrentPlayer.Load(SlotName(_Slot));
		SetCurrentLevelDesign();
	}

	public static void LoadPlayer(ScMenuProfile2.AvatarSlot _Slot)
	{
		LoadPlayer(_Slot.m_Slot);
	}

	/// <summary> Saves the current player and writes the preferences file. </summary>
	public static void SaveCurrentPlayer()
	{
		m_CurrentPlayer.Save(SlotName(m_CurrentSlot));
		PreviewLabs.PlayerPrefs.Save();
	}

	/// <summary> Gives the current player the selected level design. </summary>
	public static void SetCurrentLevelDesign()
	{
		if (m_CurrentPlayer != null) m_CurrentPlayer.SetCurrentLevelDesign(GameDataMgr.Instance.SelectedLevelDesignLoaderKey());
	}

	/// <summary> The selected slot's drawing, Resources "Images/Avatars/avatar&lt;n&gt;". </summary>
	public static Texture2D GetCurrentAvatarTex()
	{
		return Resources.Load("Images/Avatars/avatar" + PrefMgr.m_ASlotAvatarTexNum[PrefMgr.m_SlotSelected]) as Texture2D;
	}

	static string SlotName(int _Slot)
	{
		return PrefMgr.m_ASlotAvatarName[_Slot];
	}
}
