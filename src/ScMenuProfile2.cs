using UnityEngine;

/// <summary>
/// Player slots: select, create, destroy, choose a drawing, edit a name.
/// </summary>
public class ScMenuProfile2 : ScBase
{
	public enum State
	{
		Select,
		EditName,
	}

	/// <summary>
	/// A player slot and its name.
	/// </summary>
	public class AvatarSlot
	{
		public int m_Slot;
		public string m_Name;
	}

	/// <summary>
	/// Choice of a slot's drawing.
	/// </summary>
	public class MenuSlot
	{
		public void Start(int _Slot)
		{
		}

		public void Update()
		{
		}
	}

	/// <summary>
	/// Edit of a slot's name with typed text.
	/// </summary>
	public class MenuText
	{
		public void Start(string _Name)
		{
		}
	}

	public static ScMenuProfile2 m_Inst;
	public static State m_WhichMenu = State.Select;

	public AvatarSlot[] m_AAvatarSlot = new AvatarSlot[4];
	public MenuSlot m_MenuSlot = new MenuSlot();
	public MenuText m_MenuText = new MenuText();

	private void Awake()
	{
		m_Inst = this;
		for (int i = 0; i < m_AAvatarSlot.Length; ++i)
		{
			m_AAvatarSlot[i] = new AvatarSlot();
			m_AAvatarSlot[i].m_Slot = i;
			m_AAvatarSlot[i].m_Name = PrefMgr.m_ASlotAvatarName[i];
		}
	}

	public void ButtonDestroyPushed()
	{
	}

	public void UpdateButtonSelect()
	{
	}

	public void SetTexturesSelect()
	{
	}

	public void SetTexturesEdit()
	{
	}
}
