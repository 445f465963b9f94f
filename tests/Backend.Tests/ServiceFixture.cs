using System;
using System.IO;
using System.Net.Sockets;
using DalveRio.DomainLogic.PrintServer;
using Xunit;

namespace Backend.Tests
{
	/// <summary>
	/// The print service as it is installed: a copy of the built folder, the install step's
	/// registry values (in a registry of its own) and mono-service, on a port of its own that the
	/// window of the tests is pointed at. Reached over remoting as the window reaches it.
	/// </summary>
	public class ServiceFixture : IDisposable
	{
		public const int Port = 18765;
		public readonly string Folder = Path.Combine(TestEnvironment.Root, "service");
		public readonly string DalveRioPath = Path.Combine(TestEnvironment.Root, "service-DalveRio");
		private readonly string _lockFile = Path.Combine(TestEnvironment.Root, "service.lock");

		public ServiceFixture()
		{
			TestEnvironment.Init();
			Directory.CreateDirectory(Folder);
			foreach (string file in Directory.GetFiles(Path.Combine(TestEnvironment.RepoRoot, "bin")))
				if (Path.GetFileName(file) != "PrintServer.config")
					File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)), true);
			string config = Path.Combine(Folder, "PrintServer.exe.config");
			File.WriteAllText(config, File.ReadAllText(config).Replace("value=\"8765\"", "value=\"" + Port + "\"").Replace("value=\"Terse\"", "value=\"Verbose\""));
			string registry = Path.Combine(TestEnvironment.Root, "service-registry");
			TestEnvironment.Run("bash", string.Format("\"{0}\" \"{1}\" \"{2}\"", Path.Combine(TestEnvironment.RepoRoot, "stubs", "install.sh"), Path.Combine(Folder, "PrintServer.exe"), DalveRioPath), "MONO_REGISTRY_PATH", registry);
			TestEnvironment.Run("mono-service", string.Format("-l:\"{0}\" -d:\"{1}\" PrintServer.exe", _lockFile, Folder), "MONO_REGISTRY_PATH", registry, "MONO_IOMAP", "all");
			Assert.True(TestEnvironment.WaitFor(() => { using (new TcpClient("127.0.0.1", Port)) return File.Exists(ConfigFile); }, 30), "the print service did not start");
		}

		public string ConfigFile
		{
			get { return Path.Combine(Folder, "PrintServer.config"); }
		}

		public PrintServerDomainLogic DomainLogic
		{
			get { return (PrintServerDomainLogic)Activator.GetObject(typeof(PrintServerDomainLogic), string.Format("tcp://localhost:{0}/PrintServer.rem", Port)); }
		}

		public void Dispose()
		{
			TestEnvironment.Run("bash", string.Format("-c \"kill $(cat '{0}')\"", _lockFile));
		}
	}

	[CollectionDefinition("Service")]
	public class ServiceCollection : ICollectionFixture<ServiceFixture> { }
}
