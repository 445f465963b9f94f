/*
 * Writes a registry value under the DalveRio Example subkey and reads it back, then prints the
 * Software key name, a DalveRio key value and a time zone entry. It then registers a print server
 * through the web services at the URL given as the first argument and unregisters it twice,
 * printing each result.
 */
using System;
using DalveRio.Common.Utilities.RegistryAccessUtility;
using DalveRio.Services.PrintServerManagers;
using Microsoft.Win32;

/// <summary>
/// The library calls that neither program makes: RegistryAccess's helpers and
/// WebRefManager.Unregister. Usage: LibraryCalls.exe [web services URL, http://127.0.0.1:8080].
/// </summary>
static class Program
{
	static void Main(string[] args)
	{
		using (RegistryKey key = RegistryAccess.CreateSoftwareSubKey(RegistryAccess.DalveRioSoftwareKey + @"\Example"))
			key.SetValue("Greeting", "written by the example");
		using (RegistryKey software = RegistryAccess.OpenSoftwareKey())
			Console.WriteLine("Software key: {0}", software.Name);
		using (RegistryKey example = RegistryAccess.OpenDalveRioSubKey(@"\Example\", false))
			Console.WriteLine("DalveRio\\Example Greeting: {0}", example.GetValue("Greeting"));
		Console.WriteLine("DalveRio DalveRioPath: {0}", RegistryAccess.GetDalveRioKeyValue(RegistryAccess.DalveRioPathKey) ?? "(not set; run stubs/install.sh)");
		// The key can be null here, and the next line checks for that before reading Display.
		RegistryKey zone = RegistryAccess.OpenTimeZoneSubKey("Pacific Standard Time");
		Console.WriteLine("Time zone \"Pacific Standard Time\": {0}", zone == null ? "none (Mono's registry holds no Windows time zone data)" : zone.GetValue("Display"));

		WebRefManager webRefManager = new WebRefManager();
		webRefManager.WebServicesUrl = args.Length > 0 ? args[0] : "http://127.0.0.1:8080";
		// The ID -1 asks for a new registration. "10-1002" is a store key in the
		// EnterpriseID-StoreID form.
		var registration = webRefManager.Initialize("alice", "alice-pw", -1, new[] { "10-1002" }, new object[0]);
		Console.WriteLine("Registered print server {0}", registration.PrintServerID);
		Console.WriteLine("Unregister: {0}", webRefManager.Unregister(registration.PrintServerID, registration.Token, new object[0]));
		Console.WriteLine("Unregister again: {0}", webRefManager.Unregister(registration.PrintServerID, registration.Token, new object[0]));
	}
}
