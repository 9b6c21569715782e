/// <summary> Makes the loggers, one per call, named after the class that asks. </summary>
public static class LogManager
{
	public static Logger getLogger(System.Type _Type, Level _Level)
	{
		return new Logger(_Type.Name, _Level);
	}
}
