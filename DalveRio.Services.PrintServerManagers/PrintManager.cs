/*
 * Prints one PDF supplied as a byte array. Print writes the bytes to a tick-stamped file in a
 * print_queue folder beside the executable, opens it with PDFNet, and starts a System.Drawing
 * PrintDocument. The PrintDocument raises PrintPage once per page, and PrintPage draws the page
 * under the shared iterator and advances it, so document, my_draw and itr must be set before
 * pd.Print runs. Print and PDF failures are logged to both the supplied event log and
 * LogFileManager, and deletion of the temporary file is attempted afterwards either way.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using pdftron.Common;
using pdftron.PDF;

namespace DalveRio.Services.PrintServerManagers
{
    /// <summary>
    /// Summary description for PrintManager.
    /// </summary>
    public class PrintManager
    {
        #region Declarations

        [DllImport( "gdi32.dll" )]
        private static extern int GetDeviceCaps( IntPtr hdc, int nIndex );

        private const int PHYSICALOFFSETX = 112;
        private const int PHYSICALOFFSETY = 113;

        private const string RC_PRINT_QUEUE = "print_queue";

        private string _printerName;
        private string _fileName;
        private byte[] _bytes;

        private ConfigFileManager _configFileManager;

        private EventLog _eventLog;

        private int _timeout;

        // PDFNet objects.
        PDFDoc document = null;
        PDFDraw my_draw = null;
        PageIterator itr = null;

        #endregion
        #region Constructors / Destructors

        /// <summary>
        /// Delegates with 30000 as the timeout.
        /// </summary>
        public PrintManager( string printerName, string fileName, byte[] bytes, ConfigFileManager configFileManager, EventLog eventLog )
            : this( printerName, fileName, bytes, configFileManager, eventLog, 30000 )
        {}

        /// <summary>
        /// Only stores the arguments; nothing is opened or checked until Print runs.
        /// </summary>
        public PrintManager( string printerName, string fileName, byte[] bytes, ConfigFileManager configFileManager, EventLog eventLog, int timeout )
        {
            _printerName = printerName;

            _fileName = fileName;

            _bytes = bytes;

            _configFileManager = configFileManager;

            _eventLog = eventLog;

            _timeout = timeout;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Shared logger instance; its LogLevel decides which of this class's messages reach the
        /// daily file.
        /// </summary>
        private LogFileManager _logFileManager = LogFileManager.Instance;

        private LogFileManager Logger
        {
            get
            {
                return _logFileManager;
            }
        }

        private EventLog EventLog
        {
            get
            {
                return _eventLog;
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Runs synchronously and returns after pd.Print finishes or after an error is logged.
        /// Exceptions raised inside the inner try are logged and not rethrown.
        /// </summary>
        public void Print()
        {
            Logger.LogVerbose( "Begin Print." );

            try
            {
                DirectoryInfo printQueue = new DirectoryInfo( Path.Combine( Directory.GetParent( System.Windows.Forms.Application.ExecutablePath ).FullName, RC_PRINT_QUEUE ) );

                DateTime now = DateTime.Now;

                // The current tick count goes into the name, so calls at different instants write
                // different files in the same folder.
                string fileName = string.Format( "printServerTemp{0}.pdf", now.Ticks );

                string outFile = Path.Combine( printQueue.FullName, fileName );

                try
                {
                    Logger.LogVerbose( string.Format( "Print queue: {0}", printQueue.FullName ) );

                    Logger.LogVerbose( string.Format( "File name: {0}", fileName ) );

                    Logger.LogVerbose( string.Format( "File path: {0}", outFile ) );

                    if ( !printQueue.Exists )
                    {
                        Logger.LogInfo( string.Format( "Creating the print queue \"{0}\" because the directory does not exist.", printQueue.FullName ) );

                        printQueue.Create();
                    }

                    Logger.LogInfo( string.Format( "Saving print document as \"{0}\".", outFile ) );

                    // Convert the bytes to a file.
                    using ( FileStream fs = File.Create( outFile ) )
                    {
                        // A null _bytes throws here and is handled by the general catch below.
                        fs.Write( _bytes, 0, _bytes.Length );

                        fs.Close();
                    }

                    Logger.LogInfo( string.Format( "Opening \"{0}\" for printing.", outFile ) );

                    // Open the saved PDF file.
                    document = new PDFDoc( outFile );

                    document.InitSecurityHandler();

                    itr = document.GetPageIterator();

                    my_draw = new PDFDraw();

                    my_draw.SetPrintMode( true );
                    my_draw.SetRasterizerType( PDFRasterizer.Type.e_GDIPlus );

                    // PrintPage reuses this one PDFDraw for every page.
                    PrintDocument pd = new PrintDocument();

                    // An empty name leaves the PrintDocument on its default printer.
                    if( _printerName != String.Empty )
                    {
                        pd.PrinterSettings.PrinterName = _printerName;
                    }

                    // Must be attached before Print; the handler reads document state from the
                    // fields set above.
                    pd.PrintPage += new PrintPageEventHandler( PrintPage );

                    pd.Print();

                    // Reached only when pd.Print returns normally. Drawing errors on single pages
                    // are logged inside PrintPage and do not prevent this message.
                    string msg = string.Format( "Successfully printed \"{0}\" to \"{1}\".", _fileName, _printerName );

                    Logger.LogInfo( msg );
                }
                catch ( PDFNetException ex )
                {
                    // PDFNet errors get their own wording in the event-log entry; both handlers
                    // also write the full exception to the log file.
                    string msg = string.Format( "Failed to print \"{0}\" to \"{1}\" due to an exception within PDFNet", _fileName, _printerName );

                    EventLog.WriteEntry( msg + ": " + ex.Message, EventLogEntryType.Error );

                    Logger.LogError( ex );
                }
                catch ( Exception ex )
                {
                    string msg = string.Format( "Failed to print \"{0}\" to \"{1}\"", _fileName, _printerName );

                    EventLog.WriteEntry( msg + ": " + ex.Message, EventLogEntryType.Error );

                    Logger.LogError( ex );
                }
                finally
                {
                    // Closed whether printing succeeded or failed, so the temp file can be deleted.
                    if ( my_draw != null )
                    {
                        my_draw.Dispose();

                        my_draw = null;
                    }

                    if ( document != null )
                    {
                        document.Close();

                        document = null;
                    }
                }

                try
                {
                    // Runs after the document is closed in the finally above. A failed delete is
                    // only logged and leaves the file in print_queue.
                    Logger.LogInfo( string.Format( "Deleting \"{0}\".", outFile ) );

                    File.Delete( outFile );
                }
                catch ( Exception delEx )
                {
                    Logger.LogError( delEx );
                }
            }
            finally
            {
                Logger.LogVerbose( "End Print." );
            }
        }

        /// <summary>
        /// Called once per printed page. It draws the iterator's current page into the page bounds,
        /// advances the iterator, and reports whether another page remains.
        /// </summary>
        private void PrintPage( object sender, PrintPageEventArgs ev )
        {
            Graphics g = ev.Graphics;

            g.PageUnit = GraphicsUnit.Inch;

            // PageBounds is in hundredths of an inch, so taking 50 from width and height trims
            // half an inch from the right and bottom edges.
            Rectangle r = ev.PageBounds;

            r.Width -= 50;

            r.Height -= 50;

            // The render resolution follows the printer's horizontal DPI but is capped at 300, so
            // a 600 DPI printer renders at 300.
            float DPI = g.DpiX;

            if ( DPI > 300 )
                DPI = 300;

            // Get the left page coordinate in inches.
            double leftInInch = r.Left / 100.0;

            // Get the right page coordinate in inches.
            double rightInInch = r.Right / 100.0;

            // Get the top page coordinate in inches.
            double topInInch = r.Top / 100.0;

            // Get the bottom page coordinate in inches.
            double botInInch = r.Bottom / 100.0;

            // Now scale the rectangle and convert to PDF units (1/72nd of an 
            //	inch, around 0.35 mm).
            Rect rect = new Rect( leftInInch * 72, botInInch * 72, rightInInch * 72, topInInch * 72 );

            // For an 850 by 1100 page, the trimmed bounds run 0 to 8.0 inches across and 0 to 10.5
            // down, so rect spans x from 0 to 576 points and y from 756 to 0.
            try
            {
                // Pages wider than tall are turned 90 degrees to fit the portrait rectangle; the
                // others are drawn upright.
                if ( itr.Current().GetPageWidth() > itr.Current().GetPageHeight() )
                {
                    my_draw.SetRotate( Page.Rotate.e_90 ); //Rotate landscape pages by 90
                }
                else
                {
                    my_draw.SetRotate( Page.Rotate.e_0 );
                }

                my_draw.SetDPI( DPI );

                my_draw.DrawInRect( itr.Current(), g, rect );
            }
            catch ( System.Exception e1 )
            {
                // A page that fails to draw is logged and skipped; the iterator still advances
                // below, so later pages print.
                Logger.LogError( e1.ToString() );
            }

            itr.Next();//Move to the next page.

            // After the last page is drawn, HasNext turns false and the PrintDocument ends the
            // job.
            ev.HasMorePages = itr.HasNext();
        }

        #endregion
    }
}
