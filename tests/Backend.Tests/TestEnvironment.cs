using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace Backend.Tests
{
	/// <summary>
	/// One folder for this test run, with Mono's registry of this process in it. ImagePath and
	/// DalveRioPath are set there before ConfigFileManager or LogFileManager is first used.
	/// </summary>
	public static class TestEnvironment
	{
		public static readonly string Root = Path.Combine(Path.GetTempPath(), "backend-tests-" + Process.GetCurrentProcess().Id);
		public static readonly string RepoRoot = FindRepoRoot();
		public static readonly string ConfigDirectory = Path.Combine(Root, "inproc");
		public static readonly string DalveRioPath = Path.Combine(Root, "DalveRio");
		public static readonly string WebServicesUrl = Environment.GetEnvironmentVariable("WEB_SERVICES_URL") ?? "http://127.0.0.1:8080";

		static TestEnvironment()
		{
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
			Directory.CreateDirectory(ConfigDirectory);
			Registry.LocalMachine.CreateSubKey(@"System\CurrentControlSet\Services\PrintServer").SetValue("ImagePath", "\"" + Path.Combine(ConfigDirectory, "PrintServer.exe") + "\"");
			Registry.LocalMachine.CreateSubKey(@"SOFTWARE\DalveRio").SetValue("DalveRioPath", DalveRioPath);
		}

		public static void Init() { }

		/// <summary>Sets an appSetting of this process, as the window reads it. Mono reads no config
		/// file of the test assembly, and reloads the settings when a web service proxy is made.</summary>
		public static void SetAppSetting(string key, string value)
		{
			NameValueCollection settings = ConfigurationManager.AppSettings;
			typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(settings, false);
			settings[key] = value;
		}

		private static string FindRepoRoot()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "Backend.slnx")))
				dir = Path.GetDirectoryName(dir);
			return dir;
		}

		public static string Run(string file, string arguments, params string[] environment)
		{
			ProcessStartInfo info = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			for (int i = 0; i < environment.Length; i += 2)
				info.EnvironmentVariables[environment[i]] = environment[i + 1];
			using (Process process = Process.Start(info))
			{
				string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
				process.WaitForExit();
				Assert.True(process.ExitCode == 0, file + " " + arguments + ": " + output);
				return output;
			}
		}

		/// <summary>Waits up to the timeout for the condition; true when it held.</summary>
		public static bool WaitFor(Func<bool> condition, int seconds)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (DateTime.Now < end)
			{
				try
				{
					if (condition())
						return true;
				}
				catch (IOException) { }
				catch (SocketException) { }
				Thread.Sleep(200);
			}
			return condition();
		}
	}
}
