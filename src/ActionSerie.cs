using System.Collections.Generic;

/// <summary>
/// Runs its actions one after another; the next one starts in the step where the previous ends.
/// </summary>
public class ActionSerie : ActionBase
{
	private List<ActionBase> m_LAction = new List<ActionBase>();

	private int m_Current;

	public ActionSerie()
	{
	}

	public void AddAction(ActionBase _Action)
	{
		m_LAction.Add(_Action);
	}

	public override void StartAction()
	{
		base.StartAction();
		m_Current = 0;
	}

	public override bool DoAction()
	{
		if (!m_IsStarted)
		{
			StartAction();
		}
		while (m_Current < m_LAction.Count)
		{
			if (m_LAction[m_Current].DoAction())
			{
				return true;
			}
			m_LAction[m_Current].EndAction();
			m_Current++;
		}
		return false;
	}

	/// <summary>
	/// Draws the running action.
	/// </summary>
	public override bool OnGUI()
	{
		if (m_IsStarted && m_Current < m_LAction.Count)
		{
			m_LAction[m_Current].OnGUI();
		}
		return true;
	}

	/// <summary>
	/// Stops the running action; the ones after it never start.
	/// </summary>
	public override void EndAction()
	{
		if (m_IsStarted && m_Current < m_LAction.Count)
		{
			m_LAction[m_Current].EndAction();
		}
		m_Current = m_LAction.Count;
	}
}
