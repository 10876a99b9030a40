/*
 * Pairs message text with an Info, Warning or Error type; Info is the zero default.
 */
namespace InControl
{
	public enum LogMessageType
	{
		Info,
		Warning,
		Error
	}

	public struct LogMessage
	{
		public string text;
		public LogMessageType type;
	}
}
