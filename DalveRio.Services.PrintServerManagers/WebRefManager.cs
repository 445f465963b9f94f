/*
 * Creates a short-lived SOAP client for each call to the authentication, authorization,
 * initialization and print-server web services, all addressed under one base URL held in this
 * object. Each method sets the client's Url through GetUrl, sets credentials or a long timeout,
 * makes one synchronous call, and disposes the client when the call returns or throws.
 * WebServicesUrl must be set before any call, or GetUrl throws. The culture is sent with the
 * initialization and print-server calls as a trailing "language" name and value in the args array.
 */
using System;
using System.Collections;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace DalveRio.Services.PrintServerManagers
{
    /// <summary>
    /// Summary description for WebRefManager.
    /// </summary>
    public class WebRefManager
    {
        #region Declarations

        /// <summary>
        /// Fixed segment placed between the base URL and each service's relative path.
        /// </summary>
        private const string WEB_SERVICES_PATH = @"DalveRio/WebServices/SmartClient";

        /// <summary>
        /// Empty until set; GetUrl refuses to build addresses while it is empty.
        /// </summary>
        private string _webServicesUrl = String.Empty;

        /// <summary>
        /// Sent as the value after "language". If Culture is never set, it stays empty and the pair
        /// is still sent.
        /// </summary>
        private string _culture = String.Empty;

        /// <summary>
        /// Object returned by Instance. The public constructor still allows separate instances,
        /// each with its own URL and culture.
        /// </summary>
        private static WebRefManager _singleton = new WebRefManager();

        #endregion
        #region Constructors / Destructors

        /// <summary>
        /// Leaves both fields empty, so WebServicesUrl must be assigned before any service call.
        /// </summary>
        public WebRefManager()
        {}

        #endregion
        #region Properties

        public static WebRefManager Instance
        {
            get
            {
                return _singleton;
            }
        }

        public string WebServicesUrl
        {
            get
            {
                return _webServicesUrl;
            }
            set
            {
                _webServicesUrl = value;
            }
        }

        /// <summary>
        /// Write-only; read back only when the args arrays are built.
        /// </summary>
        public string Culture
        {
            set
            {
                _culture = value;
            }
        }

        #endregion
        #region Web References

        /// <summary>
        /// Sends the user name and password both as HTTP credentials on the client and as call
        /// parameters, and returns the service's answer unchanged.
        /// </summary>
        public bool Authenticate( string username, string password )
        {
            using ( DalveRio.Services.PrintServerManagers.AuthenticationWebRef.Authentication authenticationProxy = new DalveRio.Services.PrintServerManagers.AuthenticationWebRef.Authentication() )
            {
                authenticationProxy.Url = GetUrl( "Shared/Authentication.asmx" );
                authenticationProxy.Credentials = new NetworkCredential( username, password );
                authenticationProxy.PreAuthenticate = true;

                return authenticationProxy.authenticate( username, password );
            }
        }

        /// <summary>
        /// Returns the valid stores for the provided credentials
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        public DalveRio.Services.PrintServerManagers.AuthorizationWebRef.CustomerSummary[] GetStoreAccess( string username, string password )
        {
            // Same pattern as Authenticate, against the authorization service; the array comes
            // back exactly as the service returns it.
            using ( DalveRio.Services.PrintServerManagers.AuthorizationWebRef.Authorization authorizationProxy = new DalveRio.Services.PrintServerManagers.AuthorizationWebRef.Authorization() )
            {
                authorizationProxy.Url = GetUrl( "Shared/Authorization.asmx" );
                authorizationProxy.Credentials = new NetworkCredential( username, password );
                authorizationProxy.PreAuthenticate = true;

                return authorizationProxy.GetStoreAccess( username, password );
            }
        }

        public DalveRio.Services.PrintServerManagers.InitializationWebRef.RegistrationResult Initialize( string username, string password, long printServerID, string[] stores, object[] args )
        {
            ArrayList list = new ArrayList();

            // args must not be null, because ArrayList.AddRange throws on null. Copying into a new
            // list leaves the caller's array untouched.
            list.AddRange( args );

            list.Add( "language" );

            list.Add( _culture );

            using ( DalveRio.Services.PrintServerManagers.InitializationWebRef.Initialization initialization = new DalveRio.Services.PrintServerManagers.InitializationWebRef.Initialization() )
            {
                initialization.Url = GetUrl( "Shared/PrintServer/Initialization.asmx" );
                initialization.Credentials = new NetworkCredential( username, password );
                initialization.PreAuthenticate = true;

                // For args {"a", 1}, the service receives {"a", 1, "language", culture}; the pair
                // always comes last.
                return initialization.InitializePrintServer( username, printServerID, stores, (object[]) list.ToArray( typeof( Object ) ) );
            }
        }

        /// <summary>
        /// No HTTP credentials are set on this client; printServerID and token travel as call
        /// parameters instead.
        /// </summary>
        public DalveRio.Services.PrintServerManagers.PrintServerWebRef.RegistrationResult Register( long printServerID, string token, string computerName, string description, string defaultPrinter, string[] printers, string filePath, int expirationDays, object[] args )
        {
            using ( DalveRio.Services.PrintServerManagers.PrintServerWebRef.PrintServer printServer = new DalveRio.Services.PrintServerManagers.PrintServerWebRef.PrintServer() )
            {
                printServer.Url = GetUrl( "Shared/PrintServer/PrintServer.asmx" );
                // SoapHttpClientProtocol.Timeout is in milliseconds, so a single call may wait
                // thirty minutes before the client gives up.
                printServer.Timeout = 1800000;

                ArrayList list = new ArrayList();
                list.AddRange( args );
                list.Add( "language" );
                list.Add( _culture );

                return printServer.Register( printServerID, token, computerName, description, defaultPrinter, printers, filePath, expirationDays, (object[]) list.ToArray( typeof( Object ) ) );
            }
        }

        /// <summary>
        /// Same setup as Register, including the appended language pair; returns the service's
        /// boolean result.
        /// </summary>
        public bool Unregister( long printServerID, string token, object[] args )
        {
            using ( DalveRio.Services.PrintServerManagers.PrintServerWebRef.PrintServer printServer = new DalveRio.Services.PrintServerManagers.PrintServerWebRef.PrintServer() )
            {
                printServer.Url = GetUrl( "Shared/PrintServer/PrintServer.asmx" );
                printServer.Timeout = 1800000;

                ArrayList list = new ArrayList();
                list.AddRange( args );
                list.Add( "language" );
                list.Add( _culture );

                return printServer.Unregister( printServerID, token, (object[]) list.ToArray( typeof( Object ) ) );
            }
        }

        /// <summary>
        /// Returns the ScheduledReportInfo array as the service sends it; the same language pair is
        /// appended to args.
        /// </summary>
        public DalveRio.Services.PrintServerManagers.PrintServerWebRef.ScheduledReportInfo[] GetScheduledReports( long printServerID, string token, object[] args )
        {
            using ( DalveRio.Services.PrintServerManagers.PrintServerWebRef.PrintServer printServer = new DalveRio.Services.PrintServerManagers.PrintServerWebRef.PrintServer() )
            {
                printServer.Url = GetUrl( "Shared/PrintServer/PrintServer.asmx" );
                printServer.Timeout = 1800000;

                ArrayList list = new ArrayList();
                list.AddRange( args );
                list.Add( "language" );
                list.Add( _culture );

                return printServer.GetScheduledReports( printServerID, token, (object[]) list.ToArray( typeof( Object ) ) );
            }
        }

        /// <summary>
        /// The result carries a report name and the file content as bytes, decoded from base64 in
        /// the SOAP response.
        /// </summary>
        public DalveRio.Services.PrintServerManagers.PrintServerWebRef.ScheduledReportOutput GetScheduledReportOutput( long printServerID, string token, DalveRio.Services.PrintServerManagers.PrintServerWebRef.ScheduledReportInfo reportInfo, object[] args )
        {
            using ( DalveRio.Services.PrintServerManagers.PrintServerWebRef.PrintServer printServer = new DalveRio.Services.PrintServerManagers.PrintServerWebRef.PrintServer() )
            {
                printServer.Url = GetUrl( "Shared/PrintServer/PrintServer.asmx" );
                printServer.Timeout = 1800000;

                ArrayList list = new ArrayList();
                list.AddRange( args );
                list.Add( "language" );
                list.Add( _culture );

                return printServer.GetScheduledReportOutput( printServerID, token, reportInfo, (object[]) list.ToArray( typeof( Object ) ) );
            }
        }

        #endregion
        #region Implementation

        /// <summary>
        /// Joins the base, the fixed segment and the relative path with single slashes, and throws
        /// a plain Exception while the base is still empty.
        /// </summary>
        private string GetUrl( string path )
        {
            if ( _webServicesUrl == String.Empty )
            {
                throw new Exception( "The Web Reference Manager was not initialized." );
            }

            // "{base}" plus "Shared/Authentication.asmx" gives
            // "{base}/DalveRio/WebServices/SmartClient/Shared/Authentication.asmx". A base ending
            // in a slash yields a double slash.
            return string.Format( @"{0}/{1}/{2}", _webServicesUrl, WEB_SERVICES_PATH, path );
        }

        #endregion
    }
}
