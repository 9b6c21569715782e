/// <summary>
/// Base of every animation step: StartAction, then DoAction each frame while it returns true,
/// OnGUI to draw, EndAction to stop. The first DoAction starts the action when nobody called
/// StartAction.
/// </summary>
public class ActionBase
{
	/// <summary>
	/// Set by StartAction.
	/// </summary>
	protected bool m_IsStarted;

	public ActionBase()
	{
	}

	public virtual void StartAction()
	{
		m_IsStarted = true;
	}

	/// <summary>
	/// Returns true while running, false once finished.
	/// </summary>
	public virtual bool DoAction()
	{
		if (!m_IsStarted)
		{
			StartAction();
		}
		return false;
	}

	public virtual bool OnGUI()
	{
		return true;
	}

	public virtual void EndAction()
	{
	}
}
