/// <summary>
/// An equation line: left side = right side.
/// </summary>
public class MthCardLine
{
	public MthCardGroupBase m_LeftSide = new MthCardGroupAdd();
	public MthCardGroupBase m_RightSide = new MthCardGroupAdd();
}
