/*
 * Drives PrintManager and PrintServerService.Poll. Bytes that are not a PDF must be logged, and
 * the temporary file removed. A landscape page printed to the cups-pdf "PDF" printer must come out
 * turned while the next portrait page does not. Polling must stop when the server is
 * uninitialized, locked or past the failure threshold. Output is checked with poppler's pdftotext
 * and pdfinfo, and lpstat shows when the print queue is empty.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DalveRio.Services.PrintServer;
using DalveRio.Services.PrintServerManagers;
using Xunit;

namespace Backend.Tests
{
	public class PrintingTests
	{
		/// <summary>
		/// One Application event log with source PrintServer is shared by every PrintManager built
		/// here.
		/// </summary>
		private static readonly EventLog EventLog = new EventLog("Application") { Source = "PrintServer" };

		public PrintingTests()
		{
			TestEnvironment.Init();
		}

		private static string PrintQueue
		{
			// PrintManager's temporary printServerTemp*.pdf files are expected in print_queue,
			// next to the executable.
			get { return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "print_queue"); }
		}

		[Fact]
		public void BytesThatAreNotAPdfAreLoggedAndTheTemporaryFileIsDeleted()
		{
			new PrintManager("PDF", "broken.pdf", Encoding.ASCII.GetBytes("not a pdf"), ConfigFileManager.Instance, EventLog).Print();

			Assert.Empty(Directory.GetFiles(PrintQueue, "printServerTemp*.pdf"));
			Assert.Contains("is not a PDF document", File.ReadAllText(Path.Combine(TestEnvironment.DalveRioPath, "log_dir", DateTime.Now.ToString("yyyyMMdd") + ".prs")));
		}

		[Fact]
		public void LandscapePageIsTurnedAndTheNextPortraitPageIsNot()
		{
			// A snapshot of cups-pdf's output folder taken now lets Except pick out the file this
			// print creates.
			string[] before = Directory.Exists("/root/PDF") ? Directory.GetFiles("/root/PDF") : new string[0];
			string data = Path.Combine(TestEnvironment.RepoRoot, "stubs", "WebServices", "data");
			string pages = Path.Combine(TestEnvironment.Root, "LabourThenDailySales.pdf");
			// pdfunite joins the landscape Labour page and the portrait DailySales page into one
			// two-page document.
			TestEnvironment.Run("pdfunite", string.Format("\"{0}\" \"{1}\" \"{2}\"", Path.Combine(data, "Labour.pdf"), Path.Combine(data, "DailySales.pdf"), pages));

			new PrintManager("PDF", "Labour.pdf", File.ReadAllBytes(pages), ConfigFileManager.Instance, EventLog).Print();

			string printed = null;
			// Waiting until lpstat -o shows no jobs means cups-pdf has finished writing the file.
			Assert.True(TestEnvironment.WaitFor(() => (printed = Directory.GetFiles("/root/PDF").Except(before).FirstOrDefault()) != null && TestEnvironment.Run("lpstat", "-o").Trim() == string.Empty, 60), "cups-pdf wrote no PDF");
			Assert.True(Turned(printed, 1, "Labour"), "the landscape page was not turned");
			Assert.False(Turned(printed, 2, "Daily"), "the portrait page after it was turned");
		}

		/// <summary>
		/// Ghostscript in cups-pdf turns a page whose text runs up or down, so a turned page
		/// shows its text across a page whose rotation is 90 or 270.
		/// </summary>
		private static bool Turned(string printed, int page, string text)
		{
			// -f and -l are both set to the page, so each tool reads only that page.
			string range = string.Format("-f {0} -l {0} ", page);
			string word = TestEnvironment.Run("pdftotext", range + "-bbox \"" + printed + "\" -").Split('\n').First(l => l.Contains(">" + text + "<"));
			// Each word line has four quoted numbers, xMin, yMin, xMax and yMax; the parts at odd
			// indexes after splitting on quotes are exactly those numbers, in that order.
			double[] box = word.Split('"').Where((part, i) => i % 2 == 1).Select(double.Parse).ToArray();
			// pdfinfo prints a rotation for each page; anything other than 0 or 180 means 90 or
			// 270.
			bool pageTurned = TestEnvironment.Run("pdfinfo", range + "\"" + printed + "\"").Split('\n').Any(l => l.StartsWith("Page") && l.Contains("rot:") && !l.Trim().EndsWith(" 0") && !l.Trim().EndsWith(" 180"));
			// A word taller than it is wide has text running up or down, and the XOR with page
			// rotation gives "turned". For example, box 10,20,110,32 is 100 wide and 12 tall, so
			// the first side is false; with a rotation of 90 the result is true.
			return (box[3] - box[1] > box[2] - box[0]) != pageTurned;
		}

		[Fact]
		public void PollingStopsWhenUninitializedLockedOrPastTheFailureThreshold()
		{
			ConfigFileManager config = ConfigFileManager.Instance;
			PrintServerService service = new PrintServerService();
			// An address the test expects every connection attempt to fail against.
			config.WebServer = "127.0.0.1:9";
			config.ConnectionFailureCount = 0;

			// PrintServerID -1 means the server is not initialized, so Poll should return without
			// trying to connect.
			config.PrintServerID = -1;
			service.Poll(null);
			Assert.Equal(0, config.ConnectionFailureCount);

			config.PrintServerID = 5;
			config.Locked = true;
			service.Poll(null);
			Assert.Equal(0, config.ConnectionFailureCount);

			// Unlocked and initialized, the poll tries to connect, fails and adds one to the
			// count.
			config.Locked = false;
			service.Poll(null);
			Assert.Equal(1, config.ConnectionFailureCount);

			// At the threshold, Poll should stop trying, so the count does not grow.
			config.ConnectionFailureCount = ConfigFileManager.FAILURE_THRESHOLD;
			service.Poll(null);
			Assert.Equal(ConfigFileManager.FAILURE_THRESHOLD, config.ConnectionFailureCount);
		}
	}
}
