using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using LORVETRO;
using LORVETRO.TradingBL;

public partial class OrderBookTablet : Page
{
    /// <summary>
    /// The product codes of the product-type dropdown, after "ALL"
    /// </summary>
    private static readonly string[] arrProductCodes = { "M", "D", "MF", "MP", "PT", "AM", "AD" };

    /// <summary>
    /// Sends a visitor who has not signed in to the sign-in page, and fills the product types on the first visit
    /// </summary>
    /// <param name="sender">The object that raised the event</param>
    /// <param name="e">The events that executes</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        User objUser = SessionManager.GetLoggedinUser;
        if (objUser == null)
        {
            Response.Redirect("~/stubs/SignIn.aspx");
        }
        if (!IsPostBack)
        {
            ddlProductType.Items.Add(new ListItem("ALL", ""));
            foreach (string strProductCode in arrProductCodes)
            {
                ddlProductType.Items.Add(new ListItem(CommonMethods.GetProductType(strProductCode, 0, objUser.ManagerVersion), strProductCode));
            }
        }
    }

    /// <summary>
    /// After the control has loaded: hands it the dropdowns and the query string's settings, and binds the order book
    /// </summary>
    /// <param name="sender">The object that raised the event</param>
    /// <param name="e">The events that executes</param>
    protected void Page_LoadComplete(object sender, EventArgs e)
    {
        ucOrderBook.Market = ddlMarket.SelectedValue;
        ucOrderBook.Status = ddlStatus.SelectedValue;
        ucOrderBook.ProductType = ddlProductType.SelectedItem.Text;
        ucOrderBook.ProductTypeVal = ddlProductType.SelectedValue;
        ucOrderBook.Symbol = Request.QueryString["Symbol"] ?? "";
        ucOrderBook.ExchangeOrdNo = Request.QueryString["ExchangeOrdNo"] ?? "";
        ucOrderBook.MarketSegmentId = Convert.ToInt32(Request.QueryString["MarketSegmentId"]);
        ucOrderBook.Token = Convert.ToInt32(Request.QueryString["Token"]);
        ucOrderBook.OrderType = Convert.ToInt32(Request.QueryString["OrderType"]);
        ucOrderBook.IsPOSChecked = Request.QueryString["IsPOSChecked"] ?? "";
        ucOrderBook.IsSORChecked = Request.QueryString["IsSORChecked"] ?? "";
        ucOrderBook.IsSPOSChecked = Request.QueryString["IsSPOSChecked"] ?? "";
        ucOrderBook.BindOrderBook();
    }
}
