using System.Collections.Generic;

/// <summary>
/// Holds the running actions handed over by the rules: steps them in FixedUpdate, drops the
/// finished ones and draws them in OnGUI.
/// </summary>
public class ActionMgr
{
	private List<ActionBase> m_LAction = new List<ActionBase>();

	public ActionMgr()
	{
	}

	public void Start()
	{
		m_LAction.Clear();
	}

	public void AddAction(ActionBase _Action)
	{
		m_LAction.Add(_Action);
	}

	/// <summary>
	/// True when no action runs.
	/// </summary>
	public bool IsEmpty()
	{
		return m_LAction.Count == 0;
	}

	public void FixedUpdate()
	{
		// A copy: a stepped action may hand over new ones, which run from the next step.
		foreach (ActionBase Action in new List<ActionBase>(m_LAction))
		{
			if (!Action.DoAction())
			{
				Action.EndAction();
				m_LAction.Remove(Action);
			}
		}
	}

	public void OnGUI()
	{
		foreach (ActionBase Action in new List<ActionBase>(m_LAction))
		{
			Action.OnGUI();
		}
	}
}
