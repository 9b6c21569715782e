/// <summary>
/// The lines kept after each change, for undo.
/// </summary>
public class MthCardLineList
{
	// Cleared while the win animations hide the equals sign.
	public static bool m_ShowEqual = true;

	public void UndoEqtLine()
	{
	}

	public bool CanUndo()
	{
		return false;
	}
}
