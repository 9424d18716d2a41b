using System.Globalization;

namespace LORVETRO.GenericBL
{
    /// <summary>
    /// Gives the display names of the pages in the user's culture
    /// </summary>
    public static class ResourceManager
    {
        /// <summary>
        /// The names shipped in Names.resx and its culture files
        /// </summary>
        private static readonly System.Resources.ResourceManager objNames = new System.Resources.ResourceManager("LORVETRO.Names", typeof(ResourceManager).Assembly);

        /// <summary>
        /// Gets the name in the current UI culture; a name with no entry stays as it is
        /// </summary>
        /// <param name="strName">The name to translate</param>
        public static string GetCultureSpecificNames(string strName)
        {
            return objNames.GetString(strName, CultureInfo.CurrentUICulture) ?? strName;
        }
    }
}
