using System;

using Microsoft.Win32;

namespace DalveRio.Common.Utilities.RegistryAccessUtility
{
    /// <summary>
    /// Helper for DalveRio registry access
    /// </summary>
    public static class RegistryAccess 
    {
        private const string HKLM = "HKEY_LOCAL_MACHINE";
        private const string SOFTWARE = @"SOFTWARE\";
        private const string WOW6432NODE = "Wow6432Node";
        private const string TIMEZONE = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Time Zones";
        private const int INTSIZE64 = 8;
        
        /// <summary>
        /// Set once in the static constructor; every Software path below is built from it.
        /// </summary>
        private static bool useWow64;
        private static string wow6432;

        /// <summary>
        /// DalveRio software registry key name
        /// </summary>
        public const string DalveRioSoftwareKey = "DalveRio";
        /// <summary>
        /// DalveRio path registry key name
        /// </summary>
        public const string DalveRioPathKey = "DalveRioPath";
        /// <summary>
        /// DalveRio default installation registry key
        /// </summary>
        public const string DalveRioInstallationDbKey = "InstallationDatabase";        
        /// <summary>
        /// DalveRio central configuration server registry key
        /// </summary>
        public const string DalveRioCentralConfigServerKey = "CentralConfigurationServer";
        /// <summary>
        /// DalveRio central configuration server port registry key
        /// </summary>
        public const string DalveRioCentralConfigPortKey = "CentralConfigurationPort";        

        static RegistryAccess()
        {
            // Produces "SOFTWARE\Wow6432Node\", with the trailing backslash so a sub key name can
            // be appended directly.
            wow6432 = string.Format("{0}{1}\\", SOFTWARE, WOW6432NODE);
            // Uses the Wow6432Node branch only when the key exists and this process is 64-bit
            // (8-byte pointers), so a 64-bit process reaches the same settings a 32-bit process
            // sees under SOFTWARE.
            using (RegistryKey wow6432Key = Registry.LocalMachine.OpenSubKey(wow6432))
                useWow64 = wow6432Key != null && IntPtr.Size == INTSIZE64;
        }
        /// <summary>
        /// Open the software registry key of the machine
        /// </summary>
        /// <returns></returns>
        public static RegistryKey OpenSoftwareKey()
        { 
            return OpenSoftwareKey(false);
        }
        /// <summary>
        /// Open the software registry key of the machine
        /// </summary>
        /// <param name="writable"></param>
        /// <returns></returns>
        public static RegistryKey OpenSoftwareKey(bool writable)
        {
            return OpenSoftwareSubKey(null, writable);
        }
        /// <summary>
        /// Open the sub key of software registry key of the machine
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static RegistryKey OpenSoftwareSubKey(string key)
        {
            return OpenSoftwareSubKey(key, false);
        }
        /// <summary>
        /// Open the sub key of software registry key of the machine
        /// </summary>
        /// <param name="key"></param>
        /// <param name="writable"></param>
        /// <returns></returns>
        public static RegistryKey OpenSoftwareSubKey(string key, bool writable)
        {
            // Both prefixes end in a backslash, so "DalveRio" becomes "SOFTWARE\DalveRio" or
            // "SOFTWARE\Wow6432Node\DalveRio".
            string softwarePath = useWow64 ? wow6432 : SOFTWARE;
            // A null key opens the Software root itself rather than a sub key.
            if (key == null)
                return Registry.LocalMachine.OpenSubKey(softwarePath, writable);
            string keypath = string.Format("{0}{1}", softwarePath, key);
            // Returns null when the key is missing; it is not created here.
            return Registry.LocalMachine.OpenSubKey(keypath, writable);
        }
        /// <summary>
        /// Create the sub key of software registry key of the machine
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static RegistryKey CreateSoftwareSubKey(string key)
        {
            string softwarePath = useWow64 ? wow6432 : SOFTWARE;
            string keypath = string.Format("{0}{1}", softwarePath, key);
            // Opens the key if it already exists, otherwise creates it, along with any missing
            // parent keys, under the same view choice as OpenSoftwareSubKey.
            return Registry.LocalMachine.CreateSubKey(keypath);
        }
        /// <summary>
        /// Get the DalveRio registry key value 
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static object GetDalveRioKeyValue(string key) 
        {
            // Throws NullReferenceException when the DalveRio key is absent; a missing value
            // returns null.
            using (RegistryKey dalveRioKey = OpenSoftwareSubKey(DalveRioSoftwareKey))
                return dalveRioKey.GetValue(key);
        }
        /// <summary>
        /// Open the DalveRio sub key of software registry key of the machine
        /// </summary>
        /// <param name="key"></param>
        /// <param name="writable"></param>
        /// <returns></returns>
        public static RegistryKey OpenDalveRioSubKey(string key, bool writable)
        {
            // Strips leading and trailing backslashes so "\Sub\" joins as "DalveRio\Sub"; a null
            // key throws here.
            string skey = key.Trim('\\');
            return OpenSoftwareSubKey(DalveRioSoftwareKey + @"\" + skey, writable);
        }
        public static RegistryKey OpenTimeZoneSubKey()
        {
            string keypath = string.Format(@"{0}\", TIMEZONE);
            return Registry.LocalMachine.OpenSubKey(keypath);
        }
        public static RegistryKey OpenTimeZoneSubKey(string key)
        {
            // The key is a time zone's registry name, placed directly under the Time Zones key.
            string keypath = string.Format(@"{0}\{1}\\", TIMEZONE, key);
            return Registry.LocalMachine.OpenSubKey(keypath);
        }
    }
}
