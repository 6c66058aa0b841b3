using System;
using System.Collections.Generic;
using System.Globalization;

namespace AppCentralLib.Update
{
	public enum UpdateResponse
	{
		Busy,
		Success,
		Failed,
		UpToDate
	}

	public enum UpdateResponseType
	{
		Error,
		Ok
	}

	public enum AfterUpdateOperation
	{
		None,
		Restart
	}

	public enum ProgressType
	{
		Checking,
		Downloading,
		Installing,
		Completed,
		Failed,
		UpToDate
	}

	public enum UpdateFileType
	{
		Application,
		Driver,
		Database
	}

	/// <summary>
	/// What is done with a file once it is in place: nothing more, or run it.
	/// </summary>
	public enum UpdateFileAction
	{
		None,
		Execute
	}

	/// <summary>
	/// Progress of a check or an update. The constructor without an operation sets None.
	/// </summary>
	public class UpdateEventArgs : EventArgs
	{
		public IList<UpdateFile> Files { get; private set; }
		public long Bytes { get; private set; }
		public long TotalBytes { get; private set; }
		public int Percent { get; private set; }
		public AfterUpdateOperation Operation { get; private set; }
		public ProgressType Type { get; private set; }

		public UpdateEventArgs(IList<UpdateFile> files, long bytes, long totalBytes, int percent, ProgressType type)
			: this (files, bytes, totalBytes, percent, AfterUpdateOperation.None, type)
		{
		}

		public UpdateEventArgs(IList<UpdateFile> files, long bytes, long totalBytes, int percent, AfterUpdateOperation operation, ProgressType type)
		{
			Files = files;
			Bytes = bytes;
			TotalBytes = totalBytes;
			Percent = percent;
			Operation = operation;
			Type = type;
		}

		public override string ToString()
		{
			return string.Format ("{0} {1}% ({2}/{3} bytes, {4} files, {5})", Type, Percent, Bytes, TotalBytes, Files == null ? 0 : Files.Count, Operation);
		}
	}

	/// <summary>
	/// The web service's answer to an update check: the current release and database version and
	/// where their file lists are, with the md5 of each list.
	/// </summary>
	public class UpdateCheckResponse
	{
		public UpdateResponseType ResponseType { get; private set; }
		public int Release { get; set; }
		public bool ReleaseIsBeta { get; set; }
		public int DbVersion { get; set; }
		public string UpdatesFileUrl { get; private set; }
		public string UpdatesFileMd5 { get; private set; }
		public string DriversFileUrl { get; private set; }
		public string DriversFileMd5 { get; private set; }
		public string DatabasesFileUrl { get; private set; }
		public string DatabasesFileMd5 { get; private set; }
		public List<UpdateFile> Files { get; private set; }

		/// <summary>
		/// The answer used when a check fails: Error, with no files.
		/// </summary>
		public UpdateCheckResponse()
		{
			ResponseType = UpdateResponseType.Error;
			Files = new List<UpdateFile> ();
		}

		internal UpdateCheckResponse(IDictionary<string, object> json) : this ()
		{
			// Only the exact text "ok" gives Ok. "release" and "db_version" must be present, or
			// KeyNotFoundException is thrown.
			ResponseType = Text (json, "response") == "ok" ? UpdateResponseType.Ok : UpdateResponseType.Error;
			Release = Convert.ToInt32 (json ["release"], CultureInfo.InvariantCulture);
			DbVersion = Convert.ToInt32 (json ["db_version"], CultureInfo.InvariantCulture);
			UpdatesFileUrl = Text (json, "updates_url");
			UpdatesFileMd5 = Text (json, "updates_md5");
			DriversFileUrl = Text (json, "drivers_url");
			DriversFileMd5 = Text (json, "drivers_md5");
			DatabasesFileUrl = Text (json, "databases_url");
			DatabasesFileMd5 = Text (json, "databases_md5");
		}

		/// <summary>
		/// The value as invariant text, or null when the key is absent or holds JSON null.
		/// </summary>
		internal static string Text(IDictionary<string, object> json, string key)
		{
			object value;
			return json.TryGetValue (key, out value) && value != null ? Convert.ToString (value, CultureInfo.InvariantCulture) : null;
		}
	}

