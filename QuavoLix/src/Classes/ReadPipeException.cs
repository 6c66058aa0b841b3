/*
 * Separate catchable PipeException type; its constructor hands message and Win32 error to base.
 */
namespace QuavoLix.Classes
{
	public class ReadPipeException : QuavoLix.Classes.PipeException
	{
		#region Constructors
		public ReadPipeException (string message, int win32Error) : base (message, win32Error)
		{
		}
		#endregion
	}
}
