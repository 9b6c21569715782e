/// <summary>
/// The animation of a 1 being killed, leaving in a direction.
/// </summary>
public class ActionAnimKill1 : ActionCardBase
{
	public enum Direction
	{
		Left,
		Right,
		Up
	}

	private Direction m_Direction;

	public ActionAnimKill1(MthCardBase _Card, Direction _Direction)
	{
		m_Card = _Card;
		m_Direction = _Direction;
	}
}
