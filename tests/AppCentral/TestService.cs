/*
 * Plays the web service for the tests. The constructor finds a free loopback port and starts an
 * HttpListener there. Serve then handles each request from a listener callback and re-arms the
 * listener before doing its work. Tests fill Content through Set before the code under test runs,
 * then read Calls and Json, which hold one entry per request in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace QuavoLix.Tests.AppCentral
{
	/// <summary>
	/// The web service as the tests need it: an HttpListener on 127.0.0.1 that records each call
	/// (method, path, decoded j) and answers with the content set for its path ("ok" otherwise,
	/// 404 for paths set to null).
	/// </summary>
	sealed class TestService : IDisposable
	{
		readonly HttpListener _Listener = new HttpListener();
		internal readonly string Url;
		internal readonly Dictionary<string, byte[]> Content = new Dictionary<string, byte[]>();
		internal readonly List<string> Calls = new List<string>();
		internal readonly List<string> Json = new List<string>();

		internal TestService()
		{
			// Port 0 makes the system choose a free port, which is read back from the endpoint and
			// then released for the HttpListener.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port;
			_Listener.Prefixes.Add(Url + "/");
			_Listener.Start();
			_Listener.BeginGetContext(Serve, null);
		}

		internal void Set(string path, string text)
		{
			Content[path] = text == null ? null : Encoding.UTF8.GetBytes(text);
		}

		/// <summary>
		/// Lowercase hex of the MD5 of the UTF-8 text, 32 digits, the form Publish writes into the
		/// update list and answer.
		/// </summary>
		internal static string Md5(string text)
		{
			using (MD5 md5 = MD5.Create())
				return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
		}

		void Serve(IAsyncResult result)
		{
			HttpListenerContext context;
			try
			{
				context = _Listener.EndGetContext(result);
				// The next request is accepted before this one is handled, so requests can be
				// served concurrently; after Close, EndGetContext throws and the callback returns
				// quietly.
				_Listener.BeginGetContext(Serve, null);
			}
			catch
			{
				return;
			}
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			string path = context.Request.Url.AbsolutePath;
			// Both lists are filled under one lock, so index n of Calls and index n of Json always
			// describe the same request.
			lock (Calls)
			{
				Calls.Add(context.Request.HttpMethod + " " + path);
				// Json gets null when the body has no j form field, as for a GET with an empty
				// body.
				Json.Add(HttpUtility.ParseQueryString(body)["j"]);
			}
			byte[] content;
			if (!Content.TryGetValue(path, out content))
				content = Encoding.UTF8.GetBytes("ok");
			if (content == null)
				context.Response.StatusCode = 404;
			else
				context.Response.OutputStream.Write(content, 0, content.Length);
			context.Response.Close();
		}

		public void Dispose()
		{
			_Listener.Close();
		}
	}
}
