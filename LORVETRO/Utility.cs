using System.Web;

namespace LORVETRO
{
    /// <summary>
    /// Device handling for the pages
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// True when the request's User-Agent is a tablet: an iPad, an Android device that is not a phone, or any "Tablet"
        /// </summary>
        public static bool IsTabletDevice()
        {
            string strUserAgent = HttpContext.Current.Request.UserAgent ?? "";
            return strUserAgent.Contains("iPad") || (strUserAgent.Contains("Android") && !strUserAgent.Contains("Mobile")) || strUserAgent.Contains("Tablet");
        }

        /// <summary>
        /// Gets the link tag of the named stylesheet in Styles
        /// </summary>
        /// <param name="strCSSName">The stylesheet's name without ".css"</param>
        public static string IncludeCSS(string strCSSName)
        {
            return "<link href=\"" + VirtualPathUtility.ToAbsolute("~/Styles/" + strCSSName + ".css") + "\" rel=\"stylesheet\" type=\"text/css\" />";
        }
    }
}
