/// <summary>
/// The score window shown after a level is won.
/// </summary>
public class MthMenuWin
{
	public MthMenuWin()
	{
	}

	public void Open()
	{
	}

	public void Close()
	{
	}

	public bool HasFinished()
	{
		return false;
	}

	public void OnGUI()
	{
	}
}
