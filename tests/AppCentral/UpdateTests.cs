/*
 * Drives AppCentral's updater against TestService. Publish lays out a release with each file's
 * content at its own URL, a file list naming those URLs, and an update answer that points at the
 * list and gives its MD5. Each test then checks or runs the update and looks at the response, the
 * files written under a folder unique to the test, and the versions stored in GlobalSettings.
 * Tests close the update mutex after each CheckUpdate call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppCentralLib.Update;
using Microsoft.Win32;
using Xunit;
using Central = AppCentralLib.AppCentral;

namespace QuavoLix.Tests.AppCentral
{
	/// <summary>
	/// Tests of the Registry collection run one after another, and one of them edits a machine-wide
	/// registry key.
	/// </summary>
	[Collection("Registry")]
	public class UpdateTests : IDisposable
	{
		readonly TestService _Service = new TestService();
		readonly string _Folder;

		public UpdateTests()
		{
			Central.AppId = "U" + Guid.NewGuid().ToString("N").Substring(0, 8);
			Central.AppName = "QuavoLixTests";
			Central.ModuleName = "UpdateTests";
			Central.Update.BaseUrl = _Service.Url;
			// Published paths start with this folder, so files are written under a folder,
			// relative to the current directory, that is unique to the test.
			_Folder = "upd-" + Central.AppId;
		}

		public void Dispose()
		{
			_Service.Dispose();
		}

		/// <summary>
		/// Publishes a release whose list holds the given files: (name, content, extra JSON
		/// members overriding the machine fields).
		/// </summary>
		void Publish(int release, string listMd5 = null, params Tuple<string, string, string>[] files)
		{
			List<string> entries = new List<string>();
			foreach (var file in files)
			{
				// Each file gets its own URL by release and position, e.g. /f/2/1/b.txt for the
				// second file of release 2, so two entries with the same name keep separate
				// contents.
				string url = "/f/" + release + "/" + entries.Count + "/" + file.Item1;
				_Service.Set(url, file.Item2);
				// version and version_int both take the release number; a null content gives size
				// 0, an empty md5 and a URL that answers 404; Item3 is spliced in after the
				// machine fields and brings its own leading comma.
				entries.Add(string.Format("{{\"name\": \"{0}\", \"path\": \"{1}/{0}\", \"version\": \"{2}\", \"version_int\": {2}, \"size\": {3}, \"md5\": \"{4}\", \"custom_md5\": \"{4}\", " +
					"\"type\": \"Application\", \"action\": \"None\", \"os\": \"0\", \"arch\": 0, \"sp\": -1, \"framework\": \"0\", \"url\": \"{5}\"{6}}}",
					file.Item1, _Folder, release, file.Item2 == null ? 0 : file.Item2.Length, file.Item2 == null ? "" : TestService.Md5(file.Item2), _Service.Url + url, file.Item3));
			}
			string list = "{\"files\": [" + string.Join(", ", entries) + "]}";
			_Service.Set("/list/" + release, list);
			// The answer announces the release and the list URL with its MD5; listMd5 lets a test
			// announce a wrong hash instead.
			_Service.Set("/api/" + Central.AppId + "/update", string.Format("{{\"response\": \"ok\", \"release\": {0}, \"db_version\": 0, \"updates_url\": \"{1}/list/{0}\", \"updates_md5\": \"{2}\"}}",
				release, _Service.Url, listMd5 ?? TestService.Md5(list)));
		}

		/// <summary>
		/// Named File, this hides System.IO.File inside the class, so file access below spells out
		/// System.IO.File.
		/// </summary>
		static Tuple<string, string, string> File(string name, string content, string extra = "")
		{
			return Tuple.Create(name, content, extra);
		}

		/// <summary>
		/// The failed-download test expects a key that was never stored to read as 0 here.
		/// </summary>
		int Stored(string key)
		{
			return Central.GlobalSettings.GetValue<int>(key);
		}

		[Fact]
		public void CheckUpdate_FindsNewerRelease()
		{
			Publish(3, null, File("a.txt", "three"));
			UpdateCheckResponse response = Central.Update.CheckUpdate();
			UpdateMutexManager.CloseMutex();
			Assert.Equal(UpdateResponseType.Ok, response.ResponseType);
			Assert.Equal(3, response.Release);
			Assert.Equal(new[] { _Folder + "/a.txt" }, response.Files.Select(f => f.Path));
			// Hash is the md5 given in the list, the MD5 of the published content.
			Assert.Equal(TestService.Md5("three"), response.Files[0].Hash);
		}

		[Fact]
		public void RunUpdate_PutsFilesInPlaceThenUpToDate()
		{
			Publish(2, null, File("a.txt", "two"), File("b.txt", "bee"));
			List<ProgressType> events = new List<ProgressType>();
			EventHandler<UpdateEventArgs> handler = (s, e) => events.Add(e.Type);
			Central.Update.ProgressEvent += handler;
			try
			{
				AfterUpdateOperation operation;
				Assert.Equal(UpdateResponse.Success, Central.Update.RunUpdate(out operation));
				Assert.Equal(AfterUpdateOperation.None, operation);
				Assert.Equal("two", System.IO.File.ReadAllText(Path.Combine(_Folder, "a.txt")));
				Assert.Equal("bee", System.IO.File.ReadAllText(Path.Combine(_Folder, "b.txt")));
				// The file's stored version and the app version both become the release number, 2.
				Assert.Equal(2, Stored(Central.Update.GetFilesInfoBaseSettingsKey() + "a.txt"));
				Assert.Equal(2, Stored(Central.Update.GetBaseSettingsKey() + "AppVersion"));
				Assert.Equal(ProgressType.Completed, events.Last());
				// No *appCentralUpdate_* folder may remain in the current directory after a
				// completed update.
				Assert.Empty(Directory.GetDirectories(".", "*appCentralUpdate_*"));

				// A second run against the same release finds nothing to do and ends with an
				// UpToDate progress event.
				Assert.Equal(UpdateResponse.UpToDate, Central.Update.RunUpdate());
				Assert.Equal(ProgressType.UpToDate, events.Last());
			}
			finally
			{
				Central.Update.ProgressEvent -= handler;
			}
		}

		[Fact]
		public void ListWithWrongMd5_IsIgnored()
		{
			// The announced hash does not match the list's real MD5, so no files and release 0 are
			// expected.
			Publish(4, "0123456789abcdef0123456789abcdef", File("a.txt", "four"));
			UpdateCheckResponse response = Central.Update.CheckUpdate();
			UpdateMutexManager.CloseMutex();
			Assert.Empty(response.Files);
			Assert.Equal(0, response.Release);
		}

		[Fact]
		public void VariantsForOtherMachines_AreSkipped()
		{
			// There are two a.txt entries, one for another arch and one for any machine, plus
			// b.txt for another OS and c.txt and d.txt with framework patterns; only the
			// any-machine a.txt and the ^4\. framework d.txt are expected to pass.
			Publish(5, null,
				File("a.txt", "other arch", ", \"arch\": 99"),
				File("a.txt", "any machine"),
				File("b.txt", "other os", ", \"os\": \"99.9\""),
				File("c.txt", "other framework", ", \"framework\": \"^1\\\\.\""),
				File("d.txt", "this framework", ", \"framework\": \"^4\\\\.\""));
			UpdateCheckResponse response = Central.Update.CheckUpdate();
			UpdateMutexManager.CloseMutex();
			Assert.Equal(new[] { "a.txt", "d.txt" }, response.Files.Select(f => f.FileName).OrderBy(n => n));
			Assert.Equal(TestService.Md5("any machine"), response.Files.Single(f => f.FileName == "a.txt").Hash);
		}

		[Fact]
		public void EqualVersion_WithChangedLocalFile_IsUpdatedAgain()
		{
			Publish(6, null, File("a.txt", "six"), File("b.txt", "bee"));
			Assert.Equal(UpdateResponse.Success, Central.Update.RunUpdate());
			System.IO.File.WriteAllText(Path.Combine(_Folder, "a.txt"), "changed");

			// With the same release already installed, only a.txt, whose local content no longer
			// matches its MD5, is expected to be listed again.
			UpdateCheckResponse response = Central.Update.CheckUpdate(false, true);
			UpdateMutexManager.CloseMutex();
			Assert.Equal(new[] { "a.txt" }, response.Files.Select(f => f.FileName));
		}

		[Fact]
		public void FailedDownload_GivesFailedAndKeepsVersions()
		{
			// A null content makes a.txt's URL answer 404, so the download fails.
			Publish(7, null, File("a.txt", null));
			Assert.Equal(UpdateResponse.Failed, Central.Update.RunUpdate());
			Assert.Equal(0, Stored(Central.Update.GetBaseSettingsKey() + "AppVersion"));
			Assert.Equal(0, Stored(Central.Update.GetFilesInfoBaseSettingsKey() + "a.txt"));
			Assert.False(System.IO.File.Exists(Path.Combine(_Folder, "a.txt")));
		}

		[Fact]
		public void HttpsService_IsNeverCalledOverHttp()
		{
			const string IE = @"Software\Microsoft\Internet Explorer";
			// The test writes the Internet Explorer Version value under HKLM, which needs write
			// access there, and the finally block puts the key or value back as it was.
			bool existed = Registry.LocalMachine.OpenSubKey(IE) != null;
			object version;
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(IE))
			{
				version = key.GetValue("Version");
				key.SetValue("Version", "6.0");
			}
			try
			{
				// The service answers plain http only, so an update can come only through a downgrade.
				Publish(8, null, File("a.txt", "eight"));
				Central.Update.BaseUrl = _Service.Url.Replace("http:", "https:");
				// With an https base URL and this version set, the updater is expected to make no
				// call at all and report UpToDate.
				Assert.Equal(UpdateResponse.UpToDate, Central.Update.RunUpdate());
				Assert.Empty(_Service.Calls);
			}
			finally
			{
				if (!existed)
					Registry.LocalMachine.DeleteSubKeyTree(IE);
				else
					using (RegistryKey key = Registry.LocalMachine.CreateSubKey(IE))
						if (version == null)
							key.DeleteValue("Version");
						else
							key.SetValue("Version", version);
			}
		}

		[Fact]
		public void NoService_IsUpToDateWithoutException()
		{
			// Closing the listener makes every request fail; the run must still return UpToDate.
			_Service.Dispose();
			Assert.Equal(UpdateResponse.UpToDate, Central.Update.RunUpdate());
		}
	}
}
