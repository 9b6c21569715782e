using System;
using UnityEngine;

/// <summary>
/// Options screen: language, tutorials, music and sound effect volumes, card size and, where it
/// can be shown, the practice levels. Back saves the preferences. Rects are in layout coordinates
/// (GUIUtil.IpadScreen, y down) and scaled to the screen when drawn or tested.
/// </summary>
public class ScOption : ScBase
{
	enum Row
	{
		Language,
		Tutorials,
		Music,
		SoundEffects,
		CardSize,
		Practice,
	}

	static readonly Rect R_TITLE = new Rect(0, 40, 1024, 80);

	Texture2D m_TexButton;

	private void Awake()
	{
		CreateScBackButton("Intro");
		m_TexButton = (Texture2D)Resources.Load("Images/Profile/Button");
	}

	/// <summary> The rows shown: Practice only while it can be shown. </summary>
	static int NbRows()
	{
		return PrefMgr.CanShowPractice() ? (int)Row.Practice + 1 : (int)Row.Practice;
	}

	static bool IsVolume(Row _Row)
	{
		return _Row == Row.Music || _Row == Row.SoundEffects;
	}

	static Rect NameRect(Row _Row)
	{
		return new Rect(112, 150 + (int)_Row * 100, 380, 80);
	}

	/// <summary> The row's button; on a volume row the value stands between minus and plus. </summary>
	static Rect ValueRect(Row _Row)
	{
		return new Rect(532, 150 + (int)_Row * 100, 300, 80);
	}

	/// <summary> A volume row's minus (_Sign -1) or plus (_Sign 1) button. </summary>
	static Rect VolumeButtonRect(Row _Row, int _Sign)
	{
		Rect r = ValueRect(_Row);
		return new Rect(r.x + (_Sign + 1) * 110, r.y, 80, r.height);
	}

	static string Percent(float _Vol)
	{
		return (int)Math.Round(_Vol * 100) + "%";
	}

	static string ValueText(Row _Row)
	{
		switch (_Row)
		{
			case Row.Language:
				return PrefMgr.GetCurrentLanguage().ToString();
			case Row.Tutorials:
				return TextMgr.Get(PrefMgr.GetShowTuto() ? "Options.On" : "Options.Off");
			case Row.Music:
				return Percent(GOMusicMgr.m_MusicVol);
			case Row.SoundEffects:
				return Percent(GOMusicMgr.m_SoundEffectVol);
			case Row.CardSize:
				return TextMgr.Get(PrefMgr.m_Screen == PrefMgr.Screen.Large ? "Options.Large" : "Options.Small");
			default:
				return TextMgr.Get("Play");
		}
	}

	void Update()
	{
		if (LeavingScene())
		{
			return;
		}
		if (HandleOnScBackButton())
		{
			PrefMgr.SavePrefs();
			return;
		}
		for (Row row = 0; (int)row < NbRows(); ++row)
		{
			if (!IsVolume(row) && MouseFinger.TestButtonDown(GUIUtil.AdaptToScreenR(ValueRect(row))))
			{
				RowPushed(row, 0);
			}
			for (int sign = -1; IsVolume(row) && sign <= 1; sign += 2)
			{
				if (MouseFinger.TestButtonDown(GUIUtil.AdaptToScreenR(VolumeButtonRect(row, sign))))
				{
					RowPushed(row, sign);
				}
			}
		}
	}

	/// <summary> Changes the row's preference (a volume by a tenth in the sign's way), then clicks. </summary>
	void RowPushed(Row _Row, int _Sign)
	{
		switch (_Row)
		{
			case Row.Language:
				PrefMgr.NextLanguage();
				break;
			case Row.Tutorials:
				PrefMgr.ToggleShowTuto();
				break;
			case Row.Music:
				GOMusicMgr.AddMusicVol(_Sign * 0.1f);
				break;
			case Row.SoundEffects:
				GOMusicMgr.AddSoundEffectVol(_Sign * 0.1f);
				break;
			case Row.CardSize:
				PrefMgr.NextScreen();
				break;
			case Row.Practice:
				// On as the title's Play goes: the profile screen, then the practice chapters.
				PrefMgr.TogglePracticeLevelDesign();
				LoadLevel("ScProfile2");
				break;
		}
		GOMusicMgr.PlayClip2D("Sons/click_sound");
	}

	void OnGUI()
	{
		if (LeavingScene())
		{
			return;
		}
		DrawBackButton();
		FontMgr.GUILabelCenteredInRect(GUIUtil.AdaptToScreenR(R_TITLE), "Options", FontMgr.Type.Title, 3, true);
		for (Row row = 0; (int)row < NbRows(); ++row)
		{
			FontMgr.GUILabelCenteredInRect(GUIUtil.AdaptToScreenR(NameRect(row)), "Options." + row, FontMgr.Type.Title, 2, true);
			if (IsVolume(row))
			{
				for (int sign = -1; sign <= 1; sign += 2)
				{
					Rect r = GUIUtil.AdaptToScreenR(VolumeButtonRect(row, sign));
					GUI.DrawTexture(r, m_TexButton);
					FontMgr.GUILabelCenteredInRect(r, sign < 0 ? "-" : "+", FontMgr.Type.Title, 3, false);
				}
			}
			else
			{
				GUI.DrawTexture(GUIUtil.AdaptToScreenR(ValueRect(row)), m_TexButton);
			}
			FontMgr.GUILabelCenteredInRect(GUIUtil.AdaptToScreenR(ValueRect(row)), ValueText(row), FontMgr.Type.Title, 2, false);
		}
	}
}
