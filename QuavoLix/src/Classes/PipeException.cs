using System;

namespace QuavoLix.Classes
{
	/// <summary>
	/// A named pipe operation failed; Win32Error holds the Windows error code.
	/// </summary>
	public class PipeException : Exception
	{
		#region Properties
		public int Win32Error { get; private set; }
		#endregion

		#region Constructor
		public PipeException (string message, int win32Error) : base (message)
		{
			Win32Error = win32Error;
		}
		#endregion
	}
}
