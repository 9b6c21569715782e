/*
 * Shows a modal pop-up over a dimmed screen and runs a caller's callback only after the player
 * holds a press inside the pop-up for longer than m_InputDuration seconds. The owner calls Open
 * with the callback, then must call Update and OnGUI every frame; both do nothing while Closed.
 * Update drives a small state machine: Opened waits for a release so the press that opened it is
 * ignored, and Ready4Input times a hold inside the pop-up. A press outside, a release or Escape
 * closes the pop-up and drops the callback.
 */
using UnityEngine;

public class AgeGatePopUp
{
	//---------------------------------------------------------------------------------------------//
	// DELEGATE

	public delegate void PassThroughAction();

	//---------------------------------------------------------------------------------------------//
	// ENUM

	private enum State
	{
		Closed,
		Opened,
		Ready4Input
	}

	//---------------------------------------------------------------------------------------------//
	// CONSTS

	private const float m_InputDuration = 3.0f;
	private const float m_BackgroundLayerOpacity = 0.75f;

	//---------------------------------------------------------------------------------------------//
	// PROPERTIES
			
	public bool IsOpened
	{
		get
		{
			return m_State != State.Closed;
		}
	}

	//---------------------------------------------------------------------------------------------//
	// EVENTS

	private event PassThroughAction m_Action = null;

	//---------------------------------------------------------------------------------------------//
	// MEMBERS

	private State m_State;

	private bool m_IsInputDown;
	private bool m_IsFirstClickReleased;

	private Rect m_RPopUp;
	private Rect m_RScreen;
	private Rect m_RLabel;
	private Rect m_RTitle;

	private Texture2D m_TexPopUp;
	private Texture2D m_TexBg;

	private Color m_TexBgColor;

	private float m_StartInputTime;

	private string m_KeyTitle = "AgeGate.Title";
	private string m_KeyMessage = "AgeGate.Content";

	//---------------------------------------------------------------------------------------------//
	// METHODS

	public AgeGatePopUp()
	{
		m_TexPopUp = Resources.Load("Images/Fx/PopUp") as Texture2D;
		m_TexBg = Resources.Load("Images/Fx/black64") as Texture2D;

		// Layout is built in the iPad reference space from GUIUtil.IpadScreen, centred and lifted
		// 50 units above centre. It is converted to the real screen only at the end, so all
		// offsets share one scale.
		m_RPopUp = new Rect(0, 0, m_TexPopUp.width, m_TexPopUp.height);
		m_RPopUp.x = (GUIUtil.IpadScreen.x / 2.0f) - (m_RPopUp.width / 2.0f);
		m_RPopUp.y = (GUIUtil.IpadScreen.y / 2.0f) - (m_RPopUp.height / 2.0f) - 50;

		m_RLabel = GeometryUtil.ZoomRect(m_RPopUp, 0.6f);
		m_RTitle = new Rect(m_RLabel);
		// The title takes the top fifth of the label area. Both are then shifted right by 20, and
		// the label is moved further down so it sits below the title.
		m_RTitle.height *= 0.2f;

		m_RLabel.x += 20;
		m_RLabel.y += 40;

		m_RTitle.x += 20;
		m_RTitle.y += 20;

		m_RScreen = new Rect(0.0f, 0.0f, GUIUtil.IpadScreen.x, GUIUtil.IpadScreen.y);

		m_RScreen = GUIUtil.AdaptToScreenR(m_RScreen);
		m_RLabel = GUIUtil.AdaptToScreenR(m_RLabel);
		m_RTitle = GUIUtil.AdaptToScreenR(m_RTitle);
		m_RPopUp = GUIUtil.AdaptToScreenR(m_RPopUp);

		// From here m_KeyMessage holds what TextMgr.Get returns for the key, given the hold
		// duration, not the key itself.
		m_KeyMessage = TextMgr.Get(m_KeyMessage, m_InputDuration);
		m_TexBgColor = new Color(0.0f, 0.0f, 0.0f, m_BackgroundLayerOpacity);

		m_State = State.Closed;
	}

	public void Open(PassThroughAction _Action)
	{
		m_Action = _Action;
		m_State = State.Opened;
	}

	public void Update()
	{
		if(m_State == State.Closed)return;

		ComputeInput();
	}

	public void OnGUI()
	{		
		if(m_State == State.Closed)return;

		// GUI.color is saved and restored so the 75% black tint does not leak into GUI drawn after
		// this.
		Color tmpColor = GUI.color;

		GUI.color = m_TexBgColor;
		GUI.DrawTexture(m_RScreen, m_TexBg);
		
		GUI.color = Color.white;
		GUI.DrawTexture(m_RPopUp, m_TexPopUp);

		FontMgr.GUILabelCenteredInRect(m_RTitle, m_KeyTitle, FontMgr.Type.Title, 3, true);
		FontMgr.GUILabelCenteredInRect(m_RLabel, m_KeyMessage, FontMgr.Type.Tuto, 2, false);
		
		GUI.color = tmpColor;
	}

	private void Reset()
	{
		m_State = State.Closed;
		m_IsInputDown = false;
		m_StartInputTime = 0.0f;
		m_Action = null;
	}

	private void ComputeInput()
	{
		if(m_State == State.Opened)
		{
			// A release must be seen first, so the press that opened the pop-up cannot start the
			// hold timer.
			if(MouseFinger.TestButtonUpNoMultiTouch(m_RScreen))
			{
				m_State = State.Ready4Input;
			}
			
			return;
		}

		if(MouseFinger.TestButtonNoMultiTouch(m_RScreen))
		{
			if(MouseFinger.TestButtonNoMultiTouch(m_RPopUp))
			{
				// The first pressed frame stamps the time, and later frames compare against it. A
				// press at Time.time 10.0 fires the callback on the first frame after 13.0.
				if(m_IsInputDown == false)
				{
					m_IsInputDown = true;
					m_StartInputTime = Time.time;
				}
				else if(Time.time - m_StartInputTime > m_InputDuration)
				{	
					// The callback runs before Reset, which clears m_Action, so each Open serves a
					// single confirmation.
					m_Action();
					Reset();
					return;
				}
			}
			else
			{
				// A press anywhere outside the pop-up closes it without running the callback.
				Reset();
				return;
			}
		}
		else
		{
			// && binds tighter than ||, so Escape closes the pop-up in any case, while a release
			// closes it only once a hold has begun.
			if(m_IsInputDown && MouseFinger.TestButtonUpNoMultiTouch(m_RScreen) || Input.GetKeyDown(KeyCode.Escape))
			{
				Reset();
				return;
			}
		}
	}
}
