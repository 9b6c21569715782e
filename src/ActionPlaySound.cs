/// <summary>
/// Plays a sound once when it starts, then ends.
/// </summary>
public class ActionPlaySound : ActionBase
{
	private string m_Path;

	private ActionPlaySound(string _Path)
	{
		m_Path = _Path;
	}

	/// <summary>
	/// A sound of Resources (path without extension) at full volume.
	/// </summary>
	public static ActionPlaySound CreatePlaySoundDefault(string _Path)
	{
		return new ActionPlaySound(_Path);
	}

	public override void StartAction()
	{
		base.StartAction();
		GOMusicMgr.PlayClip2D(m_Path, 1f);
	}
}
