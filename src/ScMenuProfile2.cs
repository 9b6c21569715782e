using UnityEngine;

/// <summary>
/// Player slots: select, create, destroy, choose a drawing, edit a name. Rects are in layout
/// coordinates (GUIUtil.IpadScreen, y down) and scaled to the screen when drawn or tested.
/// </summary>
public class ScMenuProfile2 : ScBase
{
	public enum State
	{
		Select,
		ChooseDrawing,
		EditName,
	}

	/// <summary>
	/// A player slot: its name and its drawing.
	/// </summary>
	public class AvatarSlot
	{
		public int m_Slot;
		public string m_Name;
		public Texture2D m_TexFrame;

		public bool IsEmpty()
		{
			return string.IsNullOrEmpty(m_Name);
		}

		/// <summary> The frame of the slot on the screen. </summary>
		public Rect GetRect()
		{
			return new Rect(72 + m_Slot * 232, 170, 184, 184);
		}
	}

	/// <summary>
	/// Choice of a slot's drawing; the name is asked next.
	/// </summary>
	public class MenuSlot
	{
		int m_Slot;

		public void Start(int _Slot)
		{
			m_Slot = _Slot;
			m_WhichMenu = State.ChooseDrawing;
		}

		public void Update()
		{
			for (int i = 0; i < NB_DRAWINGS; ++i)
			{
				if (MouseFinger.TestButtonDown(GUIUtil.AdaptToScreenR(DrawingRect(i))))
				{
					GOMusicMgr.PlayClip2D("Sons/click_sound");
					PrefMgr.m_ASlotAvatarTexNum[m_Slot] = i;
					m_Inst.m_MenuText.Start(PrefMgr.m_ASlotAvatarName[m_Slot]);
					return;
				}
			}
		}

		public void OnGUI()
		{
			FontMgr.GUILabelCenteredInRect(GUIUtil.AdaptToScreenR(R_PROMPT), "Profile.ChooseDrawing", FontMgr.Type.Tuto, 2, true);
			for (int i = 0; i < NB_DRAWINGS; ++i)
			{
				GUI.DrawTexture(GUIUtil.AdaptToScreenR(DrawingRect(i)), m_Inst.m_ATexAvatar[i]);
			}
		}

		static Rect DrawingRect(int _Num)
		{
			return new Rect(196 + _Num * 168, 540, 128, 128);
		}
	}

	/// <summary>
	/// Edit of a slot's name with typed text, confirmed with Return.
	/// </summary>
	public class MenuText
	{
		string m_Text = string.Empty;
		/// <summary> Text key of why the last name was refused, null when none was. </summary>
		string m_Refused;

		public void Start(string _Name)
		{
			m_Text = _Name == null ? string.Empty : _Name;
			m_Refused = null;
			m_WhichMenu = State.EditName;
		}

		public void Update()
		{
			foreach (char c in Input.inputString)
			{
				if (c == '\n' || c == '\r')
				{
					Confirm();
					return;
				}
				if (c == '\b')
				{
					if (m_Text.Length > 0) m_Text = m_Text.Substring(0, m_Text.Length - 1);
				}
				else if (!char.IsControl(c))
				{
					m_Text += c;
				}
				m_Refused = null;
			}
		}

		/// <summary> An empty name is refused. </summary>
		void Confirm()
		{
			string name = m_Text.Trim();
			int slot = PrefMgr.m_SlotSelected;
			m_Refused = name.Length == 0 ? "Profile.NameEmpty" : null;
			if (m_Refused != null)
			{
				GOMusicMgr.PlayClip2D("Sons/locked_chapter_or_level/locked_chapter3");
				return;
			}
			GOMusicMgr.PlayClip2D("Sons/click_sound");
			string oldName = PrefMgr.m_ASlotAvatarName[slot];
			if (!string.IsNullOrEmpty(oldName) && oldName != name)
			{
				PlPlayerStatus.Rename(name, oldName);
			}
			PrefMgr.m_ASlotAvatarName[slot] = name;
			PrefMgr.SavePrefs();
			m_Inst.ShowSelect();
		}

