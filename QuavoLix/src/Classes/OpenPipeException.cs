/*
 * PipeException subtype adding no state; message and Win32 error go straight to base.
 */
namespace QuavoLix.Classes
{
	public class OpenPipeException : QuavoLix.Classes.PipeException
	{
		#region Constructor
		public OpenPipeException (string message, int win32Error) : base (message, win32Error)
		{
		}
		#endregion
	}
}
