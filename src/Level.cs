/// <summary> Log levels, lowest first: a logger writes what is at or above its level. </summary>
public enum Level
{
	Debug,
	Info,
	Error
}