		public void OnGUI()
		{
			FontMgr.GUILabelCenteredInRect(GUIUtil.AdaptToScreenR(R_PROMPT), "Profile.TypeName", FontMgr.Type.Tuto, 2, true);
			Rect r = R_PROMPT;
			r.y += 80;
			FontMgr.GUILabelCenteredInRect(GUIUtil.AdaptToScreenR(r), m_Text + "_", FontMgr.Type.Title, 3, false);
			if (m_Refused != null)
			{
				r.y += 80;
				FontMgr.GUILabelCenteredInRect(GUIUtil.AdaptToScreenR(r), m_Refused, FontMgr.Type.Tuto, 2, true);
			}
		}
	}

	/// <summary> Drawings "Images/Avatars/avatar0".."avatar3". </summary>
	const int NB_DRAWINGS = 4;
	static readonly Rect R_TITLE = new Rect(0, 50, 1024, 80);
	static readonly Rect R_PROMPT = new Rect(0, 440, 1024, 60);

	public static ScMenuProfile2 m_Inst;
	public static State m_WhichMenu = State.Select;

	public AvatarSlot[] m_AAvatarSlot = new AvatarSlot[4];
	public MenuSlot m_MenuSlot = new MenuSlot();
	public MenuText m_MenuText = new MenuText();

	Texture2D[] m_ATexAvatar = new Texture2D[NB_DRAWINGS];
	Texture2D m_TexSlot;
	Texture2D m_TexSlotSelected;
	Texture2D m_TexSlotEdit;
	Texture2D m_TexButton;
	/// <summary> Text keys of the buttons shown under the slots. </summary>
	string[] m_AButton = new string[0];

	private void Awake()
	{
		m_Inst = this;
		CreateScBackButton("Intro");
		for (int i = 0; i < NB_DRAWINGS; ++i)
		{
			m_ATexAvatar[i] = (Texture2D)Resources.Load("Images/Avatars/avatar" + i);
		}
		m_TexSlot = (Texture2D)Resources.Load("Images/Profile/Slot");
		m_TexSlotSelected = (Texture2D)Resources.Load("Images/Profile/SlotSelected");
		m_TexSlotEdit = (Texture2D)Resources.Load("Images/Profile/SlotEdit");
		m_TexButton = (Texture2D)Resources.Load("Images/Profile/Button");
		for (int i = 0; i < m_AAvatarSlot.Length; ++i)
		{
			m_AAvatarSlot[i] = new AvatarSlot();
			m_AAvatarSlot[i].m_Slot = i;
		}
		ShowSelect();
	}

	/// <summary> Reads the slots again and shows the choice of a slot. </summary>
	void ShowSelect()
	{
		m_WhichMenu = State.Select;
		foreach (AvatarSlot slot in m_AAvatarSlot)
		{
			slot.m_Name = PrefMgr.m_ASlotAvatarName[slot.m_Slot];
		}
		UpdateButtonSelect();
		SetTexturesSelect();
	}

	void Update()
	{
		if (LeavingScene() || HandleOnScBackButton())
		{
			return;
		}
		switch (m_WhichMenu)
		{
			case State.Select:
				UpdateSelect();
				break;
			case State.ChooseDrawing:
				m_MenuSlot.Update();
				break;
			case State.EditName:
				m_MenuText.Update();
				break;
		}
	}

	void UpdateSelect()
	{
		foreach (AvatarSlot slot in m_AAvatarSlot)
		{
			if (MouseFinger.TestButtonDown(GUIUtil.AdaptToScreenR(slot.GetRect())))
			{
				GOMusicMgr.PlayClip2D("Sons/click_sound");
				PrefMgr.m_SlotSelected = slot.m_Slot;
				UpdateButtonSelect();
				SetTexturesSelect();
				return;
			}
		}
		for (int i = 0; i < m_AButton.Length; ++i)
		{
			if (MouseFinger.TestButtonDown(GUIUtil.AdaptToScreenR(ButtonRect(i))))
			{
				GOMusicMgr.PlayClip2D("Sons/click_sound");
				ButtonPushed(m_AButton[i]);
				return;
			}
		}
	}

	void ButtonPushed(string _Key)
	{
		AvatarSlot slot = m_AAvatarSlot[PrefMgr.m_SlotSelected];
		switch (_Key)
		{
			case "Play":
				PlPlayerMgr.LoadPlayer(slot);
				PrefMgr.SavePrefs();
				LoadLevel("ScMenuChap");
				break;
			case "Profile.Create":
				m_MenuSlot.Start(slot.m_Slot);
				SetTexturesEdit();
				break;
			case "Profile.Rename":
				m_MenuText.Start(slot.m_Name);
				SetTexturesEdit();
				break;
			case "Profile.Destroy":
				ButtonDestroyPushed();
				break;
		}
	}

