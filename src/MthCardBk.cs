/// <summary>
/// Card textures, loaded once and kept.
/// </summary>
public static class MthCardBk
{
	public static void Start()
	{
	}

	public static void FlushAllTexture()
	{
	}
}
