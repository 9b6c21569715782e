/*
 * Sets up and animates the title screen. The constructor finds scene objects by name, adapts their
 * GUITexture insets and plane transforms to the screen, and records hit rects for the Quit, Web
 * and SlideShow buttons. Update spins two planes and moves a background plane along a slowly
 * drifting circle. OnGUI writes localized labels on the buttons through the static DrawButtonText
 * overloads. Every named object must exist except ButProfile and ButHallOfFame, which are checked
 * for null.
 */
using System;
using UnityEngine;

public class ActionFirstPage
{
	public enum TextAlignment
	{
		Centered,
		Below
	}

	private GameObject	ThePlaneTourbillon;
	
	private GameObject	TheDeuxiemePlan;
	
	private GameObject	ThePlaneCache;
	
	/// <summary>
	/// Current circle radius of the background plane. m_VRadius is added to it on each MovePosition
	/// call.
	/// </summary>
	private float		m_Radius = 0.01f;
	
	private float		m_VRadius = 1E-05f;
	
	public GameObject	m_ButQuit;
	
	public GameObject	m_ButProfile;
	
	public GameObject	m_ButHallOfFame;
	
	public GameObject	m_ButPlay;
	
	public GameObject	m_ButOption;
	
	public GameObject	m_ButWeb;
	
	public GameObject	m_ButSlideShow;
	
	public Rect			m_RectQuit;
	
	public Rect			m_RectWeb;
	
	public Rect			m_RectSlideShow;
	
	private float		m_Theta;
	
	/// <summary>
	/// Starting local position of DeuxiemePlan. Circle offsets are added to this value rather than
	/// to the moving position.
	/// </summary>
	private Vector3		m_VDeuxiemePlan;
	
	public ActionFirstPage()
	{
		GameObject gameObject = GameObject.Find("Fond");
		gameObject.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(gameObject.guiTexture.pixelInset);
		this.TheDeuxiemePlan = GameObject.Find("DeuxiemePlan");
		this.m_VDeuxiemePlan = this.TheDeuxiemePlan.transform.localPosition;
		GameObject gameObject2 = GameObject.Find("LogoTitre");
		gameObject2.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(gameObject2.guiTexture.pixelInset);
		this.m_ButQuit = GameObject.Find("ButQuit");
		// The button is hidden where CanShowQuit is false, but its rect is still computed.
		this.m_ButQuit.guiTexture.enabled = ActionFirstPage.CanShowQuit();
		this.m_ButQuit.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(this.m_ButQuit.guiTexture.pixelInset);
		// Hit rect taken from the adapted screen rect.
		this.m_RectQuit = GUIUtil.ExpandRectAtBottom(this.m_ButQuit.guiTexture.GetScreenRect());
		this.m_ButPlay = GameObject.Find("ButPlay");
		this.m_ButPlay.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(this.m_ButPlay.guiTexture.pixelInset);
		this.m_ButWeb = GameObject.Find("ButWeb");
		this.m_ButWeb.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(this.m_ButWeb.guiTexture.pixelInset);
		this.m_RectWeb = GUIUtil.ExpandRectAtBottom(this.m_ButWeb.guiTexture.GetScreenRect());
		this.m_ButSlideShow = GameObject.Find("ButSlideShow");
		this.m_ButSlideShow.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(this.m_ButSlideShow.guiTexture.pixelInset);
		this.m_RectSlideShow = GUIUtil.ExpandRectAtBottom(this.m_ButSlideShow.guiTexture.GetScreenRect());
		this.m_ButOption = GameObject.Find("ButOptions");
		this.m_ButOption.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(this.m_ButOption.guiTexture.pixelInset);
		this.m_ButProfile = GameObject.Find("ButProfile");
		if (this.m_ButProfile != null)
		{
			this.m_ButProfile.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(this.m_ButProfile.guiTexture.pixelInset);
		}
		this.m_ButHallOfFame = GameObject.Find("ButHallOfFame");
		if (this.m_ButHallOfFame != null)
		{
			this.m_ButHallOfFame.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(this.m_ButHallOfFame.guiTexture.pixelInset);
		}
		this.ThePlaneTourbillon = GameObject.Find("PlaneTourbillon");
		Vector3 localPosition = this.ThePlaneTourbillon.transform.localPosition;
		// Position is scaled per axis, while scale below uses the x zoom for every axis so the
		// plane keeps its proportions.
		localPosition.x *= GUIUtil.GetZoomScreen().x;
		localPosition.y *= GUIUtil.GetZoomScreen().y;
		this.ThePlaneTourbillon.transform.localPosition = localPosition;
		localPosition = this.ThePlaneTourbillon.transform.localScale;
		localPosition.x *= GUIUtil.GetZoomScreen().x;
		localPosition.y *= GUIUtil.GetZoomScreen().x;
		localPosition.z *= GUIUtil.GetZoomScreen().x;
		this.ThePlaneTourbillon.transform.localScale = localPosition;
		this.ThePlaneCache = GameObject.Find("PlaneCacheY");
		localPosition = this.ThePlaneCache.transform.localPosition;
		localPosition.x *= GUIUtil.GetZoomScreen().x;
		localPosition.y *= GUIUtil.GetZoomScreen().y;
		this.ThePlaneCache.transform.localPosition = localPosition;
		localPosition = this.ThePlaneCache.transform.localScale;
		localPosition.x *= GUIUtil.GetZoomScreen().x;
		localPosition.y *= GUIUtil.GetZoomScreen().x;
		localPosition.z *= GUIUtil.GetZoomScreen().x;
		this.ThePlaneCache.transform.localScale = localPosition;
	}
	
