/*
 * Distinct PipeException subtype, so callers can catch it separately; forwards message and Win32
 * code unchanged.
 */
namespace QuavoLix.Classes
{
	public class CreatePipeException : QuavoLix.Classes.PipeException
	{
		#region Constructor
		public CreatePipeException (string message, int win32Error) : base (message, win32Error)
		{
		}
		#endregion
	}
}
