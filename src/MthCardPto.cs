/// <summary>
/// What a card shows.
/// </summary>
public class MthCardPto
{
	public enum CardType
	{
		Pokemon,
	}
}
