using System.Drawing;
using System.Reflection;

namespace QuavoLix.ContextMenu.Properties
{
	/// <summary>
	/// The embedded resources of the handler
	/// </summary>
	internal static class Resources
	{
		static Icon _Favicon;

		/// <summary>
		/// The menu icon (a blank placeholder)
		/// </summary>
		internal static Icon favicon
		{
			get
			{
				if (_Favicon == null)
					_Favicon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("QuavoLix.ContextMenu.Properties.favicon.ico"));
				return _Favicon;
			}
		}
	}
}
