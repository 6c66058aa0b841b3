using System;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace AppCentralLib.Utils
{
	internal static class ProcessUtils
	{
		/// <summary>
		/// The names of the running processes, one a line, sorted.
		/// </summary>
		internal static string GetProcessListString()
		{
			try {
				return string.Join ("\n", Process.GetProcesses ().Select (p => {
					try {
						return p.ProcessName;
					} catch {
						return "?";
					}
				}).OrderBy (n => n));
			} catch (Exception e) {
				return e.Message;
			}
		}
	}

	/// <summary>
	/// The machine the library runs on: operating system version, service pack, architecture.
	/// </summary>
	internal static class HwInfo
	{
		internal static string GetOs()
		{
			Version v = Environment.OSVersion.Version;
			return string.Format ("{0}.{1}", v.Major, v.Minor);
		}

		internal static int GetSp()
		{
			var match = Regex.Match (Environment.OSVersion.ServicePack ?? "", @"\d+");
			return match.Success ? int.Parse (match.Value) : 0;
		}

		/// <summary>
		/// 32 or 64, the width of the operating system.
		/// </summary>
		internal static uint GetArch()
		{
			return Environment.Is64BitOperatingSystem ? 64u : 32u;
		}

		internal static string ToJSON()
		{
			var json = new JSONCreator ();
			json.Add ("hwid", HardwareKey.GetUniqueKey ());
			json.Add ("os", GetOs ());
			json.Add ("os_name", Environment.OSVersion.VersionString);
			json.Add ("sp", GetSp ());
			json.Add ("arch", GetArch ());
			json.Add ("cpus", Environment.ProcessorCount);
			json.Add ("fw_version", Environment.Version.ToString ());
			json.Add ("machine", Environment.MachineName);
			return json.ToString ();
		}
	}

	internal static class HardwareKey
	{
		/// <summary>
		/// A key for this machine: the md5 of its name, processor count and network cards'
		/// addresses, the same at every call.
		/// </summary>
		internal static string GetUniqueKey()
		{
			var sb = new StringBuilder (Environment.MachineName).Append ('|').Append (Environment.ProcessorCount);
			try {
				foreach (var mac in NetworkInterface.GetAllNetworkInterfaces ().Select (n => n.GetPhysicalAddress ().ToString ()).Where (a => a.Length > 0).OrderBy (a => a))
					sb.Append ('|').Append (mac);
			} catch {
			}
			return Md5.GetHash (sb.ToString ()).ToUpperInvariant ();
		}
	}

	internal static class Win32
	{
		[DllImport ("dnsapi.dll", EntryPoint = "DnsFlushResolverCache")]
		private static extern uint DnsFlushResolverCacheNative();

		/// <summary>
		/// Empties Windows' DNS cache; where there is no dnsapi.dll nothing happens.
		/// </summary>
		internal static void DnsFlushResolverCache()
		{
			try {
				DnsFlushResolverCacheNative ();
			} catch (Exception e) {
				Log.Append ("DnsFlushResolverCache: {0}", e.Message);
			}
		}
	}

	internal static class FrameworkUtils
	{
		/// <summary>
		/// True when the running framework's version (for example "4.0.30319.42000") matches the
		/// pattern, a regular expression.
		/// </summary>
		internal static bool Match(string pattern)
		{
			try {
				return Regex.IsMatch (Environment.Version.ToString (), pattern);
			} catch {
				return false;
			}
		}
	}
}
