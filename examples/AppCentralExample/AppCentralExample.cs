using System;
using System.IO;
using AppCentralLib;

namespace AppCentralExample
{
	/// <summary>
	/// AppCentralLib's caller: reports to the web service at the address given, then checks and
	/// runs an update. Usage: AppCentralExample.exe http://127.0.0.1:PORT [--update-only]
	/// (IsConnected waits up to an hour for a service that does not answer).
	/// </summary>
	static class Program
	{
		static int Main(string[] args)
		{
			AppCentral.AppId = "QuavoLixExample";
			AppCentral.AppName = "QuavoLixExample";
			AppCentral.ModuleName = "AppCentralExample";
			AppCentral.EnableLog = true;
			AppCentral.BugReport.BaseUrl = args [0];
			AppCentral.Track.BaseUrl = args [0];
			AppCentral.Update.BaseUrl = args [0];

			if (args.Length == 1) {
				Console.WriteLine ("connected: {0}", AppCentral.Net.IsConnected ());
				AppCentral.Track.TrackAppOpenComplete ();
				AppCentral.Track.TrackFileOpenComplete ();
				AppCentral.Track.AddComputerInfo ();
				try {
					File.ReadAllText ("no such file.txt");
				} catch (Exception e) {
					AppCentral.BugReport.SendHandledException (e, "from the example");
					Console.WriteLine ("reported: {0}", e.GetType ().Name);
				}

				Console.WriteLine ("settings: {0}", AppCentral.ModuleSettings.FilePath);
				Console.WriteLine (File.ReadAllText (AppCentral.ModuleSettings.FilePath));
			}

			AppCentral.Update.ProgressEvent += (sender, e) => Console.WriteLine ("update: {0}", e);
			AppCentralLib.Update.AfterUpdateOperation operation;
			Console.WriteLine ("update result: {0}, then {1}", AppCentral.Update.RunUpdate (out operation), operation);
			Console.WriteLine ("written to {0}:", Directory.GetCurrentDirectory ());
			Console.WriteLine (File.ReadAllText (AppCentral.GlobalSettings.FilePath));
			return 0;
		}
	}
}