	/// <summary>
	/// One file of a release list, for one kind of machine ("0" or -1 where any fits).
	/// </summary>
	public class UpdateFileInfo
	{
		public string Name { get; private set; }
		public string RelativePath { get; private set; }
		public string Version { get; private set; }
		public int VersionInt { get; private set; }
		public long Size { get; private set; }
		public string Md5 { get; private set; }
		public string CustomMd5 { get; private set; }
		public UpdateFileType Type { get; private set; }
		public UpdateFileAction Action { get; private set; }
		public string Os { get; private set; }
		public uint Arch { get; private set; }
		public int Sp { get; private set; }
		public string FrameworkPattern { get; private set; }
		public string Url { get; private set; }

		internal UpdateFileInfo(IDictionary<string, object> json)
		{
			Name = UpdateCheckResponse.Text (json, "name");
			RelativePath = UpdateCheckResponse.Text (json, "path");
			Version = UpdateCheckResponse.Text (json, "version");
			// version_int, size, arch and sp must be present, or KeyNotFoundException is thrown.
			VersionInt = Convert.ToInt32 (json ["version_int"], CultureInfo.InvariantCulture);
			Size = Convert.ToInt64 (json ["size"], CultureInfo.InvariantCulture);
			Md5 = UpdateCheckResponse.Text (json, "md5");
			CustomMd5 = UpdateCheckResponse.Text (json, "custom_md5");
			// Names match case-insensitively. A missing key or an unknown name throws.
			Type = (UpdateFileType)Enum.Parse (typeof(UpdateFileType), UpdateCheckResponse.Text (json, "type"), true);
			Action = (UpdateFileAction)Enum.Parse (typeof(UpdateFileAction), UpdateCheckResponse.Text (json, "action"), true);
			Os = UpdateCheckResponse.Text (json, "os");
			Arch = Convert.ToUInt32 (json ["arch"], CultureInfo.InvariantCulture);
			Sp = Convert.ToInt32 (json ["sp"], CultureInfo.InvariantCulture);
			FrameworkPattern = UpdateCheckResponse.Text (json, "framework");
			Url = UpdateCheckResponse.Text (json, "url");
		}

		/// <summary>
		/// How many of the machine fields (arch, os, service pack, framework) name one kind of
		/// machine rather than any.
		/// </summary>
		internal int Specificity {
			get {
				// For example Arch 64, Os "0", Sp -1 and a framework pattern "^4\." give 2.
				return (Arch != 0 ? 1 : 0) + (Os != "0" ? 1 : 0) + (Sp != -1 ? 1 : 0) + (FrameworkPattern != "0" ? 1 : 0);
			}
		}
	}

	/// <summary>
	/// Orders the variants of one file: the one made for the most specific machine first, then the
	/// newest.
	/// </summary>
	internal class UpdateFileInfoComparer : IComparer<UpdateFileInfo>
	{
		public int Compare(UpdateFileInfo x, UpdateFileInfo y)
		{
			// y is compared with x, so the order is descending: Specificity 2 sorts before 1, and
			// on a tie the higher VersionInt comes first.
			int result = y.Specificity.CompareTo (x.Specificity);
			return result != 0 ? result : y.VersionInt.CompareTo (x.VersionInt);
		}
	}

	/// <summary>
	/// A file chosen for this machine, to be downloaded from URL and put at Path.
	/// </summary>
	public class UpdateFile
	{
		public string FileName { get; private set; }
		public string Path { get; private set; }
		public string Version { get; private set; }
		public int VersionInt { get; private set; }
		public long Size { get; private set; }
		/// <summary>
		/// Hash is checked against the downloaded copy in Apply, CustomHash against the installed
		/// copy in GetUniqueFiles.
		/// </summary>
		public string Hash { get; private set; }
		public string CustomHash { get; private set; }
		public UpdateFileType Type { get; private set; }
		public UpdateFileAction Action { get; private set; }
		public string URL { get; private set; }

		internal static UpdateFile FromFileInfo(UpdateFileInfo info)
		{
			return new UpdateFile {
				FileName = info.Name,
				Path = info.RelativePath,
				Version = info.Version,
				VersionInt = info.VersionInt,
				Size = info.Size,
				Hash = info.Md5,
				CustomHash = info.CustomMd5,
				Type = info.Type,
				Action = info.Action,
				URL = info.Url
			};
		}
	}
}
