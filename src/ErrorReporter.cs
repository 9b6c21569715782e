/*
 * Logs every unhandled exception of the app domain at error level, through a handler that the
 * single instance's constructor subscribes.
 */
using System;

/// <summary> Logs unhandled exceptions; one instance, made on first GetInstance. </summary>
public class ErrorReporter
{
	static ErrorReporter m_Instance;

	Logger m_Logger = LogManager.getLogger(typeof(ErrorReporter), Level.Error);

	ErrorReporter()
	{
		AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
	}

	public static ErrorReporter GetInstance()
	{
		// Nothing is logged until this first call creates the instance and subscribes the handler.
		if (m_Instance == null) m_Instance = new ErrorReporter();
		return m_Instance;
	}

	void OnUnhandledException(object _Sender, UnhandledExceptionEventArgs _Args)
	{
		m_Logger.Error("Unhandled exception: {0}", _Args.ExceptionObject);
	}
}
