using System;
using System.Collections.Generic;
using System.Configuration;

namespace LORVETRO.GenericBL
{
    /// <summary>
    /// Reads the site's settings from the appSettings of Web.config
    /// </summary>
    public static class GenericConfigManager
    {
        /// <summary>
        /// "Y" when the error log carries the stack trace
        /// </summary>
        public static string EXCEPTION_STACKTRACE_STATUS
        {
            get { return Convert.ToString(ConfigurationManager.AppSettings["EXCEPTION_STACKTRACE_STATUS"]); }
        }

        /// <summary>
        /// The manager versions of the integrated 10.x line, keyed by version, read once
        /// </summary>
        public static readonly Dictionary<string, string> MANAGER_VERSION_INTEGRATED_10X_LIST = ReadVersionList("MANAGER_VERSION_INTEGRATED_10X_LIST");

        /// <summary>
        /// Reads a comma-separated setting into a list keyed by its items
        /// </summary>
        /// <param name="strKey">The setting's key</param>
        private static Dictionary<string, string> ReadVersionList(string strKey)
        {
            Dictionary<string, string> dictVersions = new Dictionary<string, string>();
            foreach (string strVersion in Convert.ToString(ConfigurationManager.AppSettings[strKey]).Split(','))
            {
                if (strVersion.Trim() != "")
                {
                    dictVersions[strVersion.Trim()] = strVersion.Trim();
                }
            }
            return dictVersions;
        }
    }
}