	public bool Update()
	{
		// EndAction clears this plane, which makes Update return false from then on.
		if (this.ThePlaneTourbillon == null)
		{
			return false;
		}
		Vector3 localEulerAngles = this.ThePlaneTourbillon.transform.localEulerAngles;
		// Angles come from absolute time instead of accumulating: 100 degrees per second here and
		// 10 for the cache plane.
		localEulerAngles.y = Time.time * 100f;
		this.ThePlaneTourbillon.transform.localEulerAngles = localEulerAngles;
		localEulerAngles = this.ThePlaneCache.transform.localEulerAngles;
		localEulerAngles.y = Time.time * 10f;
		this.ThePlaneCache.transform.localEulerAngles = localEulerAngles;
		this.MovePosition();
		return true;
	}
	
	private void MovePosition()
	{
		// The offset uses theta before it advances. Theta gains pi/3 rad per second, one full
		// circle every 6 s.
		float num = Mathf.Cos(this.m_Theta) * this.m_Radius;
		float num2 = Mathf.Sin(this.m_Theta) * this.m_Radius;
		this.m_Theta += 1.0471976f * Time.deltaTime;
		// This sets m_VRadius to a fresh random value in [-5e-6, 5e-6], so the radius random-walks
		// from 0.01 by at most 5e-6 per call.
		this.m_VRadius += UnityEngine.Random.Range(-5E-06f, 5E-06f) - this.m_VRadius;
		this.m_Radius += this.m_VRadius;
		Vector3 localPosition = this.m_VDeuxiemePlan + new Vector3(num, num2, 0f);
		this.TheDeuxiemePlan.transform.localPosition = localPosition;
	}

	/// <summary>
	/// Returns true when the text reaches half the rect's width or five sixths of its height. For
	/// example, a 100-wide text in a 200x60 rect returns true, and the caller falls back to size 2.
	/// </summary>
	private static bool TextFitsInRectangle(Vector2 _TextSize, Rect _Rect)
	{
		return _TextSize.x >= _Rect.width * 1f / 2f || _TextSize.y >= _Rect.height * 5f / 6f;
	}

	/// <summary>
	/// Changes the current skin's font as a side effect, then measures the text with the label
	/// style.
	/// </summary>
	private static Vector2 PrepareSkinForSize(int fontSize, string _LocalizedText)
	{
		GUI.skin.font = FontMgr.GetFontTitle(fontSize).font;
		GUIStyle style = GUI.skin.label;
		return style.CalcSize(new GUIContent(_LocalizedText));
	}

	public static void DrawButtonText(GameObject _Button, string _txt, TextAlignment _Align = TextAlignment.Centered, float _AngleRotation = 0f)
	{
		Rect screenRect = _Button.guiTexture.GetScreenRect();
		string text = TextMgr.Get(_txt);
		ActionFirstPage.DrawButtonText(screenRect, text, _Align, _AngleRotation);
	}
	
	public static void DrawButtonText(Rect ROption, string strOption, TextAlignment _Align = TextAlignment.Centered, float _AngleRotation = 0f)
	{
		// Size 3 is tried first; size 2 is used when the measurement fails the test.
		Vector2 size = ActionFirstPage.PrepareSkinForSize(3, strOption);
		if (ActionFirstPage.TextFitsInRectangle(size, ROption))
		{
			size = ActionFirstPage.PrepareSkinForSize(2, strOption);
		}
		Rect position;
		switch (_Align)
		{
		case TextAlignment.Centered:
			// Screen rects have a bottom-left origin, while GUI uses top-left, hence Screen.height
			// minus. With height 768, y=100, h=80 and a 30-high label, the top is 768-(100+40+15)
			// = 613.
			position = new Rect(ROption.x + ROption.width / 2f - size.x / 2f, (float)Screen.height - (ROption.y + ROption.height * 1f / 2f + size.y / 2f), size.x, size.y);
			break;
		case TextAlignment.Below:
			// Rotation is ignored here. The label's top is placed at the button's bottom edge in
			// GUI coordinates.
			_AngleRotation = 0f;
			position = new Rect(ROption.x + ROption.width / 2f - size.x / 2f, (float)Screen.height - ROption.y, size.x, size.y);
			break;
		default:
			throw new Exception("Invalid state: " + _Align);
		}
		// Rotates about the label's top-left corner and rotates back afterwards, so later GUI
		// drawing is unaffected.
		Vector2 pivotPoint = new Vector2(position.x, position.y);
		GUIUtility.RotateAroundPivot(_AngleRotation, pivotPoint);
		GUI.Label(position, strOption);
		GUIUtility.RotateAroundPivot(-_AngleRotation, pivotPoint);
	}
	
	public void OnGUI()
	{
		// The skin reference is saved and reassigned at the end. Each DrawButtonText call sets its
		// own font size.
		GUISkin skin = GUI.skin;
		GUI.skin.font = FontMgr.GetFontTitle(2).font;
		ActionFirstPage.DrawButtonText(this.m_ButPlay, "Play", TextAlignment.Centered);
		ActionFirstPage.DrawButtonText(this.m_ButOption, "Options", TextAlignment.Centered);
		if (ActionFirstPage.CanShowQuit())
		{
			ActionFirstPage.DrawButtonText(this.m_ButQuit, "Quit", TextAlignment.Below);
		}
		ActionFirstPage.DrawButtonText(this.m_ButWeb, "ForParents", TextAlignment.Below);
		ActionFirstPage.DrawButtonText(this.m_ButSlideShow, "12+", TextAlignment.Below);
		GUI.skin = skin;
	}
	
	public void EndAction()
	{
		this.ThePlaneTourbillon = null;
	}
	
	/// <summary>
	/// True on Android, Wii, OS X and Windows standalone players, and in the editor.
	/// </summary>
	public static bool CanShowQuit()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WiiPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer || Application.isEditor;
	}
}
