/*
 * Checks AppCentral's bug reports and tracking calls against a local TestService. The constructor
 * points the bug report, tracking and update base URLs at the service and gives each test a new
 * random AppId. Each test then makes its calls and inspects the recorded method and path and the
 * decoded j member of each request. xUnit runs the tests of one named collection one after
 * another, and disposing the test class closes the listener.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using AppCentralLib.Utils;
using Xunit;
using Central = AppCentralLib.AppCentral;

namespace QuavoLix.Tests.AppCentral
{
	[Collection("AppCentral")]
	public class AppCentralTests : IDisposable
	{
		readonly TestService _Service = new TestService();

		public AppCentralTests()
		{
			// A new AppId per test changes the tracking paths and the settings keys that start
			// with it, such as the daily-open day key, so state one test stores is not found by
			// another.
			Central.AppId = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
			Central.AppName = "QuavoLixTests";
			Central.ModuleName = "AppCentralTests";
			Central.ModulePath = "QuavoLix.Tests.dll";
			Central.BugReport.BaseUrl = _Service.Url;
			Central.Track.BaseUrl = _Service.Url;
			Central.Update.BaseUrl = _Service.Url;
		}

		public void Dispose()
		{
			_Service.Dispose();
		}

		/// <summary>
		/// Adds a frame below the catching test method, which the ex_method check must pass over.
		/// </summary>
		void ThrowHere()
		{
			throw new InvalidOperationException("boom");
		}

		[Fact]
		public void BugReport_PostsNameClassAndMethod()
		{
			try
			{
				ThrowHere();
			}
			catch (Exception e)
			{
				Central.BugReport.SendHandledException(e, "extra");
			}
			// Exactly one call is expected: the handled exception is posted once, with its JSON in
			// the j form field.
			Assert.Equal(new[] { "POST /api/exception/add" }, _Service.Calls);
			var json = JSONParser.ParseJSON(_Service.Json[0]);
			Assert.Equal("InvalidOperationException", json["ex_name"]);
			Assert.Equal(typeof(AppCentralTests).FullName, json["ex_module"]);
			// The method is the outermost frame of the exception's trace: where it was caught.
			Assert.Equal("BugReport_PostsNameClassAndMethod", json["ex_method"]);
			// A handled exception reports ex_type 1; the unhandled one in the next test reports 2.
			Assert.Equal(1L, json["ex_type"]);
			Assert.Equal(Central.AppId, json["guid"]);
			// Only the end is checked, because the extra text follows a newline after whatever the
			// report puts first.
			Assert.EndsWith("\nextra", (string)json["ex_extra_info"]);
		}

		[Fact]
		public void BugReport_DropsKindsItCannotReport()
		{
			// Disk-full messages in two languages, type-load and type-initialization failures and
			// native faults are all expected to be dropped before sending.
			Central.BugReport.SendUnhandledException(new IOException("There is not enough space on the disk."));
			Central.BugReport.SendUnhandledException(new IOException("Spazio su disco insufficiente"));
			Central.BugReport.SendUnhandledException(new TypeLoadException());
			Central.BugReport.SendUnhandledException(new TypeInitializationException("T", null));
			Central.BugReport.SendUnhandledException(new AccessViolationException());
			Central.BugReport.SendUnhandledException(new System.Runtime.InteropServices.SEHException());
			Assert.Empty(_Service.Calls);
			// An IOException with any other message is still sent, so the disk filter goes by
			// message and not by type alone.
			Central.BugReport.SendUnhandledException(new IOException("disk on fire"));
			Assert.Equal(2L, JSONParser.ParseJSON(_Service.Json.Single())["ex_type"]);
		}

		[Fact]
		public void Track_PathsAndDailyOnlyOnce()
		{
			Assert.True(Central.Net.IsConnected());
			// Clearing after the connectivity check makes the indexes below count only the
			// tracking calls.
			_Service.Calls.Clear();
			_Service.Json.Clear();
			Central.Track.TrackAppOpenComplete();
			Central.Track.TrackAppOpenComplete();
			Central.Track.TrackFileOpenComplete();
			Central.Track.AddComputerInfo();
			string app = "/" + Central.AppId;
			// Two opens give three calls: the daily /od/ path once, and the plain /o/ path for
			// each open.
			Assert.Equal(new[] { "GET " + app + "/od/0/NoSubId", "GET " + app + "/o/0/NoSubId", "GET " + app + "/o/0/NoSubId" }, _Service.Calls.Take(3));
			// The file-open daily path carries a 32-digit hex token; index 4 is left unchecked,
			// and AddComputerInfo's post is expected at index 5.
			Assert.Matches("^GET " + app + "/od/0/trkfile/[0-9a-f]{32}/NoSubId$", _Service.Calls[3]);
			Assert.Equal("POST /api/pc/add", _Service.Calls[5]);
			Assert.Equal(Central.HwId, JSONParser.ParseJSON(_Service.Json[5])["hwid"]);
			// The stored day has the form dayOfYear.year, the value the daily check compares with
			// today.
			Assert.Equal(Central.ModuleSettings.GetValue<string>(Central.AppId + "_TrackInfo_TrackAppDailyOpen_Day"),
				string.Format("{0}.{1}", DateTime.Today.DayOfYear, DateTime.Today.Year));
		}

		[Fact]
		public void Track_AsyncCallsRunInTheBackground()
		{
			Central.Track.TrackAppOpen(true);
			// The call is made in the background, so this polls up to 100 times 50 ms, about 5
			// seconds, for it to arrive.
			for (int i = 0; i < 100 && _Service.Calls.Count == 0; i++)
				Thread.Sleep(50);
			Assert.Equal(new[] { "GET /" + Central.AppId + "/o/0/NoSubId" }, _Service.Calls);
		}
	}
}
