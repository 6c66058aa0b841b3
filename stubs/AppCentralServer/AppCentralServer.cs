// STAND-IN for the AppCentral web service that AppCentralLib talks to (not to be had here): a
// small HttpListener server on 127.0.0.1 that prints and records every call (bug reports,
// tracking, computer info) and serves updates that it computes from a folder of releases,
// <folder>/<AppId>/<release>/<files...>: the highest release folder is the current release, and
// its file list (sizes, md5s, urls) is built from the files' bytes at each request.
// Usage: AppCentralServer.exe <port> [updates folder]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace AppCentralServer
{
	public class Server : IDisposable
	{
		readonly HttpListener _Listener = new HttpListener ();
		readonly string _Prefix;
		readonly string _Updates;

		/// <summary>
		/// Every call received: method, path and the decoded "j" parameter (null without one).
		/// </summary>
		public readonly List<Tuple<string, string, string>> Requests = new List<Tuple<string, string, string>> ();

		public Server(int port, string updates)
		{
			_Prefix = string.Format ("http://127.0.0.1:{0}/", port);
			_Updates = updates;
			_Listener.Prefixes.Add (_Prefix);
			_Listener.Start ();
			_Listener.BeginGetContext (Serve, null);
		}

		public void Dispose()
		{
			_Listener.Close ();
		}

		static void Main(string[] args)
		{
			using (new Server (int.Parse (args [0]), args.Length > 1 ? Path.GetFullPath (args [1]) : null)) {
				Console.WriteLine ("AppCentral stand-in on http://127.0.0.1:{0}/ (Enter stops it)", args [0]);
				if (Console.ReadLine () == null)
					System.Threading.Thread.Sleep (System.Threading.Timeout.Infinite);
			}
		}

		void Serve(IAsyncResult result)
		{
			HttpListenerContext context;
			try {
				context = _Listener.EndGetContext (result);
				_Listener.BeginGetContext (Serve, null);
			} catch (Exception) {
				return;
			}
			try {
				string body = new StreamReader (context.Request.InputStream, Encoding.UTF8).ReadToEnd ();
				string j = HttpUtility.ParseQueryString (body) ["j"];
				string path = context.Request.Url.AbsolutePath;
				lock (Requests)
					Requests.Add (Tuple.Create (context.Request.HttpMethod, path, j));
				Console.WriteLine ("{0} {1}{2}", context.Request.HttpMethod, path, j == null ? "" : " j=" + j);
				Answer (context, Route (context.Request.HttpMethod, path.Trim ('/').Split ('/'), j));
			} catch (Exception e) {
				Console.WriteLine ("error: {0}", e.Message);
				context.Response.StatusCode = e is FileNotFoundException ? 404 : 500;
				context.Response.Close ();
			}
		}

		static void Answer(HttpListenerContext context, byte[] content)
		{
			context.Response.ContentLength64 = content.Length;
			context.Response.OutputStream.Write (content, 0, content.Length);
			context.Response.Close ();
		}

		byte[] Route(string method, string[] parts, string j)
		{
			// POST /api/<app>/update
			if (method == "POST" && parts.Length == 3 && parts [0] == "api" && parts [2] == "update")
				return Encoding.UTF8.GetBytes (UpdateAnswer (parts [1]));
			// GET /lists/<app>/<release>/updates.json
			if (parts.Length == 4 && parts [0] == "lists")
				return Encoding.UTF8.GetBytes (FileList (parts [1], parts [2]));
			// GET /files/<app>/<release>/<relative path>
			if (parts.Length > 3 && parts [0] == "files")
				return File.ReadAllBytes (Path.Combine (ReleaseFolder (parts [1], parts [2]), string.Join ("/", parts.Skip (3).Select (Uri.UnescapeDataString))));
			// bug reports, computer info, tracking and anything else: recorded above
			return Encoding.UTF8.GetBytes ("ok");
		}

		string ReleaseFolder(string app, string release)
		{
			if (_Updates == null)
				throw new FileNotFoundException ("No updates folder");
			return Path.Combine (_Updates, app, release);
		}

		/// <summary>
		/// The current release of the application: its highest numbered folder, 0 when none.
		/// </summary>
		int CurrentRelease(string app)
		{
			string folder = _Updates == null ? null : Path.Combine (_Updates, app);
			if (folder == null || !Directory.Exists (folder))
				return 0;
			int release;
			return Directory.GetDirectories (folder).Select (d => int.TryParse (Path.GetFileName (d), out release) ? release : 0).DefaultIfEmpty (0).Max ();
		}

		string UpdateAnswer(string app)
		{
			int release = CurrentRelease (app);
			var json = new StringBuilder ();
			json.AppendFormat ("{{\"response\": \"ok\", \"release\": {0}, \"db_version\": 0", release);
			if (release > 0)
				json.AppendFormat (", \"updates_url\": \"{0}lists/{1}/{2}/updates.json\", \"updates_md5\": \"{3}\"", _Prefix, app, release, Md5 (Encoding.UTF8.GetBytes (FileList (app, release.ToString ()))));
			return json.Append ('}').ToString ();
		}

		string FileList(string app, string release)
		{
			string folder = ReleaseFolder (app, release);
			var files = Directory.GetFiles (folder, "*", SearchOption.AllDirectories).OrderBy (f => f, StringComparer.Ordinal).Select (file => {
				string relative = file.Substring (folder.Length + 1).Replace ('\\', '/');
				string md5 = Md5 (File.ReadAllBytes (file));
				return string.Format ("{{\"name\": \"{0}\", \"path\": \"{1}\", \"version\": \"{2}\", \"version_int\": {2}, \"size\": {3}, " +
					"\"md5\": \"{4}\", \"custom_md5\": \"{4}\", \"type\": \"Application\", \"action\": \"None\", " +
					"\"os\": \"0\", \"arch\": 0, \"sp\": -1, \"framework\": \"0\", \"url\": \"{5}files/{6}/{2}/{7}\"}}",
					Path.GetFileName (file), relative, release, new FileInfo (file).Length, md5, _Prefix, app, Uri.EscapeUriString (relative));
			});
			return "{\"files\": [" + string.Join (", ", files) + "]}";
		}

		static string Md5(byte[] bytes)
		{
			using (var md5 = MD5.Create ())
				return string.Concat (md5.ComputeHash (bytes).Select (b => b.ToString ("x2")));
		}
	}
}
