/// <summary>
/// Deck card pictures, loaded once and kept.
/// </summary>
public static class MthCardCardBank
{
	public static void Start()
	{
	}
}
