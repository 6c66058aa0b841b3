/*
 * Asks the update web service which release and database version are current, then downloads the
 * JSON file lists it points to and checks each download against the MD5 the service gave. Check
 * drives the whole flow: it calls GetFiles for the application, driver and database lists, then
 * GetUniqueFiles keeps only entries that match this machine and still need installing. Os, Sp and
 * Arch are read once when the type is first used and are shared by the filter and the log output.
 * Both the raw and the filtered lists are written to the log as padded tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using AppCentralLib.Net;
using AppCentralLib.Utils;

namespace AppCentralLib.Update
{
    static class UpdateChecker
    {
		/// <summary>
		/// The {0} placeholder is filled with AppCentral.AppId and the result is appended to the
		/// update base URL.
		/// </summary>
		private const string WS_PATH = "/api/{0}/update";
		/// <summary>
		/// Read once from HwInfo; GetUniqueFiles matches entries against these three values unless
		/// an entry carries its wildcard value.
		/// </summary>
		private static string Os = HwInfo.GetOs();
		private static int Sp = HwInfo.GetSp();
		private static uint Arch = HwInfo.GetArch();

		
		/// <summary>
		/// Pads val with spaces to fixedLen - 1 characters and never truncates. For "abc" with
		/// fixedLen 6 the loop runs 6 - 3 - 1 = 2 times, giving "abc  " (5 characters). A longer
		/// value is returned unchanged. A null val throws on Length, and the catch turns that into
		/// an empty string.
		/// </summary>
		private static string FormatedSpace(string val, int fixedLen)
		{
			int actualLen = 0;
			string newval = string.Empty;
			try
			{
				actualLen = val.Length;
				newval = val;
				for (int index = 0; index < fixedLen - actualLen -1; index++)
					newval += " ";

			}
			catch (Exception)
			{
			}
			return newval;
		}

		/// <summary>
		/// Logs every entry parsed from the downloaded JSON lists, before any filtering, as one
		/// text block whose columns are aligned with tabs and FormatedSpace.
		/// </summary>
		private static void WriteFileInfos(IEnumerable<UpdateFileInfo> files)
		{
			var sb = new StringBuilder();
			sb.AppendLine("Files from Json :");
			sb.AppendLine("----------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------");
			sb.AppendLine("Name\t\t\t\t\t\t\t\t\t\t\t\tPath\t\t\t\t\t\t\t\t\t\t\t\t\t\tVersion\t\tSize\t\tMd5\t\t\t\t\t\t\t\t\tCustomMd5\t\t\t\t\t\t\tType\t\tAction\t\tOs\t\t\t\tArch\tSp\t\tUrl");
			sb.AppendLine("----------------\t\t\t\t\t\t\t\t\t--------------------------\t\t\t\t\t\t\t\t\t-------\t\t-------\t\t--------------------------------\t--------------------------------\t----\t\t-------\t\t-----------\t\t----\t----\t----------------------------");
			foreach (var file in files)
				sb.AppendLine(
					FormatedSpace(file.Name, 50) + "\t" + FormatedSpace(file.RelativePath, 60) + "\t" +
					FormatedSpace(file.Version, 10) + "\t" + FormatedSpace(file.Size.FormatSize(2), 10) + "\t" +
					FormatedSpace(file.Md5, 32) + "\t" + FormatedSpace(file.CustomMd5, 32) + "\t" +
					FormatedSpace(file.Type.ToString(), 10) + "\t" + FormatedSpace(file.Action.ToString(), 10) + "\t" +
					FormatedSpace(file.Os, 16) + "\t" + FormatedSpace(file.Arch.ToString(), 6) + "\t" +
					FormatedSpace(file.Sp.ToString(), 6) + "\t" + FormatedSpace(file.Url, 240) + "\t");
			Log.Append(sb.ToString());
		}

		/// <summary>
		/// Logs the entries left after GetUniqueFiles has run. It shows fewer columns because
		/// UpdateFile does not carry the Os, Arch and Sp values.
		/// </summary>
		private static void WriteUpdateFiles(IEnumerable<UpdateFile> files)
		{
			var sb = new StringBuilder();
			sb.AppendLine("Filtered files :");
			sb.AppendLine("--------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------");
			sb.AppendLine("Name\t\t\t\t\t\t\t\t\t\t\t\tPath\t\t\t\t\t\t\t\t\t\t\t\t\t\tVersion\t\tSize\t\tMd5\t\t\t\t\t\t\t\t\tCustomMd5\t\t\t\t\t\t\tType\t\tAction\t\tUrl");
			sb.AppendLine("----------------\t\t\t\t\t\t\t\t\t--------------------------\t\t\t\t\t\t\t\t\t-------\t\t-------\t\t--------------------------------\t--------------------------------\t----\t\t-------\t\t----------------------------");
			foreach (var file in files)
				sb.AppendLine(
                    FormatedSpace(file.FileName, 50) + "\t" + FormatedSpace(file.Path, 60) + "\t" +
					FormatedSpace(file.Version, 10) + "\t" + FormatedSpace(file.Size.FormatSize(2), 10) + "\t" +
					FormatedSpace(file.Hash, 32) + "\t" + FormatedSpace(file.CustomHash, 32) + "\t" +
					FormatedSpace(file.Type.ToString(), 10) + "\t" + FormatedSpace(file.Action.ToString(), 10) + "\t" +
					FormatedSpace(file.URL, 240) + "\t");
			Log.Append(sb.ToString());
		}

		/// <summary>
		/// Keeps entries whose Arch (0 is a wildcard), Os ("0"), Sp (-1) and FrameworkPattern ("0")
		/// all match the current machine. It then groups them by exact, case-sensitive Name and
		/// picks one variant for each name. That variant becomes an UpdateFile only when the stored
		/// version and the local file hash show it is needed.
		/// </summary>
		private static IList<UpdateFile> GetUniqueFiles(IEnumerable<UpdateFileInfo> list)
		{
			IList<UpdateFile> response = new List<UpdateFile>();
			IDictionary<string, List<UpdateFileInfo>> variants = new Dictionary<string, List<UpdateFileInfo>>();
		    foreach (UpdateFileInfo file in list)
                if ((file.Arch.Equals(0u) || file.Arch.Equals(Arch))
                    &&(file.Os.Equals("0") || file.Os.Equals(Os))
                    && (file.Sp.Equals(-1) || file.Sp.Equals(Sp))
                    && (file.FrameworkPattern.Equals("0") || FrameworkUtils.Match(file.FrameworkPattern)))
		        {
                    if (!variants.ContainsKey(file.Name))
                        variants[file.Name] = new List<UpdateFileInfo>();
                    variants[file.Name].Add(file);
		        }			    
			foreach (string key in variants.Keys)
			{
			    // When a name has more than one variant, UpdateFileInfoComparer decides the order
			    // and the first entry is used. A single-variant list is used as is.
			    if (variants[key].Count > 1)
                    variants[key].Sort(new UpdateFileInfoComparer());
			    UpdateFileInfo registerFile = variants[key][0];
			    // The stored version is looked up under the files-info settings key with the
			    // lower-cased name. This lookup is case-insensitive even though the grouping above
			    // is not.
			    int registeredVersion = AppCentral.GlobalSettings.GetValue<int>(AppCentral.Update.GetFilesInfoBaseSettingsKey() + registerFile.Name.ToLowerInvariant());
                bool update = true;
				// For a newer remote version with a stored version of 0, the local file is hashed,
				// and a matching CustomMd5 means nothing is downloaded. For a newer remote version
				// with a nonzero stored version, the update goes ahead without a hash check. An
				// equal version is updated only if the local file's hash differs.
				if (registerFile.VersionInt > registeredVersion)//version à jour differente de celle enregistré
				{
					if (registeredVersion == 0) //on ne verifie pas le md5 dans le cas contraire
						update = !(registerFile.CustomMd5.Equals(Md5.GetHashWithAttempts(Path.Combine(Directory.GetCurrentDirectory(), registerFile.RelativePath)), StringComparison.InvariantCultureIgnoreCase));
				}
				else if( registerFile.VersionInt == registeredVersion) //on ne verifie pas le md5 dans le cas contraire
					update = !(registerFile.CustomMd5.Equals(Md5.GetHashWithAttempts(Path.Combine(Directory.GetCurrentDirectory(), registerFile.RelativePath)), StringComparison.InvariantCultureIgnoreCase));
                
                if(update)
                    response.Add(UpdateFile.FromFileInfo(registerFile));
			}
			return response;
		}

        /// <summary>
        /// Downloads a JSON list and returns its "files" array as UpdateFileInfo objects. If the
        /// text's MD5 does not equal md5 with ordinal, case-sensitive comparison, it returns an
        /// empty list. Callers treat an empty result as an unavailable list.
        /// </summary>
        private static IList<UpdateFileInfo> GetFiles(int release, string fileName, string md5)
		{
			string content = HttpWebRequestService.DownloadTextFile(fileName);
            Log.Append("Json {0} : {1}", fileName, content);

			if (!Md5.GetHash(content).Equals(md5))
				return new List<UpdateFileInfo>();

            IList<UpdateFileInfo> response = new List<UpdateFileInfo>();
			IDictionary<string, object> data = JSONParser.ParseJSON(content);
            if (data != null)
		    {
		        foreach (var d in (data["files"] as List<object>))
		            response.Add(new UpdateFileInfo((IDictionary<string, object>) d));
		    }

            return response;
		}

        /// <summary>
        /// Pairs each name in parameters with the value at the same index in datas, so datas needs
        /// at least as many items. Empty or null names, and their values, are skipped.
        /// </summary>
        private static string POST(string url, IList<string> parameters, IList<string> datas)
		{
            var requestParameters = new List<HttpRequestParameter>();
			for (int ind = 0; ind < parameters.Count; ind++)
                if (!string.IsNullOrEmpty(parameters[ind]))
                    requestParameters.Add(new HttpRequestParameter(parameters[ind], datas[ind]));
            return HttpWebRequestService.CallPost(url, requestParameters, "None");
		}

        /// <summary>
        /// Returns null when the service gives an empty reply, and a response built with the
        /// parameterless constructor when parsing or any later step throws. When the response type
        /// is not Ok, it is returned as soon as it is parsed.
        /// </summary>
        internal static UpdateCheckResponse Check(bool acceptBeta = false, bool force = false)
		{
			Log.Append("Os {0}", Os);
			Log.Append("Arch {0}", Arch);
			Log.Append("Sp {0}", Sp);
			
		    string url = AppCentral.Update.BaseUrl;

            var requestParameters = new List<HttpRequestParameter>();
		    // With beta accepted, a single "j" parameter carries a JSON object that asks for the
		    // beta type. Otherwise the POST has no parameters.
		    if(acceptBeta)
				requestParameters.Add(new HttpRequestParameter("j", "{\"type\": \"beta\"}"));
            string content = HttpWebRequestService.CallPost(url + String.Format(WS_PATH, AppCentral.AppId), requestParameters, "None");
			
			Log.Append("Json response from ws {0}", content);
			
			UpdateCheckResponse response = null;
			if (!string.IsNullOrEmpty(content))
            {
                IList<UpdateFileInfo> files = new List<UpdateFileInfo>();
			    IList<UpdateFileInfo> dbFiles = new List<UpdateFileInfo>();
			    IList<UpdateFileInfo> driverFiles = new List<UpdateFileInfo>();

				try
				{
					response = new UpdateCheckResponse(JSONParser.ParseJSON(content));
					if (response.ResponseType != UpdateResponseType.Ok)
						return response;

				    response.ReleaseIsBeta = acceptBeta;

				    Log.Append("Application Version {0}", response.Release);
				    Log.Append("Database Version {0}", response.DbVersion);
					// Application and driver lists are fetched only when the server release is
					// newer than the stored AppVersion, or when force is set. The driver list is
					// optional and fetched only when its URL is present.
					if ((response.Release > AppCentral.GlobalSettings.GetValue<uint>(AppCentral.Update.GetBaseSettingsKey() + "AppVersion"))
                    || force)
					{
						files = GetFiles(response.Release, response.UpdatesFileUrl, response.UpdatesFileMd5);
                        if (!string.IsNullOrEmpty(response.DriversFileUrl))
                            driverFiles = GetFiles(response.Release, response.DriversFileUrl, response.DriversFileMd5);
						// If neither list could be obtained or verified, Release falls back to the
						// stored AppVersion, so the response does not report a version that cannot
						// be installed.
						if ((files.Count == 0) && (driverFiles.Count == 0))//si les fichiers d'update ou du drivers ne sont pas accessibles on prend le numero de version du client
                            response.Release = AppCentral.GlobalSettings.GetValue<int>(AppCentral.Update.GetBaseSettingsKey() + "AppVersion");
					}
					// The database list follows the same rule against the stored DbVersion. If it
					// fails, DbVersion falls back to the stored value.
					if ((response.DbVersion > AppCentral.GlobalSettings.GetValue<int>(AppCentral.Update.GetBaseSettingsKey() + "DbVersion"))
                    || force)
					{
						dbFiles = GetFiles(response.Release, response.DatabasesFileUrl, response.DatabasesFileMd5);
						if (dbFiles.Count == 0) //si le fichier des bases de donnes n'est pas accessible on prend le numero de version du client
							response.DbVersion = AppCentral.GlobalSettings.GetValue<int>(AppCentral.Update.GetBaseSettingsKey() + "DbVersion");
					}
					WriteFileInfos(files.ConcatList(driverFiles, dbFiles));
					// Each list is filtered on its own, so the same name in two lists gives two
					// separate entries rather than one picked variant.
					response.Files.AddRange(GetUniqueFiles(files));
					response.Files.AddRange(GetUniqueFiles(driverFiles));
					response.Files.AddRange(GetUniqueFiles(dbFiles));
					WriteUpdateFiles(response.Files);
				}
				catch
				{
					response = new UpdateCheckResponse();
				}
			}
			return response;
		}
    }
}
