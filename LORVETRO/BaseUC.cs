using System.Web.UI;

namespace LORVETRO
{
    /// <summary>
    /// The base class of the site's user controls
    /// </summary>
    public class BaseUC : UserControl
    {
    }
}
