/// <summary>
/// The level's tutorial and hint texts.
/// </summary>
public class MthTutoMgr
{
	public MthTutoMgr()
	{
	}

	public bool IsBlocking()
	{
		return false;
	}

	public bool HasHintTuto()
	{
		return false;
	}

	public void DoHintTuto()
	{
	}

	public void DoUndoTuto()
	{
	}

	public void RestartTuto()
	{
	}

	public void EndTuto()
	{
	}

	public void Update()
	{
	}

	public void FixedUpdate()
	{
	}

	public void OnGUI()
	{
	}
}
