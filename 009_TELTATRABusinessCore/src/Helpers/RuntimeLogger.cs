/*
 * Instance ILogger implementation that forwards every call to the static Logger, letting code
 * depend on the interface while output still goes through one shared logger. Overloads that take
 * an external stack level pass it through SafeIncrement before forwarding, while the two simplest
 * Log overloads hard-code level 1 and event id 0.
 */
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.Helpers
{
	public class RuntimeLogger : ILogger
	{
		/// <summary>
		/// The stack level is fixed at 1 and the event id at 0, and neither can be supplied here.
		/// </summary>
		public void Log(LogType type, string message)
		{
			Logger.Log(type, 1, 0, message);
		}

		public void Log(LogType type, string messageFormat, params object[] args)
		{
			Logger.Log(type, 1, 0, messageFormat, args);
		}

		public void Log(LogType type, int externalStackLevel, string message)
		{
			Logger.Log(type, externalStackLevel.SafeIncrement(), message);
		}

		public void Log(LogType type, int externalStackLevel, string messageFormat, params object[] args)
		{
			Logger.Log(type, externalStackLevel.SafeIncrement(), messageFormat, args);
		}

		public void Log(LogType type, int externalStackLevel, int eventId, string message)
		{
			Logger.Log(type, externalStackLevel.SafeIncrement(), eventId, message);
		}

		public void Log(LogType type, int externalStackLevel, int eventId, string messageFormat, params object[] args)
		{
			Logger.Log(type, externalStackLevel.SafeIncrement(), eventId, messageFormat, args);
		}

		/// <summary>
		/// The default level of 0 lets callers mark a trace point with no arguments; Logger
		/// receives the incremented value.
		/// </summary>
		public void LogTrace(int externalStackLevel = 0)
		{
			Logger.LogTrace(externalStackLevel.SafeIncrement());
		}

		public void LogTrace(int externalStackLevel, int eventId)
		{
			Logger.LogTrace(externalStackLevel.SafeIncrement(), eventId);
		}

		public void LogTrace(int externalStackLevel, int eventId, string message)
		{
			Logger.LogTrace(externalStackLevel.SafeIncrement(), eventId, message);
		}

		/// <summary>
		/// LogStart and LogFinish take only a stack level, with no message or event id.
		/// </summary>
		public void LogStart(int externalStackLevel = 0)
		{
			Logger.LogStart(externalStackLevel.SafeIncrement());
		}

		public void LogFinish(int externalStackLevel = 0)
		{
			Logger.LogFinish(externalStackLevel.SafeIncrement());
		}

		/// <summary>
		/// The exception overloads mirror the Log ones, offering an optional event id and either a
		/// plain message or a format with arguments, each forwarding the incremented level.
		/// </summary>
		public void LogException(System.Exception ex, int externalStackLevel = 0)
		{
			Logger.LogException(ex, externalStackLevel.SafeIncrement());
		}

		public void LogException(System.Exception ex, int externalStackLevel, int eventId)
		{
			Logger.LogException(ex, externalStackLevel.SafeIncrement(), eventId);
		}

		public void LogException(System.Exception ex, int externalStackLevel, string message)
		{
			Logger.LogException(ex, externalStackLevel.SafeIncrement(), message);
		}

		public void LogException(System.Exception ex, int externalStackLevel, int eventId, string message)
		{
			Logger.LogException(ex, externalStackLevel.SafeIncrement(), eventId, message);
		}

		public void LogException(System.Exception ex, int externalStackLevel, string messageFormat, params object[] args)
		{
			Logger.LogException(ex, externalStackLevel.SafeIncrement(), messageFormat, args);
		}

		public void LogException(System.Exception ex, int externalStackLevel, int eventId, string messageFormat, params object[] args)
		{
			Logger.LogException(ex, externalStackLevel.SafeIncrement(), eventId, messageFormat, args);
		}
		/// <summary>
		/// Redaction calls carry no stack level and go straight to the static Logger, so they act
		/// on that shared logger rather than on this instance.
		/// </summary>
		public void AddToRedactedList(string redactedItem)
		{
			Logger.AddToRedactedList(redactedItem);
		}
		public void RemoveFromRedactedList(string redactedItem)
		{
			Logger.RemoveFromRedactedList(redactedItem);
		}
	}
}
