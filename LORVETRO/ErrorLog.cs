using System;
using System.Configuration;
using System.IO;
using System.Web.Hosting;

namespace LORVETRO.GenericBL
{
    /// <summary>
    /// Writes the errors of the pages to the log file named in Web.config
    /// </summary>
    public static class ErrorLog
    {
        /// <summary>
        /// Appends a dated line with the page, method and message, and the stack trace when the status is "Y"
        /// </summary>
        /// <param name="strPageName">The page that caught the error</param>
        /// <param name="strMethodName">The method that caught the error</param>
        /// <param name="strStackTraceStatus">"Y" to log the stack trace</param>
        /// <param name="ex">The error</param>
        public static void WriteLog(string strPageName, string strMethodName, string strStackTraceStatus, Exception ex)
        {
            string strLogFile = HostingEnvironment.MapPath(ConfigurationManager.AppSettings["ErrorLogFile"]);
            string strLine = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " | " + strPageName + " | " + strMethodName + " | " + ex.Message;
            if (strStackTraceStatus == "Y")
            {
                strLine += Environment.NewLine + ex.StackTrace;
            }
            lock (typeof(ErrorLog))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(strLogFile));
                File.AppendAllText(strLogFile, strLine + Environment.NewLine);
            }
        }
    }
}
