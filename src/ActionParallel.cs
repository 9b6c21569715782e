/*
 * Runs several actions side by side as one. StartAction copies the added actions into a running
 * list. Each DoAction steps every running one once and ends and drops those that finish.
 */
using System.Collections.Generic;

/// <summary>
/// Runs its actions together; finished while none of them runs.
/// </summary>
public class ActionParallel : ActionBase
{
	private List<ActionBase> m_LAction = new List<ActionBase>();

	private List<ActionBase> m_LRunning = new List<ActionBase>();

	public ActionParallel()
	{
	}

	public void AddAction(ActionBase _Action)
	{
		m_LAction.Add(_Action);
	}

	public override void StartAction()
	{
		base.StartAction();
		// Actions added after the start never run.
		m_LRunning = new List<ActionBase>(m_LAction);
	}

	public override bool DoAction()
	{
		if (!m_IsStarted)
		{
			StartAction();
		}
		for (int i = 0; i < m_LRunning.Count; )
		{
			if (m_LRunning[i].DoAction())
			{
				i++;
			}
			else
			{
				m_LRunning[i].EndAction();
				m_LRunning.RemoveAt(i);
			}
		}
		return m_LRunning.Count > 0;
	}

	public override bool OnGUI()
	{
		foreach (ActionBase Action in m_LRunning)
		{
			Action.OnGUI();
		}
		return true;
	}

	public override void EndAction()
	{
		foreach (ActionBase Action in m_LRunning)
		{
			Action.EndAction();
		}
		m_LRunning.Clear();
	}
}
