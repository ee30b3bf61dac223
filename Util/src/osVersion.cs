using System;

namespace Util
{
    public static class osVersion
    {
        /// <summary>
        /// "XP" on Windows XP (NT 5.1, and 5.2 for the x64 edition); elsewhere the system's own
        /// version text, such as "Microsoft Windows NT 6.1.7601 Service Pack 1".
        /// </summary>
        public static String getOsVersion()
        {
            OperatingSystem os = Environment.OSVersion;
            if (os.Platform == PlatformID.Win32NT && os.Version.Major == 5 && os.Version.Minor >= 1)
            {
                return "XP";
            }
            return os.VersionString;
        }
    }
}
