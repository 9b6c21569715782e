/// <summary>
/// Pictures used by the multiply and divide rules.
/// </summary>
public class MthMultDivResources
{
}
