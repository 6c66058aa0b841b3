/*
 * PipeException subtype distinguished only by its type; base receives message and Win32 code.
 */
namespace QuavoLix.Classes
{
	public class WritePipeException : QuavoLix.Classes.PipeException
	{
		#region Constructors
		public WritePipeException (string message, int win32Error) : base (message, win32Error)
		{
		}
		#endregion
	}
}
