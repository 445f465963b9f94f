/*
 * Tests LogFileManager and RegistryAccess. It checks which lines pass each logging level, where
 * lines go when the registry entry and the event log are both unusable, and that dated log files
 * older than fourteen days are removed. It also checks that registry paths resolve inside Mono's
 * registry, which TestEnvironment places under this run's temporary folder. Log files are named
 * yyyyMMdd.prs inside log_dir.
 */
using System;
using System.IO;
using DalveRio.Common.Utilities.RegistryAccessUtility;
using DalveRio.Services.PrintServerManagers;
using Xunit;

namespace Backend.Tests
{
	public class LogAndRegistryTests
	{
		public LogAndRegistryTests()
		{
			TestEnvironment.Init();
		}

		private static string LogDirectory
		{
			// DalveRioPath is the value TestEnvironment's static constructor writes to the
			// registry, so the logger is expected to write under it.
			get { return Path.Combine(TestEnvironment.DalveRioPath, "log_dir"); }
		}

		private static string TodaysLog
		{
			// Reads the file for today's date, formatted as yyyyMMdd, with a .prs extension.
			get { return File.ReadAllText(Path.Combine(LogDirectory, DateTime.Now.ToString("yyyyMMdd") + ".prs")); }
		}

		[Fact]
		public void LinesAreWrittenAtTheConfiguredLevel()
		{
			LogFileManager logger = LogFileManager.Instance;
			// A fresh id keeps lines written earlier on the same day, or by other tests, from
			// satisfying the assertions.
			string id = Guid.NewGuid().ToString("N");
			try
			{
				// At None, info lines are expected to be dropped while warnings still get through.
				logger.LogLevel = LogFileManager.LoggingLevel.None;
				logger.LogInfo("info-none-" + id);
				logger.LogWarning("warning-none-" + id);
				// At Terse, info lines are written and verbose lines are dropped.
				logger.LogLevel = LogFileManager.LoggingLevel.Terse;
				logger.LogInfo("info-terse-" + id);
				logger.LogVerbose("verbose-terse-" + id);
				logger.LogLevel = LogFileManager.LoggingLevel.Verbose;
				logger.LogVerbose("verbose-verbose-" + id);
				logger.LogError("error-" + id);
			}
			finally
			{
				// The logger is a process-wide singleton, so the level is set back to None for the
				// tests that follow.
				logger.LogLevel = LogFileManager.LoggingLevel.None;
			}

			string log = TodaysLog;
			Assert.DoesNotContain("info-none-" + id, log);
			Assert.Contains("%W:warning-none-" + id, log);
			Assert.Contains("%I:info-terse-" + id, log);
			Assert.DoesNotContain("verbose-terse-" + id, log);
			Assert.Contains("%I:verbose-verbose-" + id + ":Class=LogAndRegistryTests", log);
			Assert.Contains("%E:error-" + id, log);
		}

		[Fact]
		public void WithoutTheRegistryEntryOrAnEventLogLinesGoToTheFallbackFolder()
		{
			string drive = Path.Combine(TestEnvironment.Root, "SystemDrive");
			string notAFolder = Path.Combine(TestEnvironment.Root, "not-a-folder");
			File.WriteAllText(notAFolder, "");
			// A separate csharp process starts with a fresh LogFileManager. Its registry is empty,
			// and its event log path sits under a plain file, so that path cannot be a folder.
			// SystemDrive points into the test folder. Environment variables are passed as
			// name/value pairs.
			string output = TestEnvironment.Run("csharp", string.Format("-r:\"{0}\" -e \"DalveRio.Services.PrintServerManagers.LogFileManager.Instance.LogWarning(\\\"fallback\\\");\"", typeof(LogFileManager).Assembly.Location),
				"MONO_REGISTRY_PATH", Path.Combine(TestEnvironment.Root, "empty-registry"), "MONO_EVENTLOG_TYPE", "local:" + Path.Combine(notAFolder, "eventlog"), "SystemDrive", drive);

			Assert.DoesNotContain("Exception", output);
			// The fallback path is SystemDrive\DalveRio\log_dir\ followed by the dated file.
			Assert.Contains("%W:fallback", File.ReadAllText(Path.Combine(drive, "DalveRio", "log_dir", DateTime.Now.ToString("yyyyMMdd") + ".prs")));
		}

		[Fact]
		public void DatedFilesOlderThanFourteenDaysAreSwept()
		{
			Directory.CreateDirectory(LogDirectory);
			// A file dated 15 days ago is past the fourteen-day limit, one dated 13 days ago is
			// inside it, and notes.prs carries no date.
			string old = Path.Combine(LogDirectory, DateTime.Now.AddDays(-15).ToString("yyyyMMdd") + ".prs");
			string recent = Path.Combine(LogDirectory, DateTime.Now.AddDays(-13).ToString("yyyyMMdd") + ".prs");
			string other = Path.Combine(LogDirectory, "notes.prs");
			foreach (string file in new[] { old, recent, other })
				File.WriteAllText(file, "x");

			// Writing any line is expected to trigger the sweep.
			LogFileManager.Instance.LogWarning("sweep");

			Assert.False(File.Exists(old));
			Assert.True(File.Exists(recent));
			Assert.True(File.Exists(other));
		}

		[Fact]
		public void RegistryPathsUnderMonosRegistry()
		{
			RegistryAccess.CreateSoftwareSubKey(@"DalveRio\Tests").SetValue("Answer", "42");

			// Leading and trailing backslashes in the subkey name still reach the key created
			// above.
			Assert.Equal("42", RegistryAccess.OpenDalveRioSubKey(@"\Tests\", false).GetValue("Answer"));
			Assert.Equal("42", RegistryAccess.OpenSoftwareSubKey(@"DalveRio\Tests").GetValue("Answer"));
			Assert.Equal(TestEnvironment.DalveRioPath, RegistryAccess.GetDalveRioKeyValue(RegistryAccess.DalveRioPathKey));
			Assert.NotNull(RegistryAccess.OpenSoftwareKey().OpenSubKey(RegistryAccess.DalveRioSoftwareKey));
			// Keys that are absent return null rather than throwing; the test registry has no time
			// zone keys.
			Assert.Null(RegistryAccess.OpenDalveRioSubKey("Missing", false));
			Assert.Null(RegistryAccess.OpenTimeZoneSubKey("UTC"));
		}
	}
}
