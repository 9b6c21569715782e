/// <summary>
/// Named logger: writes "[level] name: text" through the engine's Debug when the message's level is
/// at or above the logger's level.
/// </summary>
public class Logger
{
	readonly string m_Name;
	Level m_Level;

	public Logger(string _Name, Level _Level)
	{
		m_Name = _Name;
		m_Level = _Level;
	}

	public void SetLevel(Level _Level)
	{
		m_Level = _Level;
	}

	public void Debug(string _Format, params object[] _Args)
	{
		Write(Level.Debug, _Format, _Args);
	}

	public void Info(string _Format, params object[] _Args)
	{
		Write(Level.Info, _Format, _Args);
	}

	public void Error(string _Format, params object[] _Args)
	{
		Write(Level.Error, _Format, _Args);
	}

	void Write(Level _Level, string _Format, object[] _Args)
	{
		if (_Level < m_Level) return;
		string text = "[" + _Level + "] " + m_Name + ": " + (_Args != null && _Args.Length > 0 ? string.Format(_Format, _Args) : _Format);
		if (_Level == Level.Error)
			UnityEngine.Debug.LogError(text);
		else
			UnityEngine.Debug.Log(text);
	}
}
