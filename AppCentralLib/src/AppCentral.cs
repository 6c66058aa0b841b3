/*
 * Reports exceptions, sends usage-tracking requests, tests network reachability and drives the
 * update process against a configurable web service. The nested classes share identifiers resolved
 * lazily on the outer class: AppId, HwId, CmpId, SubId and the module hash. The company and sub
 * identifiers come from HKLM, and settings files live under the program data folder named by
 * AppName. The static constructor moves the process's current directory to this library's folder,
 * so relative paths used for hashing and update cleanup resolve there. AppName and ModuleName must
 * be set before settings are first read, because each Settings object is built once and cached.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using AppCentralLib.Utils;
using AppCentralLib.Config;
using AppCentralLib.Update;
using Microsoft.Win32;
using System.Collections.Generic;
using AppCentralLib.Net;
using System.Net.NetworkInformation;

namespace AppCentralLib
{
	public static class AppCentral
	{
		/// <summary>
		/// Class for submitting exception data to the Web Service
		/// </summary>
		public static class BugReport
		{
			/// <summary>
			/// Numeric codes sent as "ex_type" so the service can tell caught exceptions from
			/// unhandled ones.
			/// </summary>
			private const int HANDLED = 1;
			private const int UNHANDLED = 2;

			private const string URL_SENDEX = "/api/exception/add";

			private static string _BaseUrl = "http://gw.telemetry.example";

			public static string BaseUrl {
				get { return _BaseUrl; }
				set { _BaseUrl = value; }
			}

			internal struct ExceptionData
			{
				internal string Name;
				internal string Class;
				internal string Method;
				internal string StackTrace;
				internal string Text;
			}

			/// <summary>
			/// Fills the report fields from the exception and picks the frame whose class and
			/// method are reported. Any failure while walking frames is swallowed, leaving "No
			/// Class" and "No Method". This also happens when the trace has no frames and source
			/// stays null.
			/// </summary>
			private static ExceptionData GetExceptionData(Exception e, bool useCustomStackTrace, int step)
			{
				ExceptionData ret = new ExceptionData ();
				ret.Name = e.GetType ().Name;
				ret.StackTrace = e.StackTrace;
				ret.Text = e.ToString ();
				ret.Class = "No Class";
				ret.Method = "No Method";

				System.Diagnostics.StackTrace stackTrace = null;
				MethodBase source = null;
				try
				{
					// An exception that was never thrown has no trace of its own, so the current
					// thread's stack is used instead, without file information.
					if (!string.IsNullOrEmpty (e.StackTrace))
						stackTrace = new System.Diagnostics.StackTrace (e);
					else
						stackTrace = new System.Diagnostics.StackTrace (false);

					if (useCustomStackTrace && !string.IsNullOrEmpty (e.StackTrace)) {
						try{
							// Counts step frames inward from the outermost frame of the thrown
							// exception. With 5 frames and step 1, frame 3 is used. If step runs
							// past the trace, the outermost frame is used.
							source = stackTrace.GetFrame (stackTrace.FrameCount - 1 - step).GetMethod ();
						}
						catch{
							source = stackTrace.GetFrame (stackTrace.FrameCount - 1).GetMethod ();
						}
					} else {
						Type classType = typeof(BugReport);
						// Stops at the first method not declared by BugReport, Log or a type
						// BugReport is assignable from. The exception's own trace is searched from
						// its outermost frame inward (where it was caught); the current thread's
						// from its innermost frame outward (past BugReport, to the reporting caller).
						bool ownTrace = !string.IsNullOrEmpty (e.StackTrace);
						for (int i = stackTrace.FrameCount - 1; i >= 0; i--)
						{
							source = stackTrace.GetFrame (ownTrace ? i : stackTrace.FrameCount - 1 - i).GetMethod ();
							if (source.DeclaringType != classType
								&& source.DeclaringType != typeof(Log)
								&& !classType.IsAssignableFrom (source.DeclaringType))
							{
								break;
							}
						}
					}

					ret.Class = source.DeclaringType.FullName;
					ret.Method = source.Name;
				}
				catch
				{
				}

				return ret;
			}

			/// <summary>
			/// Drops exception kinds that are not reported, then builds one JSON object from
			/// identifiers, host details and frame data. It posts that object as the single form
			/// parameter "j". Any error while building or posting is written to the log and never
			/// rethrown to the caller.
			/// </summary>
			private static void SendException(int exType, Exception e, string extraInfos, bool useCustomStackTrace, int step)
			{
				if (e is System.Runtime.InteropServices.SEHException)
					return;

				// Out-of-disk-space IO errors are recognised only by substrings of the message
				// text, so other wordings are still reported.
				if (e is IOException && (e.Message.Contains ("enough space") || e.Message.Contains ("disco insufficiente")))
					return;

				// Type Initialization or Type Load Exceptions can happen because of the
				// software cache, and cannot be reported
				if (e is TypeInitializationException)
					return;

				if (e is TypeLoadException)
					return;
				
				// Access Violation Exceptions can happen when external code try
				// to access some parts of .Net that .Net protects, so this is
				// in fact another Exception, so it must be removed. 
				if (e is AccessViolationException)
					return;	
				
				try {
					JSONCreator jsonCreator = new JSONCreator ();
					jsonCreator.Add ("guid", AppId);
					jsonCreator.Add ("hwid", HwId);
					jsonCreator.Add ("ex_type", exType);
					jsonCreator.Add ("cmp_id", CmpId);
					jsonCreator.Add ("sub_id", SubId);
					// The running process list goes first, then a newline, then the caller's extra
					// text (which may be null).
					jsonCreator.Add("ex_extra_info", ProcessUtils.GetProcessListString() + "\n" + extraInfos);
					jsonCreator.Add("fw_version", Environment.Version.ToString());
					jsonCreator.Add ("hw_os", HwInfo.GetOs ());
					jsonCreator.Add ("hw_service_pack", HwInfo.GetSp ());
					jsonCreator.Add ("hw_arch", HwInfo.GetArch ());
					jsonCreator.Add ("ex_module_hash", ModuleHash);

					ExceptionData data = GetExceptionData(e, useCustomStackTrace, step);
					jsonCreator.Add ("ex_name", data.Name);
					jsonCreator.Add("ex_module", data.Class);
					jsonCreator.Add("ex_method", data.Method);
					jsonCreator.Add ("ex_stack_trace", data.StackTrace);
					var ex_text = data.Text;

					// Only the first inner exception is appended here, after a blank line, on top
					// of whatever the exception's own ToString already contains.
					if (e.InnerException != null)
						ex_text = ex_text + "\r\n\r\nInner Exception :\r\n" + e.InnerException.ToString();

					jsonCreator.Add("ex_text", ex_text);

					HttpWebRequestService.CallPostSingle (BaseUrl + URL_SENDEX,
						new HttpRequestParameter ("j", jsonCreator.ToString ()), HttpWebRequestService.CallingFrom.None);
				} catch (Exception ex) {
						Log.Append (ex.ToString ());
				}
			}

			/// <summary>
			/// Call this method with a handled exception to send to the Web Service.
			/// </summary>
			/// <param name="e">Exception to report</param>
			/// <param name="extraInfos">Extra informations to be sent</param>
			public static void SendHandledException(Exception e, string extraInfos = null, int step = 0, bool useCustomStackTrace = false)
			{
				SendException (HANDLED, e, extraInfos, useCustomStackTrace, step);
			}

			/// <summary>
			/// Call this method with a unhandled exception to send to the Web Service.
			/// </summary>
			/// <param name="e">Exception to report</param>
			/// <param name="extraInfos">Extra informations to be sent</param>
			public static void SendUnhandledException(Exception e, string extraInfos = null, int step = 0, bool useCustomStackTrace = false)
			{
				SendException (UNHANDLED, e, extraInfos, useCustomStackTrace, step);
			}
		}

		/// <summary>
		/// Class that contains all network related methods.
		/// </summary>
		public static class Net
		{
			private const int MIN_COUNT_PING = 30;
			private const int MAX_ATTEMPT = 360;
			/// <summary>
			/// Check whether system is connected or not.
			/// </summary>
			/// <returns></returns>
			public static bool IsConnected()
			{
				int count = 0;
				bool returnValue = false;
				int c = 1;
				// Up to 360 tries with a 10-second sleep after each failure, so a machine that
				// stays offline blocks the caller for about an hour before false is returned.
				while (count < MAX_ATTEMPT)
				{
					if (TestConnection.Test())
					{
						returnValue = true;
						break;
					}
					else
					{
						// The ping fallback runs only on every 30th failed try (c = 30, 60, ...),
						// after TestConnection has also failed on that try.
						if (c % MIN_COUNT_PING == 0)
						{
							if (Pinger.Ping())
							{
								returnValue = true;
								break;
							}

						}
						System.Threading.Thread.Sleep(10000);
						count++;
						c++;
					}
				}
				return returnValue;
			}
		}

		/// <summary>
		/// Class for tracking events.
		///
		/// Allow your executables/libraries to report statistics to the Web Service.
		/// </summary>
		public static class Track
		{
			/// <summary>
			/// Path templates appended to BaseUrl; each placeholder is filled in order from the
			/// arguments passed to string.Format at the call sites below.
			/// </summary>
			private const string URL_APP_INSTALL = "/{0}/in/{1}/{2}";
			private const string URL_APP_UNINSTALL = "/{0}/un/{1}/{2}";
			private const string URL_APP_OPEN = "/{0}/o/{1}/{2}";
			private const string URL_APP_DAILY_OPEN = "/{0}/od/{1}/{2}";
			private const string URL_APP_AUTO_OPEN = "/{0}/ou/{1}/trkfile/{2}/{3}";
			private const string URL_ADD_PC = "/api/pc/add";

			private const string URL_FILE_OPEN = "/{0}/o/{1}/trkfile/{2}/{3}";
			private const string URL_FILE_DAILY_OPEN = "/{0}/od/{1}/trkfile/{2}/{3}";
			private const string URL_FILE_AUTO_OPEN = "/{0}/ou/{1}/trkfile/{2}/{3}/{4}";

			private static string _BaseUrl = "http://gw.telemetry.example";

			public static string BaseUrl {
				get { return _BaseUrl; }
				set { _BaseUrl = value; }
			}

			/// <summary>
			/// Day-of-year and year joined by a dot, so the value changes once per calendar day and
			/// day 45 of one year differs from day 45 of the next.
			/// </summary>
			private static string CurrentDay {
				get {
					return string.Format ("{0}.{1}", DateTime.Today.DayOfYear, DateTime.Today.Year);
				}
			}

			/// <summary>
			/// Prefix for this class's keys in module settings, so different AppId values keep
			/// separate daily markers in the same file.
			/// </summary>
			internal static string GetBaseSettingsKey() {
				return string.Format ("{0}_TrackInfo_", AppId);
			}

			/// <summary>
			/// Track application installation
			/// </summary>
			/// <param name="async">Should call be asynchronous?</param>
			public static void TrackAppInstall(bool async = false) {
				// All tracking methods hand their request to Run, so with async false the HTTP
				// call happens on the caller's thread before the method returns.
				AppCentral.Run (
					delegate {
						HttpWebRequestService.CallGetNoEx (
							BaseUrl +
							string.Format (URL_APP_INSTALL,
								AppId,
								CmpId,
								 SubId), HttpWebRequestService.CallingFrom.None);
					}, async);
			}

			/// <summary>
			/// Track application uninstallation
			/// </summary>
			/// <param name="async">Should call be asynchronous?</param>
			public static void TrackAppUninstall(bool async = false) {
				AppCentral.Run (
					delegate {
						HttpWebRequestService.CallGetNoEx (
							BaseUrl +
							string.Format (URL_APP_UNINSTALL,
								AppId,
								CmpId,
								 SubId), HttpWebRequestService.CallingFrom.None);
					}, async);
			}

			/// <summary>
			/// Track application open
			/// </summary>
			/// <param name="async">Should call be asynchronous?</param>
			public static void TrackAppOpen(bool async = false) {
				AppCentral.Run (
					delegate() {
						HttpWebRequestService.CallGetNoEx (
							BaseUrl +
							string.Format (URL_APP_OPEN,
								AppId,
								CmpId,
								SubId), HttpWebRequestService.CallingFrom.None);
					}, async);
			}

			/// <summary>
			/// Track application open daily
			/// </summary>
			/// <param name="async">Should call be asynchronous?</param>
			public static void TrackAppDailyOpen(bool async = false) {
				AppCentral.Run (
					delegate() {
						// The stored day is written before the request is sent, so at most one
						// daily-open request per day is attempted even if that request fails.
						if (!ModuleSettings.GetValue<string>(GetBaseSettingsKey() + "TrackAppDailyOpen_Day").Equals(CurrentDay))
						{
							ModuleSettings.SetValue (GetBaseSettingsKey() + "TrackAppDailyOpen_Day", CurrentDay, true);
							HttpWebRequestService.CallGetNoEx (
								BaseUrl +
								string.Format (URL_APP_DAILY_OPEN,
									AppId,
									CmpId,
									SubId), HttpWebRequestService.CallingFrom.None);
						}
					}, async);
			}

			/// <summary>
			/// Track application automatic open
			/// </summary>
			/// <param name="async">Should call be asynchronous?</param>
			public static void TrackAppOpenAuto(bool async = false) {
				AppCentral.Run (
					delegate() {
						HttpWebRequestService.CallGetNoEx (
							BaseUrl +
							string.Format (URL_APP_AUTO_OPEN,
								AppId,
								CmpId,
								HwId,
								SubId), HttpWebRequestService.CallingFrom.None);
					}, async);
			}

			/// <summary>
			/// Add computer's hardware and software info to database.
			/// </summary>
			/// <param name="async">Should call be asynchronous?</param>
			public static void AddComputerInfo(bool async = false)
			{
				AppCentral.Run (
					delegate() {
						// URL_ADD_PC has no placeholder, so AppId is not placed in the path; the
						// hardware description goes in the posted "j" parameter.
						HttpWebRequestService.CallPostNoEx (
							BaseUrl +
							string.Format(URL_ADD_PC,
								AppId), new HttpRequestParameter("j", HwInfo.ToJSON()), HttpWebRequestService.CallingFrom.None);
					}, async);
			}

			/// <summary>
			/// Track application open and open daily
			/// </summary>
			/// <param name="async">Should call be asynchronous?</param>
			public static void TrackAppOpenComplete(bool async = false) {
				// With async true each call starts its own thread, so the daily and plain open
				// requests may reach the server in either order.
				TrackAppDailyOpen (async);
				TrackAppOpen (async);
			}

			/// <summary>
			/// Track the opening of a given file
			/// </summary>
			/// <param name="async">Should call be asynchronous?</param>
			public static void TrackFileOpen(bool async = false) {
				// The module hash is the MD5 of the entry executable, so the service can tell
				// which build of the file was opened.
				AppCentral.Run (
					delegate() {
						HttpWebRequestService.CallGetNoEx (
							BaseUrl +
							string.Format (URL_FILE_OPEN,
								AppId,
								CmpId,
								ModuleHash,
								SubId), HttpWebRequestService.CallingFrom.None);
					}, async);
			}

			/// <summary>
			/// Track the opening by day of the given file
			/// </summary>
			/// <param name="async">Should call be asynchronous?</param>
			public static void TrackFileDailyOpen(bool async = false) {
				AppCentral.Run (
					delegate() {
						if (!ModuleSettings.GetValue<string>(GetBaseSettingsKey() + "TrackFileDailyOpen_Day").Equals(CurrentDay))
						{
							ModuleSettings.SetValue (GetBaseSettingsKey() + "TrackFileDailyOpen_Day", CurrentDay, true);
							HttpWebRequestService.CallGetNoEx (
								BaseUrl +
								string.Format (URL_FILE_DAILY_OPEN,
									AppId,
									CmpId,
									ModuleHash,
									SubId), HttpWebRequestService.CallingFrom.None);
						}
					}, async);
			}

			/// <summary>
			/// Track the automatic opening of a given file
			/// </summary>
			/// <param name="async">Should call be asynchronous?</param>
			public static void TrackFileOpenAuto(bool async = false) {
				AppCentral.Run (
					delegate() {
						// Five placeholders, filled in order: AppId, CmpId, HwId, SubId, then the
						// module hash.
						HttpWebRequestService.CallGetNoEx (
							BaseUrl +
							string.Format (URL_FILE_AUTO_OPEN,
								AppId,
								CmpId,
								HwId,
								SubId,
								ModuleHash), HttpWebRequestService.CallingFrom.None);
					}, async);
			}

			/// <summary>
			/// Track the opening of a given file and also
			/// track the opening by day of the file.
			/// </summary>
			/// <param name="async">Should call be asynchronous?</param>
			public static void TrackFileOpenComplete(bool async = false) {
				TrackFileDailyOpen (async);
				TrackFileOpen (async);
			}
		}

		public static class Update
		{
			/// <summary>
			/// Backing delegate for ProgressEvent; the custom add and remove swap it atomically
			/// instead of taking a lock.
			/// </summary>
			private static EventHandler<UpdateEventArgs> _ProgressEvent;
			public static event EventHandler<UpdateEventArgs> ProgressEvent
			{
				add
				{
					EventHandler<UpdateEventArgs> oldHandler;
					EventHandler<UpdateEventArgs> origHandler;
					do
					{
						oldHandler = _ProgressEvent;
						// Compare-and-swap loop: if another thread changed the field between the
						// read and the exchange, CompareExchange returns a different value and the
						// combine is retried.
						var newHandler = (EventHandler<UpdateEventArgs>)Delegate.Combine(oldHandler, value);
						origHandler = System.Threading.Interlocked.CompareExchange(ref _ProgressEvent, newHandler, oldHandler);
					} while (origHandler != oldHandler);
				}

				remove
				{
					EventHandler<UpdateEventArgs> oldHandler;
					EventHandler<UpdateEventArgs> origHandler;
					do
					{
						oldHandler = _ProgressEvent;
						var newHandler = (EventHandler<UpdateEventArgs>)Delegate.Remove(oldHandler, value);
						origHandler = System.Threading.Interlocked.CompareExchange(ref _ProgressEvent, newHandler, oldHandler);
					} while (origHandler != oldHandler);
				}
			}

			/// <summary>
			/// Handlers are called synchronously on the thread raising the event, with a null
			/// sender since the class is static.
			/// </summary>
			internal static void RaiseEvent(UpdateEventArgs args)
			{
				if (_ProgressEvent != null)
					_ProgressEvent(null, args);
			}

			private static string _BaseUrl = "http://gw.telemetry.example";

			public static string BaseUrl {
				get { return _BaseUrl; }
				set { _BaseUrl = value; }
			}

			private static string _RsaSign = null;
			public static string RsaSign {
				get { return  _RsaSign; }
				set { _RsaSign = value; }
			}

			private static int _RsaSignKeySize = 0;
			public static int RsaSignKeySize {
				get { return _RsaSignKeySize; }
				set { _RsaSignKeySize = value; }
			}

			private static int _RsaSignSignatureSize = 0;
			public static int RsaSignSignatureSize {
				get { return _RsaSignSignatureSize; }
				set { _RsaSignSignatureSize = value; }
			}

			public static string GetBaseSettingsKey() {
				return string.Format ("{0}_UpdateInfo_", AppId);
			}

			public static string GetFilesInfoBaseSettingsKey() {
				return string.Format ("{0}_UpdateInfo_Files_", AppId);
			}

			/// <summary>
			/// Removes top-level folders in the current directory whose names contain
			/// "appCentralUpdate_". Each deletion is retried through RunRetry, and a folder that
			/// still cannot be deleted is left in place.
			/// </summary>
			private static void DeleteOldUpdates()
			{
				try
				{
					string[] dirs = Directory.GetDirectories(Directory.GetCurrentDirectory(), "*appCentralUpdate_*", SearchOption.TopDirectoryOnly);
					for (int ind = 0; ind < dirs.Length; ind++)
					{
						ThreadStart ts = null;
						string dirName = dirs[ind];
						try
						{
							ts = delegate()
								{
									Log.Append ("delete {0}", dirName);
									Directory.Delete(dirName, true);
								};

							RunRetry (ts);
						}
						catch { }
					}
				}
				catch { }
			}

			private static void DeleteOldFilesUpdate()
			{
				try
				{
					// Searches every subfolder of the current directory for names containing
					// ".delete" and deletes each match with the same retry logic.
					string[] files = Directory.GetFiles(Directory.GetCurrentDirectory(), "*.delete*", SearchOption.AllDirectories);
					for (int ind = 0; ind < files.Length; ind++)
					{
						ThreadStart ts = null;
						string file = files[ind];
						try
						{
							ts = delegate()
								{
									Log.Append ("delete {0}", file);
									System.IO.File.Delete(file);
								};

							AppCentral.RunRetry (ts);
						}
						catch { }
					}
				}
				catch {}
			}

			/// <summary>
			/// Saves the release, beta flag and database version from the server response to global
			/// settings.
			/// </summary>
			private static void UpdateVersions(UpdateCheckResponse updateResponse) {
				GlobalSettings.SetValue (GetBaseSettingsKey () + "AppVersion", 			updateResponse.Release, true);
				GlobalSettings.SetValue (GetBaseSettingsKey () + "IsBeta", 				updateResponse.ReleaseIsBeta, true);
				GlobalSettings.SetValue (GetBaseSettingsKey () + "DbVersion", 			updateResponse.DbVersion, 	true);
			}

			/// <summary>
			/// Returns null without contacting the server when the update mutex cannot be taken,
			/// before any Checking event is raised.
			/// </summary>
			public static UpdateCheckResponse CheckUpdate(bool acceptBeta = false, bool force = false) {
				if (!UpdateMutexManager.CanUpdate ())
					return null;

				RaiseEvent (new UpdateEventArgs (null, 0, 0, 0, ProgressType.Checking));
				return UpdateChecker.Check (acceptBeta, force);
			}

			public static UpdateResponse RunUpdate(UpdateCheckResponse updateResponse) {
				AfterUpdateOperation operation = AfterUpdateOperation.None;

				return RunUpdate (out operation, updateResponse);
			}

			public static UpdateResponse RunUpdate(bool acceptBeta = false, bool force = false) {
				AfterUpdateOperation operation = AfterUpdateOperation.None;

				return RunUpdate (out operation, acceptBeta, force);
			}

			/// <summary>
			/// Cleans leftovers from earlier updates before checking, so files marked for deletion
			/// are gone before a new update is applied.
			/// </summary>
			public static UpdateResponse RunUpdate(out AfterUpdateOperation operation, bool acceptBeta = false, bool force = false) {
				DeleteOldUpdates ();
				DeleteOldFilesUpdate ();
				operation = AfterUpdateOperation.None;

				return RunUpdate (out operation, CheckUpdate(acceptBeta, force));
			}

			public static UpdateResponse RunUpdate(out AfterUpdateOperation operation, UpdateCheckResponse updateResponse) {
				// This starting value is always replaced below, so the method returns Success,
				// Failed or UpToDate.
				UpdateResponse returnValue = UpdateResponse.Busy; 
				operation = AfterUpdateOperation.None;

				// A response with an empty file list counts as up to date; its versions are still
				// saved.
				if (updateResponse != null && updateResponse.Files.Count > 0) {
					if (UpdateManager.Apply (updateResponse, out operation)) {
						returnValue = UpdateResponse.Success;
						RaiseEvent (new UpdateEventArgs (updateResponse.Files, 0, 0, 100, operation, ProgressType.Completed));

						UpdateVersions (updateResponse);
					} else {
						returnValue = UpdateResponse.Failed;
						RaiseEvent (new UpdateEventArgs (null, 0, 0, 0, AfterUpdateOperation.None, ProgressType.Failed));
					}
				} else {
					// A null response (mutex taken, or no answer) has no versions to store.
					if (updateResponse != null)
						UpdateVersions (updateResponse);
					returnValue = UpdateResponse.UpToDate;
					RaiseEvent (new UpdateEventArgs (null, 0, 0, 0, AfterUpdateOperation.None, ProgressType.UpToDate));
				}

				// Runs on every path, including when CheckUpdate returned null without taking the
				// mutex.
				UpdateMutexManager.CloseMutex ();

				return returnValue;
			}
		}

		internal delegate bool BooleanDelegate();

		private static string _CmpId		= null;
		private static string _SubId		= null;
		private static string _AppName 		= null;
		private static Settings _ModuleSettings 	= null;
		private static Settings _GlobalSettings	= null;
		private static string _ModuleHash   = null;
		private static string _LocalHash = null;

		public static string AppId {get; set;}

		public static string ModuleName {get; set;}

		public static string ModulePath {get; set;}

		public static bool UsingGlobalSettings {get; set;}

		public static bool EnableLog {get; set;}

		/// <summary>
		/// Sets the current directory to this assembly's folder before any member is used, so every
		/// relative path in the class resolves there. It also turns global settings on by default
		/// and flushes the DNS resolver cache.
		/// </summary>
		static AppCentral()
		{
			Directory.SetCurrentDirectory(DirectoryUtils.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
			UsingGlobalSettings = true;

			Win32.DnsFlushResolverCache();
		}

		/// <summary>
		/// Not cached here; each access calls HardwareKey again.
		/// </summary>
		public static string HwId {
			get {
				return HardwareKey.GetUniqueKey ();
			}
		}

		/// <summary>
		/// Stores only the entry assembly's file name, which ModuleHash joins to the current
		/// directory (this library's folder).
		/// </summary>
		private static string GetModulePath()
		{
			if (string.IsNullOrEmpty (ModulePath))
				ModulePath = FileUtils.GetFileName (Assembly.GetEntryAssembly ().Location);

			return ModulePath;
		}

		internal static string ModuleHash {
			get {
				// Cached after the first success; if hashing throws, the field stays empty and the
				// next access tries again.
				if (string.IsNullOrEmpty (_ModuleHash)) {
					try{
						_ModuleHash = Md5.GetHashWithAttempts (Path.Combine(
							Directory.GetCurrentDirectory (), GetModulePath ()));
					}
					catch{
					}
				}
				return _ModuleHash;
			}
		}
				
		internal static string LocalHash {
			get {
				if (string.IsNullOrEmpty (_LocalHash)) {
					try{
						_LocalHash = Md5.GetHashWithAttempts (Assembly.GetExecutingAssembly ().Location);
					}
					catch{
					}
				}
				return _LocalHash;
			}
		}

		/// <summary>
		/// Built once as the settings file ModuleName.conf in the AppName folder under program
		/// data. If AppName or ModuleName changes later, the cached file is still used.
		/// </summary>
		public static Settings ModuleSettings {
			get {
				if (_ModuleSettings == null) {
					string settingsFile = Path.Combine (DirectoryUtils.GetProgramDataFolder (), AppName);
					settingsFile = Path.Combine (settingsFile, ModuleName + ".conf");
					_ModuleSettings = new Settings (settingsFile);
				}

				return _ModuleSettings;
			}
		}

		public static Settings GlobalSettings {
			get {
				// When global settings are off, module settings are returned instead, so global
				// keys such as the update versions land in the module file.
				if (UsingGlobalSettings) {
					if (_GlobalSettings == null)
					{
						string settingsFile = Path.Combine (DirectoryUtils.GetProgramDataFolder (), AppName);
						settingsFile = Path.Combine (settingsFile, AppName + ".global.conf");
						_GlobalSettings = new Settings (settingsFile);
					}

					return _GlobalSettings;
				} else
					return ModuleSettings;
			}
		}

		public static string AppName {
			internal get 
			{
				return _AppName;
			}

			set {
				_AppName = value;

				// Stores the hardware id as "hw" under HKLM Software\AppName. A missing key or
				// lack of write access is ignored.
				try {
					using (RegistryKey parent = Registry.LocalMachine.OpenSubKey ("Software\\" + _AppName, true)) {
						parent.SetValue ("hw", HwId, RegistryValueKind.String);
					}
				} catch {
				}
			}
		}

		internal static string CmpId {
			get {
				if (string.IsNullOrEmpty (_CmpId)) {
					// A missing key or value throws and returns "0" without caching, so the
					// registry is read again on each access. An empty value is cached as "0".
					try {
						using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey ("Software\\" + AppName, false)) {
							_CmpId = regKey.GetValue ("cmp").ToString ();
						}

						if (string.IsNullOrEmpty(_CmpId))
							_CmpId = "0";
					}
					catch {
						return "0";
					}
				}

				return _CmpId;
			}
		}

		internal static string SubId {
			get {
				if (string.IsNullOrEmpty (_SubId)) {
					// Same pattern as CmpId: the "subid" value, "NoSubId" when empty (cached) or
					// unreadable (not cached).
					try {
						using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey ("Software\\" + AppName, false)) {
							_SubId = regKey.GetValue ("subid").ToString ();
						}

						if (string.IsNullOrEmpty(_SubId))
							_SubId = "NoSubId";
					}
					catch {
						return "NoSubId";
					}
				}

				return _SubId;
			}
		}

		/// <summary>
		/// Calls action until it returns true, up to attempt times, sleeping five seconds after
		/// each false result, including the last. With the default of 10, a steady failure costs
		/// about 50 seconds.
		/// </summary>
		internal static bool AttemptOperation(BooleanDelegate action, int attempt = 10)
		{
			int i = 1;

			while (i <= attempt) {
				if (action ())
					return true;

				i++;
				Thread.Sleep (5000);
			}

			return false;
		}

		/// <summary>
		/// Runs action until it completes without throwing, up to maxAttempt times, logging each
		/// exception and waiting five seconds. After the last failure it returns without throwing,
		/// so callers cannot tell success from giving up.
		/// </summary>
		internal static void RunRetry(ThreadStart action, int maxAttempt = 10, bool sendException = true)
		{
			bool completed = false;
			int attempt = 1;
			Exception lastException = null;

			while (!completed && attempt <= maxAttempt) {
				try {
					action ();
					completed = true;
					lastException = null;
				} catch (Exception e) {
					completed = false;
					attempt++;
					lastException = e;
					Log.Append (e.ToString ());
					System.Threading.Thread.Sleep (5000);
				}
			}
		}

		internal static void Run(ThreadStart action, bool async = true)
		{
			// Synchronous runs share the caller's thread, so exceptions from action reach the
			// caller.
			if (!async)
				action ();
			else {
				var t = new Thread (action);
				// Background threads do not keep the process alive, so a pending request can be
				// cut off when the application exits.
				t.IsBackground = true;
				t.SetApartmentState (ApartmentState.STA);
				t.Start ();
			}
		}
	}
}
