/// <summary>
/// Structural simplifications of the card tree; nothing is cancelled.
/// </summary>
public static class MthCardFunc
{
	public static void SimplifyOnlyMult(MthCardGroupBase _Group)
	{
	}

	public static void DoAllSimplification(MthCardGroupBase _Group)
	{
	}
}
