using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using AppCentralLib.Utils;

namespace AppCentralLib.Update
{
	/// <summary>
	/// One update at a time: a named mutex per application, held from the check until the update
	/// ends.
	/// </summary>
	internal static class UpdateMutexManager
	{
		private static Mutex _Mutex;

		internal static bool CanUpdate()
		{
			if (_Mutex != null)
				return true;
			var mutex = new Mutex (false, "AppCentralUpdate_" + AppCentral.AppId);
			try {
				if (!mutex.WaitOne (0)) {
					mutex.Dispose ();
					return false;
				}
			} catch (AbandonedMutexException) {
			}
			_Mutex = mutex;
			return true;
		}

		internal static void CloseMutex()
		{
			if (_Mutex == null)
				return;
			try {
				_Mutex.ReleaseMutex ();
			} catch (ApplicationException) {
			}
			_Mutex.Dispose ();
			_Mutex = null;
		}
	}

	/// <summary>
	/// Puts the files of an update in place.
	/// </summary>
	internal static class UpdateManager
	{
		/// <summary>
		/// Downloads every file into an appCentralUpdate_ folder under the current directory and
		/// checks its md5, then puts each at its relative path (a file in use is renamed to
		/// ".delete_..." first, and a restart is then asked for), carries out its action and
		/// stores its version. False when anything fails.
		/// </summary>
		internal static bool Apply(UpdateCheckResponse response, out AfterUpdateOperation operation)
		{
			operation = AfterUpdateOperation.None;
			string root = Directory.GetCurrentDirectory ();
			string folder = Path.Combine (root, "appCentralUpdate_" + DateTime.Now.Ticks);
			long total = response.Files.Sum (f => f.Size), done = 0;
			try {
				Directory.CreateDirectory (folder);
				using (var client = new WebClient ()) {
					foreach (UpdateFile file in response.Files) {
						AppCentral.Update.RaiseEvent (new UpdateEventArgs (response.Files, done, total, Percent (done, total), ProgressType.Downloading));
						string downloaded = Path.Combine (folder, file.FileName);
						client.DownloadFile (file.URL, downloaded);
						if (!string.Equals (Md5.GetHashWithAttempts (downloaded), file.Hash, StringComparison.InvariantCultureIgnoreCase))
							throw new InvalidDataException ("Wrong md5 for " + file.URL);
						done += file.Size;
					}
				}

				foreach (UpdateFile file in response.Files) {
					string target = Path.Combine (root, file.Path);
					Directory.CreateDirectory (Path.GetDirectoryName (target));
					if (File.Exists (target)) {
						try {
							File.Delete (target);
						} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
							File.Move (target, target + ".delete_" + DateTime.Now.Ticks);
							operation = AfterUpdateOperation.Restart;
						}
					}
					File.Move (Path.Combine (folder, file.FileName), target);
					if (file.Action == UpdateFileAction.Execute)
						Process.Start (target);
					AppCentral.GlobalSettings.SetValue (AppCentral.Update.GetFilesInfoBaseSettingsKey () + file.FileName.ToLowerInvariant (), file.VersionInt, true);
					AppCentral.Update.RaiseEvent (new UpdateEventArgs (response.Files, done, total, 100, operation, ProgressType.Installing));
				}
				return true;
			} catch (Exception e) {
				Log.Append ("Update failed: {0}", e);
				return false;
			} finally {
				try {
					Directory.Delete (folder, true);
				} catch {
				}
			}
		}

		private static int Percent(long done, long total)
		{
			return total == 0 ? 0 : (int)(done * 100 / total);
		}
	}
}
