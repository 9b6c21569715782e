using UnityEngine;

/// <summary>
/// A sum: a side of the equation or a bracket.
/// </summary>
public class MthCardGroupAdd : MthCardGroupBase
{
	public MthCardGroupAdd()
	{
	}
}
