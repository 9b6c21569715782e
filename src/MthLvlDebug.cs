/// <summary>
/// The loaded level with its texts.
/// </summary>
public class MthLvlDebug
{
	public void OnGUISeeText()
	{
	}
}