	/// <summary> Destroys the selected slot's progress and empties the slot. </summary>
	public void ButtonDestroyPushed()
	{
		int slot = PrefMgr.m_SlotSelected;
		PlPlayerStatus.Destroy(PrefMgr.m_ASlotAvatarName[slot]);
		PrefMgr.m_ASlotAvatarName[slot] = string.Empty;
		PrefMgr.m_ASlotAvatarTexNum[slot] = 1;
		PrefMgr.SavePrefs();
		ShowSelect();
	}

	/// <summary> The buttons for the selected slot: play, rename, destroy; create when empty. </summary>
	public void UpdateButtonSelect()
	{
		if (m_AAvatarSlot[PrefMgr.m_SlotSelected].IsEmpty())
		{
			m_AButton = new string[] { "Profile.Create" };
		}
		else
		{
			m_AButton = new string[] { "Play", "Profile.Rename", "Profile.Destroy" };
		}
	}

	/// <summary> Frames while choosing: the selected slot stands out. </summary>
	public void SetTexturesSelect()
	{
		foreach (AvatarSlot slot in m_AAvatarSlot)
		{
			slot.m_TexFrame = slot.m_Slot == PrefMgr.m_SlotSelected ? m_TexSlotSelected : m_TexSlot;
		}
	}

	/// <summary> Frames while editing: the edited slot is marked. </summary>
	public void SetTexturesEdit()
	{
		foreach (AvatarSlot slot in m_AAvatarSlot)
		{
			slot.m_TexFrame = slot.m_Slot == PrefMgr.m_SlotSelected ? m_TexSlotEdit : m_TexSlot;
		}
	}

	/// <summary> The buttons side by side, centred. </summary>
	Rect ButtonRect(int _Idx)
	{
		return new Rect((1024 - (m_AButton.Length * 240 - 20)) / 2 + _Idx * 240, 580, 220, 90);
	}

	void OnGUI()
	{
		if (LeavingScene())
		{
			return;
		}
		DrawBackButton();
		FontMgr.GUILabelCenteredInRect(GUIUtil.AdaptToScreenR(R_TITLE), "Profile.Title", FontMgr.Type.Title, 3, true);
		foreach (AvatarSlot slot in m_AAvatarSlot)
		{
			DrawSlot(slot);
		}
		switch (m_WhichMenu)
		{
			case State.Select:
				for (int i = 0; i < m_AButton.Length; ++i)
				{
					Rect r = GUIUtil.AdaptToScreenR(ButtonRect(i));
					GUI.DrawTexture(r, m_TexButton);
					FontMgr.GUILabelCenteredInRect(r, m_AButton[i], FontMgr.Type.Title, 2, true);
				}
				break;
			case State.ChooseDrawing:
				m_MenuSlot.OnGUI();
				break;
			case State.EditName:
				m_MenuText.OnGUI();
				break;
		}
	}

	/// <summary> Frame, drawing and name (or "new") of a slot; the edited slot shows its drawing. </summary>
	void DrawSlot(AvatarSlot _Slot)
	{
		Rect r = _Slot.GetRect();
		GUI.DrawTexture(GUIUtil.AdaptToScreenR(r), _Slot.m_TexFrame);
		bool edited = m_WhichMenu != State.Select && _Slot.m_Slot == PrefMgr.m_SlotSelected;
		Rect rName = new Rect(r.x, r.y + r.height + 6, r.width, 40);
		if (_Slot.IsEmpty() && !edited)
		{
			FontMgr.GUILabelCenteredInRect(GUIUtil.AdaptToScreenR(r), "Profile.New", FontMgr.Type.Title, 1, true);
			return;
		}
		Rect rAvatar = new Rect(r.x + 28, r.y + 28, r.width - 56, r.height - 56);
		GUI.DrawTexture(GUIUtil.AdaptToScreenR(rAvatar), m_ATexAvatar[PrefMgr.m_ASlotAvatarTexNum[_Slot.m_Slot]]);
		if (!_Slot.IsEmpty())
		{
			FontMgr.GUILabelCenteredInRect(GUIUtil.AdaptToScreenR(rName), _Slot.m_Name, FontMgr.Type.Title, 2, false);
		}
	}
}
