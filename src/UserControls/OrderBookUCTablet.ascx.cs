/*
 * Shows a user's order book in a Repeater, with a separate table layout for tablets. BindOrderBook
 * fetches a three-table DataSet through Reports.GetOrderBook, using the values given to the
 * write-only properties. It then builds dtOrderBook, which DisplayData rebuilds and reorders on
 * tablets and which is the raw table otherwise. Next it applies the row filter from
 * FilterOrderBook and binds. Repeater1_ItemDataBound first renames key columns in the header pass.
 * Then, for each row, it formats the DataRow in place, sets labels, the cancel checkbox and the
 * Modify link, and builds a "key=value|" string in a hidden field that is handed to the client
 * scripts. The header pass has to run before the item passes, because the item code reads several
 * columns by their new names.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using LORVETRO.Constant;
using LORVETRO.TradingBL;
using LORVETRO.GenericBL;
using LORVETRO;
using System.Threading;
using System.Globalization;


public partial class UserControls_OrderBookUCTablet : BaseUC
{
    #region Variables
    /// <summary>
    /// The assigned columns for the user
    /// </summary>
    private string strAssignedCols = string.Empty;
    /// <summary>
    /// The delimiter used for the column values
    /// </summary>
    private string strFldDelimit = "|";
    /// <summary>
    /// Market selected in the ddl control
    /// </summary>
    private string strMarket = "ALL";
    /// <summary>
    /// Symbol name
    /// </summary>
    private string strSymbol = "";
    /// <summary>
    /// Status selected in the ddl control
    /// </summary>
    private string strStatus = "ALL";
    /// <summary>
    /// The instruement type selected in the ddl control
    /// </summary>
    private string strProductType = "0";
    /// <summary>
    /// instrument id
    /// </summary>
    private string strProductTypeVal = "";
    /// <summary>
    /// The exchnage order number keyed in
    /// </summary>
    private string strExchangeOrdNo = "";
    /// <summary>
    /// Contains the distinct current days POS order numbers
    /// </summary>
    private string strPOSChecked = "";
    /// <summary>
    /// Contains the distinct current days SOR order numbers
    /// </summary>
    private string strSORChecked = "";
    /// <summary>
    /// Contains the distinct current days SPOS order numbers
    /// </summary>
    private string strSPOSChecked = "";
    /// <summary>
    /// Determines the css based on mobile device or not
    /// </summary>
    protected string strCSS = string.Empty;
    #endregion

    #region Codes
    /// <summary>
    /// Column ids of the order book data
    /// </summary>
    private static class OrderBookCols
    {
        /// <summary>
        /// Each numeric id becomes a DataTable column name through ToString(), so MarketSegmentId
        /// names the column "1" and Status names "20". CheckBoxColumn and Modify name the two extra
        /// columns that DisplayData adds. SpecialOrderType is already a string, so it is compared
        /// against column names directly.
        /// </summary>
        public const int MarketSegmentId = 1;
        public const int Information = 7;
        public const int BuySellIndicator = 11;
        public const int Quantity = 12;
        public const int DisclosedQuantity = 13;
        public const int Price = 14;
        public const int StopLoss = 15;
        public const int Validity = 16;
        public const int ExchangeOrderNo = 18;
        public const int Status = 20;
        public const int ProductType = 21;
        public const int GatewayOrderNo = 28;
        public const int SymbolName = 31;
        public const int Series = 32;
        public const int ExpiryDate = 33;
        public const int StrikePrice = 34;
        public const int OptionType = 35;
        public const int InstrumentName = 43;
        public const int ParentClOrderID = 57;
        public const int OrderType = 72;
        public const int Pending = 250;
        public const int ProSal = 368;
        public const int Multiplier = 399;
        public const int RmsStatus = 424;
        public const int BOExists = 513;
        public const int ScripDesc = 902;
        public const int PlacedBy = 903;
        public const int OrderTime = 988;
        public const int MappedSegmentId = 989;
        public const int OrderCategory = 5040;
        public const int CheckBoxColumn = 110012;
        public const int Modify = 900931;
        public const string SpecialOrderType = "462";
    }

    /// <summary>
    /// Order status codes
    /// </summary>
    private enum OrderStatusCode
    {
        /// <summary>
        /// Status codes are compared as strings with the row's raw status value, for example
        /// ((int)Open).ToString() gives "5". FilterOrderBook quotes them, as in [20] = '5'.
        /// </summary>
        PartTraded = 3,
        Open = 5,
        Cancelled = 6,
        Traded = 7,
        Rejected = 9,
        RejectedByGateway = 10,
        CancelRejected = 11,
        RejectedByExchange = 15,
        Expired = 17,
        Amo = 18,
        PartCancelled = 19
    }

    /// <summary>
    /// Market segment ids
    /// </summary>
    private enum MarketSegment
    {
        /// <summary>
        /// These values are the ids found in column "1" of each row. FilterOrderBook turns a market
        /// name into one of them, and AssignItemData uses them to choose expiry, strike, quantity
        /// and instrument formatting.
        /// </summary>
        NseCash = 1,
        NseDerivatives = 2,
        BseDerivatives = 4,
        BseCash = 8,
        McxDerivatives = 16,
        NcdexFutures = 64,
        NselSpotCommodity = 256,
        MseEquities = 512,
        MseCurrency = 1024,
        NseCds = 2048,
        MseDerivatives = 4096,
        DseEquities = 8192,
        BseCommodity = 16384,
        Ucx = 32768,
        Dgcx = 65536,
        Bfx = 262144
    }

    /// <summary>
    /// Order category codes
    /// </summary>
    private enum OrderCategoryCode
    {
        /// <summary>
        /// Raw values of the OrderCategory column ("5040"), which the second pass of AssignItemData
        /// turns into the labels PO-LMT, PO-MKT and SPO-LMT.
        /// </summary>
        PoLimit = 1,
        PoMarket = 2,
        SpoLimit = 3
    }

    /// <summary>
    /// Special order type code for SPO limit orders
    /// </summary>
    private const int SpecialOrderSpoLimit = 12;
    #endregion

    /// <summary>
    /// Sets the market
    /// </summary>
    public string Market
    {
        // Read only by FilterOrderBook. A name such as "NSE CASH" becomes a condition on column
        // "1". "ALL", or any name matching none of the branches, adds no market condition.
        set { strMarket = value; }
    }

    /// <summary>
    /// Sets Symbol
    /// </summary>
    public string Symbol
    {
        // Passed unchanged to Reports.GetOrderBook as the symbol argument; this control does not
        // filter on it itself.
        set { strSymbol = value; }
    }

    /// <summary>
    /// Sets the exchng order number 
    /// </summary>
    public string ExchangeOrdNo
    {
        // Passed unchanged to Reports.GetOrderBook; no local filtering uses it.
        set { strExchangeOrdNo = value; }
    }

    /// <summary>
    /// Sets the status
    /// </summary>
    public string Status
    {
        // Read only by FilterOrderBook. TRADED, PENDING, AMO, CANCELLED and REJECTED map to status
        // codes, and "ALL" or an unknown value adds no status condition.
        set { strStatus = value; }
    }

    /// <summary>
    /// Sets the Product type
    /// </summary>
    public string ProductType
    {
        // Compared in FilterOrderBook against the product-type text constants to build a condition
        // on the ProSal column. This is separate from ProductTypeVal, which goes to the query.
        set { strProductType = value; }
    }
    /// <summary>
    /// Sets the Product type value
    /// </summary>
    public string ProductTypeVal
    {
        // Passed as the last argument of Reports.GetOrderBook.
        set { strProductTypeVal = value; }
    }

    /// <summary>
    /// Sets the market segment id
    /// </summary>
    public int MarketSegmentId
    {
        // Fills the field that is passed to Reports.GetOrderBook. AssignItemData declares a local
        // of the same name that it reads from each row, so this value plays no part in row
        // formatting.
        set { intMarketSegmentId = value; }
    }

    /// <summary>
    /// Sets the token number
    /// </summary>
    public int Token
    {
        // Passed to Reports.GetOrderBook as the token argument.
        set { intToken = value; }
    }

    /// <summary>
    /// Sets the mobile device check
    /// </summary>
    public bool IsMobileDevice
    {
        // Passed to Reports.GetOrderBook. In AssignItemData it also leaves the Modify link of open
        // and AMO orders as the template made it.
        set { bMobileDevice = value; }
    }

    /// <summary>
    /// Sets the tablet device check
    /// </summary>
    public bool IsTabletDevice
    {
        // Page_Load overwrites bTabletDevice from Utility.IsTabletDevice. A value set here
        // therefore takes effect only if it is set after this control's Load and before
        // BindOrderBook.
        set { bTabletDevice = value; }
    }
    
    /// <summary>
    /// Sets the current days user POS order numbers
    /// </summary>
    public string IsPOSChecked
    {
        // This string and the SPOS and SOR ones are passed as they are to Reports.GetOrderBook.
        // Their defaults are empty strings.
        set { strPOSChecked = value; }
    }

    /// <summary>
    /// Sets the current days user SPOS order numbers
    /// </summary>
    public string IsSPOSChecked
    {
        set { strSPOSChecked = value; }
    }

    /// <summary>
    /// Sets the current days user HSOR order numbers
    /// </summary>
    public string IsSORChecked
    {
        set { strSORChecked = value; }
    }

    /// <summary>
    /// Sets the order type to display
    /// </summary>
    public int OrderType
    {
        // Passed to Reports.GetOrderBook as the order-type argument.
        set { intOrderType = value; }
    }
    /// <summary>
    /// Sets the user inactivity check
    /// </summary>
    public bool IsUserInactive
    {
        set { bIsUserInactive = value; }
    }

    /// <summary>
    /// Executes at the Form Load
    /// </summary>
    /// <param name="sender">The object that raised the event</param>
    /// <param name="e">The events that executes</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // BindOrderBook later reads bTabletDevice to decide whether DisplayData rebuilds the table
        // or the raw table is bound.
        bTabletDevice = Utility.IsTabletDevice();
        
        // Include the CSS Files
        strCSS = Utility.IncludeCSS("Grid");
    }

    /// <summary>
    /// Sets the width of the columns accordingly.
    /// </summary>
    public void SetColumnAttributes()
    {
    }

    /// <summary>
    /// Merges the datarow with the template cols row
    /// </summary>
    public void RegisterRowEvent()
    {
    }

    /// <summary>
    /// Gets the order details on the selected market and symbol.
    /// </summary>
    public void BindOrderBook()
    {
        // Any exception in this method is caught and logged, leaving the repeater unbound for this
        // call. Such an exception can come from a missing session user, fewer than three result
        // tables, or no row in Tables[2].
        DataSet dsOrderBook = null;
        try
        {
            string strFilterText = string.Empty;

            // The user loaded here is reused later. FilterOrderBook reads its ManagerVersion, and
            // AssignItemData reads its AdminSquareOffAllowed and ManagerVersion.
            objUser = SessionManager.GetLoggedinUser;

            // The result is expected to hold the order rows in Tables[0], the template columns in
            // Tables[1] and the assigned-column value in the first cell of Tables[2].
            dsOrderBook = Reports.GetOrderBook(objUser.UserInfo.OCProfileDBConString, objUser.UserInfo.OCTransactionDBConString, objUser.UserCode, intMarketSegmentId, intToken, "", strSymbol, strExchangeOrdNo, bMobileDevice, objUser.ManagerVersion, strPOSChecked, strSORChecked, intOrderType, strSPOSChecked, strProductTypeVal);
            dtTemplateCols = dsOrderBook.Tables[1];
            strAssignedCols = Convert.ToString(dsOrderBook.Tables[2].Rows[0][0]);

            // On tablets, rows are copied into the rebuilt table from DisplayData. Otherwise the
            // raw table is the order book and is viewed directly.
            if (bTabletDevice)
            {
                dtOrderBook = new DataTable();
                DisplayData(dsOrderBook);
                dvOrderBook = dtOrderBook.DefaultView;
            }
            else
            {
                // On this path the header pass renames columns of the DataSet's own table, because
                // dtOrderBook and the view share it.
                dtOrderBook = dsOrderBook.Tables[0];
                dvOrderBook = dsOrderBook.Tables[0].DefaultView;
            }
            
            // The filter is set before DataBind, while the columns still have numeric names such
            // as [1], [20] and [368]. The header pass renames column "20" to "Status" only during
            // binding.
            strFilterText = FilterOrderBook();
            dvOrderBook.RowFilter = strFilterText;

            // This counts the rows of the whole table, before the filter. A filter that matches
            // nothing still binds, so the header is still shown.
            if (dtOrderBook.Rows.Count == 0)
            {
                // Removing the header template and skipping DataBind means neither handler runs
                // for this call.
                Repeater1.HeaderTemplate = null;
            }
            else
            {
                Repeater1.DataSource = dvOrderBook;
                Repeater1.DataBind();
            }
        }
        catch (Exception ex)
        {
            // The error is logged under the page name "OrderBook.aspx".
            ErrorLog.WriteLog("OrderBook.aspx", "BindOrderBook", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Display the column headers
    /// </summary>
    /// <param name="ds"> dataset of data to be displayed</param>
    private void DisplayData(DataSet ds)
    {
        // Columns.Add(string) creates string columns. Adding these fifteen before the merge fixes
        // them at the front of the table, each named by its numeric id.
        dtOrderBook.Columns.Add(OrderBookCols.CheckBoxColumn.ToString());
        dtOrderBook.Columns.Add(OrderBookCols.Modify.ToString());
        dtOrderBook.Columns.Add(OrderBookCols.MarketSegmentId.ToString());
        dtOrderBook.Columns.Add(OrderBookCols.MappedSegmentId.ToString());
        dtOrderBook.Columns.Add(OrderBookCols.SymbolName.ToString());
        dtOrderBook.Columns.Add(OrderBookCols.ScripDesc.ToString());
        dtOrderBook.Columns.Add(OrderBookCols.InstrumentName.ToString());
        dtOrderBook.Columns.Add(OrderBookCols.BuySellIndicator.ToString());
        dtOrderBook.Columns.Add(OrderBookCols.Status.ToString());
        dtOrderBook.Columns.Add(OrderBookCols.Pending.ToString());
        dtOrderBook.Columns.Add(OrderBookCols.Quantity.ToString());
        dtOrderBook.Columns.Add(OrderBookCols.Price.ToString());
        dtOrderBook.Columns.Add(OrderBookCols.GatewayOrderNo.ToString());
        dtOrderBook.Columns.Add(OrderBookCols.ExchangeOrderNo.ToString());
        dtOrderBook.Columns.Add(OrderBookCols.OrderTime.ToString());

        // The source columns with matching names fill the pre-added columns, and the others are
        // appended after them. The source has no primary key, so its rows are appended. With
        // preserveChanges true, existing values are kept when rows match.
        dtOrderBook.Merge(ds.Tables[0], true);

        // Each SetOrdinal(42) moves the column placed there before it one step left. The final
        // order is description at 40, modify at 41 and checkbox at 42. The merged table must have
        // more than 42 columns or SetOrdinal throws.
        dtOrderBook.Columns[OrderBookCols.ScripDesc.ToString()].SetOrdinal(42);
        dtOrderBook.Columns[OrderBookCols.Modify.ToString()].SetOrdinal(42);
        dtOrderBook.Columns[OrderBookCols.CheckBoxColumn.ToString()].SetOrdinal(42);
    }
    
    /// <summary>
    /// Assigns the columns in the header template.
    /// </summary>
    /// <param name="rpItem">The repeater item.</param>
    private void AssignHeaderName(RepeaterItem rpItem)
    {
        // Its effect is to rename columns of dtOrderBook, so that the item pass and the
        // "ExchOrdNo" lookup can use names. The only control it sets up is the select-all
        // checkbox.
        string strColumnName = "";
        string strHeadName = "";

        for (int colCnt = 0; colCnt < dtOrderBook.Columns.Count; colCnt++)
        {
            strColumnName = dtOrderBook.Columns[colCnt].ToString().Trim();

            if (strColumnName == OrderBookCols.CheckBoxColumn.ToString())
            {
                // The header template must contain a CheckBox with ID "chkSelectAll", or the cast
                // or the Attributes call throws and the handler logs it.
                CheckBox chkSelectAll = (CheckBox)rpItem.FindControl("chkSelectAll");
                chkSelectAll.Attributes.Add("onclick", "javascript:return SelectCancelOrders();");
                chkSelectAll.Style.Add("border", "none");
                continue;
            }
            else if (strColumnName == OrderBookCols.Modify.ToString())
            {
                strHeadName = "Modify";
                // The column is renamed only if the culture-specific text equals "Modify", because
                // the check below compares against that literal.
                strHeadName = ResourceManager.GetCultureSpecificNames(strHeadName);
            }
            else if (strColumnName == OrderBookCols.Quantity.ToString())
            {
                strHeadName = "Qty";
            }
            else if (strColumnName == OrderBookCols.Status.ToString())
            {
                strHeadName = "Status";
            }
            else if (strColumnName == OrderBookCols.ExchangeOrderNo.ToString())
            {
                strHeadName = "ExchOrdNo";
            }
            else if (strColumnName == OrderBookCols.BuySellIndicator.ToString())
            {
                // Title-casing follows the current thread culture. The column is renamed only when
                // the result equals a literal in the check below, such as "Buy/Sell".
                strHeadName = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase("Buy/Sell".ToLower());
            }
            else if (strColumnName == OrderBookCols.Pending.ToString())
            {
                strHeadName = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase("PENDING".ToLower());
            }
            else if (strColumnName == OrderBookCols.Price.ToString())
            {
                strHeadName = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase("PRICE".ToLower());
            }
            else if (strColumnName == OrderBookCols.ScripDesc.ToString())
            {
                strHeadName = "ScripDesc";
            }
            else if (strColumnName == OrderBookCols.OrderTime.ToString())
            {
                strHeadName = "OrdTime";
            }
            else if (strColumnName == OrderBookCols.InstrumentName.ToString())
            {
                strHeadName = "Instrument";
            }
            else if (strColumnName == OrderBookCols.MarketSegmentId.ToString())
            {
                strHeadName = "Exchange";
            }
            else if (strColumnName == OrderBookCols.MappedSegmentId.ToString())
            {
                strHeadName = "Exch";
            }
            else if (strColumnName == OrderBookCols.GatewayOrderNo.ToString())
            {
                strHeadName = "GatewayOrdNo";
            }
            // Only these labels rename a column. For example column "20" becomes "Status", and
            // column "11" becomes "BuyOrSell" because a slash is replaced. Labels such as "Qty",
            // "Instrument", "Exchange", "Exch" and "GatewayOrdNo" leave the numeric name in place.
            // The label is cleared only after a rename.
            if (strHeadName == "ExchOrdNo" || strHeadName == "ScripDesc" || strHeadName == "Pending" || strHeadName == "Buy/Sell" || strHeadName == "Status" || strHeadName == "Price" || strHeadName == "Modify" || strHeadName == "OrdTime")
            {
                DataColumn dc = dtOrderBook.Columns[colCnt];
                strHeadName = strHeadName == "Buy/Sell" ? "BuyOrSell" : strHeadName;
                dc.ColumnName = strHeadName;
                strHeadName = "";
            }
        }
    }

    /// <summary>
    /// Assigns the data to the repeater item when the control gets bound
    /// </summary>
    /// <param name="rpItem"></param>
    private void AssignItemData(RepeaterItem rpItem)
    {
        // Two passes over the columns. The first collects values from the whole row and appends
        // some raw values to the hidden field. The second rewrites the row's cells for display,
        // sets the template controls and appends the formatted values. Because collection finishes
        // first, the second pass can use the multiplier, exchange, status and placed-by values
        // wherever those columns sit.
        string strColumnName = "";
        // This local hides the field of the same name, so every row uses its own segment id from
        // column "1". It stays 0 until that column is reached.
        int intMarketSegmentId = 0;
        string strExchange = "";
        string strInstrumentName = "";
        string strOrderStatus = "";
        string strGatewayOrderNo = "";
        string strMakerOrderNo = "";
        string strCurrMultiplier = "0";
        string strLPReportingCategory = "";
        string strPlacedBy = "";
        string strBondsFaceValue = "";
        string strBondsCouponRate = "";
        string strBondsFrequency = "";
        string strBondsRedumption = "";
        string strAccuredDays = "";
        string strBondsPeriod = "";
        string strBondsNoOfCoupons = "";
        string strParentOrderId = "";
        string strPrice = "";
        string strSymbolName = "";
        string strSeries = "";
        string strExpiryDate = "";
        string strStrikePrice = "";
        string strOptionType = "";
        string strOrderProductType = "";
        string strBOUserExists = "0";

        // The DataItem is a DataRowView over dtOrderBook. Assigning to dr changes the table rows
        // themselves, and the repeater template sees those changed values.
        DataRowView drView = (DataRowView)rpItem.DataItem;
        DataRow dr = drView.Row;
        // The hidden field gathers "key=value|" pairs. The key is usually the column name or an
        // OrderBookCols id, and keys can repeat.
        HtmlInputHidden hndVal = (HtmlInputHidden)rpItem.FindControl("hdnScriptValues");

        for (int colCnt = 0; colCnt < dtOrderBook.Columns.Count; colCnt++)
        {
            strColumnName = dtOrderBook.Columns[colCnt].ColumnName.Trim();

            if (strColumnName == OrderBookCols.MarketSegmentId.ToString())
            {
                intMarketSegmentId = Convert.ToInt32(dr[OrderBookCols.MarketSegmentId.ToString()]);
            }
            else if (strColumnName == OrderBookCols.MappedSegmentId.ToString())
            {
                // Converts the mapped segment id into an exchange name. The second pass writes
                // this name into the cell and GetValidityDesc uses it.
                strExchange = CommonMethods.GetExchangeNameFromMappedSegmentId(Convert.ToInt32(dr[OrderBookCols.MappedSegmentId.ToString()]));
            }
            else if (strColumnName == OrderBookCols.InstrumentName.ToString())
            {
                // An empty value, "&nbsp;" or "EQUITY" is treated as equities. Any other value is
                // kept as the instrument name and later drives segment and auction handling.
                if (dr[OrderBookCols.InstrumentName.ToString()].ToString().Trim() != "" && dr[OrderBookCols.InstrumentName.ToString()].ToString().Trim() != "&nbsp;" && dr[OrderBookCols.InstrumentName.ToString()].ToString().Trim() != "EQUITY")
                {
                    strInstrumentName = dr[OrderBookCols.InstrumentName.ToString()].ToString().Trim();
                }
                else
                {
                    strInstrumentName = "EQUITIES";
                }
            }
            else if ((strColumnName == OrderBookCols.Status.ToString()) || (strColumnName == "Status"))
            {
                // This keeps the raw status code. The second pass replaces the cell with a
                // description, but the checkbox and Modify rules compare against this code.
                strOrderStatus = dr[strColumnName].ToString().Trim();
            }

            else if (strColumnName == OrderBookCols.GatewayOrderNo.ToString())
            {
                strGatewayOrderNo = dr[OrderBookCols.GatewayOrderNo.ToString()].ToString().Trim();
            }
            else if ((strColumnName == OrderBookCols.ExchangeOrderNo.ToString()) || (strColumnName == "ExchOrdNo"))
            {
                // Added to the hidden field in the second pass
            }
            else if (strColumnName == OrderBookCols.Information.ToString())
            {
                strMakerOrderNo = dr[OrderBookCols.Information.ToString()].ToString().Trim();
                // OrderBookCols.Information turns into "7" when concatenated, so the pair reads
                // "7=<value>|".
                hndVal.Value += OrderBookCols.Information + "=" + strMakerOrderNo + "|";
            }
            else if (strColumnName == OrderBookCols.Multiplier.ToString())
            {
                strCurrMultiplier = dr[OrderBookCols.Multiplier.ToString()].ToString().Trim();
                hndVal.Value += OrderBookCols.Multiplier + "=" + strCurrMultiplier + "|";
            }
            else if (strColumnName == OrderBookCols.OrderCategory.ToString())
            {
                strLPReportingCategory = dr[OrderBookCols.OrderCategory.ToString()].ToString().Trim();
            }
            else if (strColumnName == OrderBookCols.SpecialOrderType)
            {
                // Added to the hidden field in the second pass
            }
            else if (strColumnName == OrderBookCols.PlacedBy.ToString())
            {
                strPlacedBy = dr[OrderBookCols.PlacedBy.ToString()].ToString().Trim();
                hndVal.Value += OrderBookCols.PlacedBy + "=" + strPlacedBy + "|";
            }
            else if (strColumnName == OrderBookCols.ProSal.ToString())
            {
                // This keeps the raw ProSal code. The second pass converts the cell through
                // GetProductType, while the "MP" checks for the checkbox and the Modify link use
                // this raw value.
                strOrderProductType = dr[OrderBookCols.ProSal.ToString()].ToString().Trim();
            }
            else if (strColumnName == OrderBookCols.BOExists.ToString())
            {
                strBOUserExists = dr[OrderBookCols.BOExists.ToString()].ToString().Trim();
                hndVal.Value += OrderBookCols.BOExists + "=" + strBOUserExists + "|";
            }
            else if (strColumnName == "FaceValue")
            {
                strBondsFaceValue = dr["FaceValue"].ToString().Trim();
                // The bond columns are found by name but written to the hidden field under the
                // fixed numeric keys used here, not under their column names.
                hndVal.Value += "300=" + strBondsFaceValue + "|";
            }
            else if (strColumnName == "NoOfCoupons")
            {
                strBondsNoOfCoupons = dr["NoOfCoupons"].ToString().Trim();
                hndVal.Value += "301=" + strBondsNoOfCoupons + "|";
            }
            else if (strColumnName == "Period")
            {
                strBondsPeriod = dr["Period"].ToString().Trim();
                hndVal.Value += "309=" + strBondsPeriod + "|";
            }
            else if (strColumnName == "Frequency")
            {
                strBondsFrequency = dr["Frequency"].ToString().Trim();
                hndVal.Value += "302=" + strBondsFrequency + "|";
            }
            else if (strColumnName == "CouponRate")
            {
                strBondsCouponRate = dr["CouponRate"].ToString().Trim();
                hndVal.Value += "310=" + strBondsCouponRate + "|";
            }
            else if (strColumnName == "Redumption")
            {
                strBondsRedumption = dr["Redumption"].ToString().Trim();
                hndVal.Value += "303=" + strBondsRedumption + "|";
            }
            else if (strColumnName == "AccuredDays")
            {
                strAccuredDays = dr["AccuredDays"].ToString().Trim();
                hndVal.Value += "306=" + strAccuredDays + "|";
            }
            else if (strColumnName == OrderBookCols.ParentClOrderID.ToString())
            {
                strParentOrderId = dr[OrderBookCols.ParentClOrderID.ToString()].ToString().Trim();
                hndVal.Value += OrderBookCols.ParentClOrderID + "=" + strParentOrderId + "|";
            }
            else if (strColumnName == OrderBookCols.ExpiryDate.ToString())
            {
                // Expiry is shown upper-cased unless it is "&nbsp;" or the segment is NSEL spot,
                // MSE equities or MCX. MCX keeps its date except for the four auction instruments.
                // Every other case shows "NA", and the hidden field carries an empty string
                // instead of "NA".
                if (dr[strColumnName].ToString().Trim() != "&nbsp;" && intMarketSegmentId != (int)MarketSegment.NselSpotCommodity && intMarketSegmentId != (int)MarketSegment.MseEquities && intMarketSegmentId != (int)MarketSegment.McxDerivatives)
                {
                    // This depends on intMarketSegmentId and strInstrumentName already collected
                    // in this pass. Column "1" and column "43" must therefore come before the
                    // expiry column, or 0 and an empty name are used.
                    dr[strColumnName] = dr[strColumnName].ToString().ToUpper();
                }
                else if (intMarketSegmentId == (int)MarketSegment.McxDerivatives && strInstrumentName != "AUCBI" && strInstrumentName != "AUCSO" && strInstrumentName != "AUCTBI" && strInstrumentName != "AUCTSO")
                {
                    dr[strColumnName] = dr[strColumnName].ToString().ToUpper();
                }
                else
                {
                    dr[strColumnName] = "NA";
                }

                strExpiryDate = dr[strColumnName].ToString().Trim();
                strExpiryDate = strExpiryDate == "NA" ? "" : strExpiryDate;
                hndVal.Value += strColumnName + "=" + strExpiryDate + "|";
            }
            else if (strColumnName == "BuyOrSell" || strColumnName == "Pending" || strColumnName == "ScripDesc" || strColumnName == "Status" || strColumnName == "Price" || strColumnName == "ExchOrdNo" || strColumnName == "OrdTime")
            {
                // These columns are added while the row is formatted
                continue;
            }
            else if (strColumnName != OrderBookCols.CheckBoxColumn.ToString() && strColumnName != "Modify" && strColumnName != OrderBookCols.Quantity.ToString() && strColumnName != OrderBookCols.StopLoss.ToString() && strColumnName != OrderBookCols.Validity.ToString() && strColumnName != OrderBookCols.OrderType.ToString())
            {
                // Any other column is appended raw, which includes the symbol, series, strike and
                // option columns. The excluded columns, and the columns whose branches above
                // append nothing (segment ids, instrument, status, gateway number, category,
                // ProSal), get their formatted values in the second pass.
                hndVal.Value += strColumnName + "=" + dr[strColumnName].ToString().Trim() + "|";
            }
        }

        // The second pass formats each cell in place and fills the labels. ScripDesc reads
        // strSymbolName, strExpiryDate, strStrikePrice, strOptionType and strSeries, which this
        // pass sets as it reaches those columns, so those columns must come before it in the
        // column order.
        for (int hdrCnt = 0; hdrCnt < dtOrderBook.Columns.Count; hdrCnt++)
        {
            strColumnName = dtOrderBook.Columns[hdrCnt].ColumnName.Trim();
            if (strColumnName == OrderBookCols.CheckBoxColumn.ToString())
            {
                CheckBox chkItem = (CheckBox)rpItem.FindControl("chkCancelOrder");
                // The ID is changed before ClientID is read, so the onclick script gets the client
                // id built from "chk" plus the gateway order number.
                chkItem.ID = "chk" + strGatewayOrderNo;
                chkItem.Attributes.Add("onclick", "javascript:return MarkCancelAll('" + chkItem.ClientID + "');");

                // Only Open (5), Amo (18) and PartTraded (3) orders can be selected for cancel.
                // Example: status "5", ProSal "D", placed by a non-admin leads to enabled. The
                // same order placed by "ADMIN" while AdminSquareOffAllowed is "1" leads to
                // disabled. Any "MP" order leads to disabled.
                if (strOrderStatus == ((int)OrderStatusCode.Open).ToString() || strOrderStatus == ((int)OrderStatusCode.Amo).ToString() || strOrderStatus == ((int)OrderStatusCode.PartTraded).ToString())
                {
                    if (strOrderProductType != "MP")
                    {
                        chkItem.Enabled = true;
                        
                        if (strPlacedBy == "ADMIN")
                        {
                            if (objUser.AdminSquareOffAllowed == "1")
                            {
                                chkItem.Enabled = false;
                            }
                            else
                            {
                                chkItem.Enabled = true;
                            }
                        }
                    }
                    else
                        chkItem.Enabled = false;
                    // Skips the unconditional disable below, which applies to every other status.
                    continue;
                }
                chkItem.Enabled = false;
            }
            else if ((strColumnName == OrderBookCols.Modify.ToString()) || (strColumnName == "Modify"))
            {
                LinkButton lnkModify = (LinkButton)rpItem.FindControl("lnkModify");

                // Only Open and AMO orders get a working Modify link. PartTraded and
                // CancelRejected are disabled below, and every other status leaves the link as the
                // template made it.
                if (strOrderStatus == ((int)OrderStatusCode.Open).ToString() || strOrderStatus == ((int)OrderStatusCode.Amo).ToString())
                {
                    if (bMobileDevice)
                    {
                        // On a mobile device the link is left as the template made it.
                        continue;
                    }

                    if (strPlacedBy == "ADMIN")
                    {
                        if (objUser.AdminSquareOffAllowed == "1")
                        {
                            lnkModify.ID = "lnkModify_" + rpItem.ItemIndex;
                            lnkModify.Text = "Modify";
                            lnkModify.ToolTip = "";
                            lnkModify.Enabled = false;
                        }
                        else
                        {
                            lnkModify.ID = "lnkModify_" + rpItem.ItemIndex;
                            lnkModify.Text = "Modify";
                            // The script gets the hidden value as it stands at this moment. Pairs
                            // appended by later columns, such as the ScripDesc pair, are not in
                            // it.
                            lnkModify.Attributes.Add("onclick", "javascript:return ModifyOrder('" + HttpUtility.JavaScriptStringEncode(hndVal.Value) + "');");
                            lnkModify.ToolTip = "";
                            // BOExists defaults to "0" when that column is absent. A non-numeric
                            // value makes Convert.ToInt32 throw, and the handler logs it, leaving
                            // the rest of this item unformatted.
                            if (strOrderProductType == "MP" && Convert.ToInt32(strBOUserExists) == 1)
                                lnkModify.Enabled = false;
                            else
                                lnkModify.Enabled = true;
                        }
                        continue;
                    }
                    else
                    {
                        // Non-admin orders: MP with BOExists 2 gets an active link, any other MP
                        // order keeps the template link, and non-MP orders get an active link.
                        if (strOrderProductType == "MP" && Convert.ToInt32(strBOUserExists) == 2)
                        {
                            lnkModify.ID = "lnkModify_" + rpItem.ItemIndex;
                            lnkModify.Text = "Modify";
                            lnkModify.Attributes.Add("onclick", "javascript:return ModifyOrder('" + HttpUtility.JavaScriptStringEncode(hndVal.Value) + "');");
                            lnkModify.ToolTip = "Click here to Modify Order";
                        }
                        else
                        {
                            if (strOrderProductType == "MP")
                                continue;
                            lnkModify.ID = "lnkModify_" + rpItem.ItemIndex;
                            lnkModify.Text = "Modify";
                            lnkModify.Attributes.Add("onclick", "javascript:return ModifyOrder('" + HttpUtility.JavaScriptStringEncode(hndVal.Value) + "');");
                            lnkModify.ToolTip = "Click here to Modify Order";
                        }
                        continue;
                    }
                }
                if (strOrderStatus == ((int)OrderStatusCode.PartTraded).ToString() || strOrderStatus == ((int)OrderStatusCode.CancelRejected).ToString())
                {
                    lnkModify.Enabled = false;
                }
            }
            else if (strColumnName == OrderBookCols.MappedSegmentId.ToString())
            {
                // Replaces the mapped segment id in the cell with the exchange name found in the
                // first pass.
                dr[strColumnName] = strExchange;
                hndVal.Value += strColumnName + "=" + strExchange + "|";
            }
            else if ((strColumnName == OrderBookCols.ExchangeOrderNo.ToString()) || (strColumnName == "ExchOrdNo"))
            {
                // An exchange order number of "0" shows as blank. Otherwise it is copied to the
                // lblOrderNo label.
                if (dr[strColumnName].ToString() == "0")
                    dr[strColumnName] = "";
                else
                {
                    Label lblExchOrdNo = (Label)rpItem.FindControl("lblOrderNo");
                    lblExchOrdNo.Text = dr[strColumnName].ToString();
                }
                // This reads the column named "ExchOrdNo", which exists only after the header pass
                // has renamed column "18". Without that rename the DataRow indexer throws.
                hndVal.Value += OrderBookCols.ExchangeOrderNo.ToString() + "=" + dr["ExchOrdNo"].ToString().Trim() + "|";
            }
            else if (strColumnName == OrderBookCols.Series.ToString())
            {
                // A blank or "XX" series shows as "NA" and contributes nothing to the scrip
                // description.
                if (dr[strColumnName].ToString().Trim() == "" || dr[strColumnName].ToString().Trim() == "XX")
                    dr[strColumnName] = "NA";

                strSeries = dr[strColumnName].ToString().Trim();
                strSeries = strSeries == "NA" ? "" : strSeries;
            }
            else if (strColumnName == OrderBookCols.InstrumentName.ToString())
            {
                // MseEquities and DseEquities always show "EQUITIES". The hidden field still
                // carries the name collected in the first pass.
                if (intMarketSegmentId == (int)MarketSegment.MseEquities || intMarketSegmentId == (int)MarketSegment.DseEquities)
                {
                    dr[strColumnName] = "EQUITIES";
                }
                else
                {
                    dr[strColumnName] = strInstrumentName;
                }
                hndVal.Value += strColumnName + "=" + strInstrumentName + "|";
            }
            else if (strColumnName == OrderBookCols.ExpiryDate.ToString())
            {
                // This applies the first-pass rules again to the value that has already been
                // converted. It mainly serves to set strExpiryDate for the scrip description.
                if (dr[strColumnName].ToString().Trim() != "&nbsp;" && intMarketSegmentId != (int)MarketSegment.NselSpotCommodity && intMarketSegmentId != (int)MarketSegment.MseEquities && intMarketSegmentId != (int)MarketSegment.McxDerivatives)
                {
                    dr[strColumnName] = dr[strColumnName].ToString().ToUpper();
                }
                else if (intMarketSegmentId == (int)MarketSegment.McxDerivatives && strInstrumentName != "AUCBI" && strInstrumentName != "AUCSO" && strInstrumentName != "AUCTBI" && strInstrumentName != "AUCTSO")
                {
                    dr[strColumnName] = dr[strColumnName].ToString().ToUpper();
                }
                else
                {
                    dr[strColumnName] = "NA";
                }

                strExpiryDate = dr[strColumnName].ToString().Trim();
                strExpiryDate = strExpiryDate == "NA" ? "" : strExpiryDate;
            }
            else if (strColumnName == OrderBookCols.StrikePrice.ToString())
            {
                double dblPrc;
                if (intMarketSegmentId == (int)MarketSegment.MseCurrency && strInstrumentName == "OPTCUR")
                {
                    dblPrc = Convert.ToDouble(dr[strColumnName].ToString().Trim()) / 10000;
                    if (dblPrc <= 0)
                        dr[strColumnName] = "NA";
                    else
                        dr[strColumnName] = dblPrc.ToString("0.0000");
                }
                else if (intMarketSegmentId == (int)MarketSegment.NseCds)
                {
                    dblPrc = Convert.ToDouble(dr[strColumnName].ToString().Trim()) / 10000000;
                    if (dblPrc <= 0)
                        dr[strColumnName] = "NA";
                    else
                        dr[strColumnName] = dblPrc.ToString("0.0000");
                }
                else
                {
                    dblPrc = Convert.ToDouble(dr[strColumnName].ToString().Trim()) / 100;
                    if (dblPrc <= 0)
                        dr[strColumnName] = "NA";
                    else
                        dr[strColumnName] = dblPrc.ToString("0.00");
                }
                // strStrikePrice always uses 2 decimals for the description and is empty when the
                // strike is zero.
                if (dblPrc >= 0)
                {
                    strStrikePrice = dblPrc.ToString("0.00");
                    strStrikePrice = strStrikePrice != "0.00" ? strStrikePrice : "";
                }
            }
            else if (strColumnName == OrderBookCols.OptionType.ToString())
            {
                // A blank or "XX" option type shows as "NA" and contributes nothing to the scrip
                // description.
                if (dr[strColumnName].ToString().Trim() == "" || dr[strColumnName].ToString().Trim() == "XX")
                    dr[strColumnName] = "NA";

                strOptionType = dr[strColumnName].ToString();
                strOptionType = strOptionType == "NA" ? "" : strOptionType;
            }
            else if ((strColumnName == OrderBookCols.BuySellIndicator.ToString()) || (strColumnName == "BuyOrSell"))
            {
                // "1" becomes "B" and any other value becomes "S". The pair is keyed by the id
                // "11" even when the column has been renamed "BuyOrSell".
                if (dr[strColumnName].ToString().Trim() == "1")
                    dr[strColumnName] = "B";
                else
                    dr[strColumnName] = "S";

                Label lblBOrS = (Label)rpItem.FindControl("lblBOrS");
                lblBOrS.Text = dr[strColumnName].ToString();
                hndVal.Value += OrderBookCols.BuySellIndicator.ToString() + "=" + dr[strColumnName] + "|";
            }
            else if ((strColumnName == OrderBookCols.Pending.ToString()) || (strColumnName == "Pending"))
            {
                // The pending quantity is parsed as a double and formatted by
                // CommonMethods.FormatNumber with 0 as the second argument.
                dr[strColumnName] = CommonMethods.FormatNumber(Convert.ToDouble(dr[strColumnName].ToString().Trim()), 0);

                Label lblPendingQty = (Label)rpItem.FindControl("lblPendingQty");
                lblPendingQty.Text = dr[strColumnName].ToString();
                hndVal.Value += OrderBookCols.Pending.ToString() + "=" + dr[strColumnName] + "|";
            }
            else if (strColumnName == OrderBookCols.Quantity.ToString())
            {
                dr[strColumnName] = CommonMethods.FormatNumber(Convert.ToDouble(dr[strColumnName].ToString().Trim()), 0);
                hndVal.Value += strColumnName + "=" + dr[strColumnName] + "|";
            }
            else if (strColumnName == OrderBookCols.DisclosedQuantity.ToString())
            {
                // BseCommodity rows always show a disclosed quantity of "0".
                if (intMarketSegmentId == (int)MarketSegment.BseCommodity)
                {
                    dr[strColumnName] = "0";
                }
                if (intMarketSegmentId == (int)MarketSegment.McxDerivatives && (strInstrumentName == "AUCBI" || strInstrumentName == "AUCSO" || strInstrumentName == "AUCTBI" || strInstrumentName == "AUCTSO"))
                {
                    // For the four MCX auction instruments this clears the Validity cell of the
                    // row. If column "16" comes later, GetValidityDesc then gets an empty value.
                    dr[OrderBookCols.Validity.ToString()] = "";
                }
            }
            else if ((strColumnName == OrderBookCols.Price.ToString()) || (strColumnName == "Price"))
            {
                // A "MKT" price is left as text, with no label and no hidden pair. Any other price
                // is formatted with the segment id and the multiplier collected in the first pass.
                if (dr[strColumnName].ToString().Trim() != "MKT")
                {
                    dr[strColumnName] = CommonMethods.GetFormattedPrice(dr[strColumnName].ToString().Trim(), intMarketSegmentId, strCurrMultiplier, "");
                    Label lblPrice = (Label)rpItem.FindControl("lblPrice");
                    lblPrice.Text = dr[strColumnName].ToString();
                    strPrice = lblPrice.Text.Trim();
                    hndVal.Value += OrderBookCols.Price.ToString() + "=" + strPrice + "|";
                }
            }
            else if (strColumnName == OrderBookCols.StopLoss.ToString())
            {
                // Division by 100 is used only to test for zero. Example: raw "0" shows blank and
                // the pair "15=0|" is appended. Raw "12550" is formatted from its raw string by
                // GetFormattedPrice.
                double dblStopLoss = Convert.ToDouble(dr[strColumnName].ToString().Trim()) / 100;
                if (dblStopLoss == 0)
                {
                    dr[strColumnName] = "";
                }
                else
                {
                    dr[strColumnName] = CommonMethods.GetFormattedPrice(dr[strColumnName].ToString().Trim(), intMarketSegmentId, strCurrMultiplier, "");
                }
                if (dr[strColumnName].ToString().Trim() == "")
                {
                    hndVal.Value += OrderBookCols.StopLoss + "=0|";
                }
                else
                {
                    hndVal.Value += strColumnName + "=" + dr[strColumnName].ToString().Trim() + "|";
                }
            }
            else if (strColumnName == OrderBookCols.Validity.ToString())
            {
                // The validity code is described using the exchange name and the instrument name
                // from the first pass. An empty description is sent as "NA" in the hidden field.
                dr[strColumnName] = CommonMethods.GetValidityDesc(strExchange, dr[strColumnName].ToString(), strInstrumentName);

                if (dr[strColumnName].ToString() == "")
                {
                    hndVal.Value += strColumnName + "=NA|";
                }
                else
                {
                    hndVal.Value += strColumnName + "=" + dr[strColumnName] + "|";
                }
            }
            else if (strColumnName == OrderBookCols.ProductType.ToString())
            {
                // A product type of "0" shows blank.
                if (dr[strColumnName].ToString() == "0")
                    dr[strColumnName] = "";
            }
            else if (strColumnName == OrderBookCols.OrderType.ToString())
            {
                // The order type code is converted for display with the row's segment id. The
                // converted text is what the hidden field gets.
                dr[strColumnName] = CommonMethods.GetOrderType(dr[strColumnName].ToString().Trim(), intMarketSegmentId);

                hndVal.Value += strColumnName + "=" + dr[strColumnName] + "|";
            }
            else if (strColumnName == OrderBookCols.ProSal.ToString())
            {
                // Loads the user from the session when BindOrderBook has not already done so,
                // because GetProductType needs the ManagerVersion.
                if (objUser == null)
                    objUser = SessionManager.GetLoggedinUser;

                dr[strColumnName] = CommonMethods.GetProductType(dr[strColumnName].ToString().Trim(), intMarketSegmentId, objUser.ManagerVersion);

                hndVal.Value += strColumnName + "=" + dr[strColumnName].ToString() + "|";
            }
            else if ((strColumnName == OrderBookCols.OrderTime.ToString()) || (strColumnName == "OrdTime"))
            {
                // A time of "0" shows blank. Otherwise the numeric value goes through
                // CommonMethods.FormatDate with "HH:mm:ss" and is also copied to lblOrdTime.
                if (dr[strColumnName].ToString() == "0")
                    dr[strColumnName] = "";
                else
                {

                    string strOrdTime = CommonMethods.FormatDate(Convert.ToDouble(dr[strColumnName].ToString().Trim()), "HH:mm:ss");
                    dr[strColumnName] = strOrdTime;
                    Label lblord = (Label)rpItem.FindControl("lblOrdTime");
                    lblord.Text = strOrdTime;
                }
                hndVal.Value += OrderBookCols.OrderTime.ToString() + "=" + dr[strColumnName].ToString() + "|";
            }
            else if ((strColumnName == OrderBookCols.Status.ToString()) || (strColumnName == "Status"))
            {

                // The description comes from the raw code collected in the first pass, not from
                // the cell, so the result does not depend on where the status column sits.
                dr[strColumnName] = CommonMethods.GetOrderStatus(strOrderStatus);

                Label lbl = (Label)rpItem.FindControl("lblStatus");
                lbl.Text = dr[strColumnName].ToString();

                hndVal.Value += OrderBookCols.Status + "=" + dr[strColumnName].ToString() + "|";
            }
            else if (strColumnName == OrderBookCols.RmsStatus.ToString())
            {
                // An RMS status of "0" shows blank.
                if (dr[OrderBookCols.RmsStatus.ToString()].ToString().Trim() == "0")
                {
                    dr[OrderBookCols.RmsStatus.ToString()] = "";
                }
            }
            else if (strColumnName == OrderBookCols.OrderCategory.ToString())
            {
                // Category "0" shows blank, and 1, 2 and 3 show PO-LMT, PO-MKT and SPO-LMT. Any
                // other code is left as it is. The hidden field gets the raw code from the first
                // pass.
                if (dr[OrderBookCols.OrderCategory.ToString()].ToString() == "0")
                {
                    dr[OrderBookCols.OrderCategory.ToString()] = "";
                }
                else
                {
                    if (dr[OrderBookCols.OrderCategory.ToString()].ToString() == ((int)OrderCategoryCode.PoLimit).ToString())
                    {
                        dr[OrderBookCols.OrderCategory.ToString()] = "PO-LMT";
                    }
                    else if (dr[OrderBookCols.OrderCategory.ToString()].ToString() == ((int)OrderCategoryCode.PoMarket).ToString())
                    {
                        dr[OrderBookCols.OrderCategory.ToString()] = "PO-MKT";
                    }
                    else if (dr[OrderBookCols.OrderCategory.ToString()].ToString().Trim() == ((int)OrderCategoryCode.SpoLimit).ToString())
                    {
                        dr[OrderBookCols.OrderCategory.ToString()] = "SPO-LMT";
                    }
                }

                hndVal.Value += OrderBookCols.OrderCategory + "=" + strLPReportingCategory + "|";
            }
            else if (strColumnName == OrderBookCols.SpecialOrderType)
            {
                // "0" shows blank and SpecialOrderSpoLimit (12) shows "SPO-LMT". The hidden field
                // gets the displayed value.
                if (dr[OrderBookCols.SpecialOrderType].ToString() == "0")
                {
                    dr[OrderBookCols.SpecialOrderType] = "";
                }
                else
                {
                    if (dr[OrderBookCols.SpecialOrderType].ToString() == SpecialOrderSpoLimit.ToString())
                    {
                        dr[OrderBookCols.SpecialOrderType] = "SPO-LMT";
                    }
                }

                hndVal.Value += OrderBookCols.SpecialOrderType + "=" + dr[OrderBookCols.SpecialOrderType] + "|";
            }
            else if (strColumnName == OrderBookCols.MarketSegmentId.ToString())
            {
                // Writes back the integer parsed in the first pass, so the cell holds its plain
                // decimal text.
                dr[strColumnName] = intMarketSegmentId.ToString();
                hndVal.Value += OrderBookCols.MarketSegmentId + "=" + intMarketSegmentId + "|";
            }
            else if (strColumnName == OrderBookCols.GatewayOrderNo.ToString())
            {
                // Writes back the trimmed gateway order number, the same value used for the
                // checkbox ID.
                dr[strColumnName] = strGatewayOrderNo;
                hndVal.Value += OrderBookCols.GatewayOrderNo + "=" + strGatewayOrderNo + "|";
            }
            else if (strColumnName == OrderBookCols.ParentClOrderID.ToString())
            {
                hndVal.Value += OrderBookCols.ParentClOrderID + "=" + strParentOrderId + "|";
            }
            else if (strColumnName == OrderBookCols.SymbolName.ToString())
            {
                // Kept only for the scrip description built at the ScripDesc column.
                strSymbolName = dr[strColumnName].ToString().Trim();
            }
            else if (strColumnName == "ScripDesc")
            {
                // The segment label comes from converting the row's segment id to its unmapped
                // form and then to the tablet segment name for this instrument.
                string strUnMappedSegmentId = CommonMethods.ConvertToUnMappedSegmentId(intMarketSegmentId.ToString());
                string strSegment = CommonMethods.ConvertToMappedSegmentTablet(strUnMappedSegmentId, strInstrumentName);
                // Trim removes only the outer spaces. Empty parts leave runs of spaces inside, for
                // example between the symbol and the series when there is no expiry, strike or
                // option.
                string strScripDesc = strSymbolName + " " + strExpiryDate + " " + strStrikePrice + "  " + strOptionType + " " + strSeries + " " + strSegment;

                dr["ScripDesc"] = strScripDesc.Trim();
                HyperLink lnkScripName = (HyperLink)rpItem.FindControl("lblScripName");
                lnkScripName.Text = dr["ScripDesc"].ToString().Trim();
                // The details script gets the hidden value as it stands before the ScripDesc pair
                // is appended.
                lnkScripName.Attributes.Add("onClick", "javascript:return DisplayOrderDetails('" + lnkScripName.ClientID + "','" + HttpUtility.JavaScriptStringEncode(hndVal.Value) + "')");
                hndVal.Value += OrderBookCols.ScripDesc.ToString() + "=" + strScripDesc + "|";
            }
        }
    }

    /// <summary>
    /// Builds a DataView RowFilter expression from the market, status and product-type selections.
    /// Example: "NSE CASH" with "CANCELLED" and "ALL" gives " [1] = 1 and [20] in ('6','17','19')".
    /// An empty result shows every row.
    /// </summary>
    private string FilterOrderBook()
    {
        string strFilterText = "";
        string strStatusFilter = "";
        string strProductTypeFilter = "";
        string strMarketTypeFilter = "";
        string strMarginText = "";
        string strDeliveryText = "";
        try
        {
            strFilterText = "";
            strStatusFilter = "";
            strProductTypeFilter = "";
            strMarketTypeFilter = "";
            strMarginText = "";
            strDeliveryText = "";
            // Loads the user when this is called before BindOrderBook has set it, because the
            // product-type texts depend on ManagerVersion.
            if (objUser == null)
            {
                objUser = SessionManager.GetLoggedinUser;
            }
            if (strMarket == "NSE CASH")
            {
                strMarketTypeFilter = " [" + OrderBookCols.MarketSegmentId + "] = " + Convert.ToInt32(MarketSegment.NseCash);
            }
            else if (strMarket == "NSE DERIVATIVES")
            {
                strMarketTypeFilter = " [" + OrderBookCols.MarketSegmentId + "] = " + Convert.ToInt32(MarketSegment.NseDerivatives);
            }
            else if (strMarket == "BSE CASH")
            {
                strMarketTypeFilter = " [" + OrderBookCols.MarketSegmentId + "] = " + Convert.ToInt32(MarketSegment.BseCash);
            }
            else if (strMarket == "BSE DERIVATIVES")
            {
                strMarketTypeFilter = " [" + OrderBookCols.MarketSegmentId + "] = " + Convert.ToInt32(MarketSegment.BseDerivatives);
            }
            else if (strMarket == "MCX DERIVATIVES")
            {
                strMarketTypeFilter = " [" + OrderBookCols.MarketSegmentId + "] = " + Convert.ToInt32(MarketSegment.McxDerivatives);
            }
            else if (strMarket == "NCDEX FUTURES")
            {
                strMarketTypeFilter = " [" + OrderBookCols.MarketSegmentId + "] = " + Convert.ToInt32(MarketSegment.NcdexFutures);
            }
            else if (strMarket == "NSEL SPTCOM")
            {
                strMarketTypeFilter = " [" + OrderBookCols.MarketSegmentId + "] = " + Convert.ToInt32(MarketSegment.NselSpotCommodity);
            }
            else if (strMarket == "MSE CURRENCY")
            {
                strMarketTypeFilter = " [" + OrderBookCols.MarketSegmentId + "] = " + Convert.ToInt32(MarketSegment.MseCurrency);
            }
            else if (strMarket == "NSECDS")
            {
                strMarketTypeFilter = " [" + OrderBookCols.MarketSegmentId + "] = " + Convert.ToInt32(MarketSegment.NseCds);
            }
            else if (strMarket == "MSE EQUITIES")
            {
                strMarketTypeFilter = " [" + OrderBookCols.MarketSegmentId + "] = " + Convert.ToInt32(MarketSegment.MseEquities);
            }
            else if (strMarket == "MSE DERIVATIVES")
            {
                strMarketTypeFilter = " [" + OrderBookCols.MarketSegmentId + "] = " + Convert.ToInt32(MarketSegment.MseDerivatives);
            }
            else if (strMarket == "DSE EQUITIES")
            {
                strMarketTypeFilter = " [" + OrderBookCols.MarketSegmentId + "] = " + Convert.ToInt32(MarketSegment.DseEquities);
            }
            else if (strMarket == "BSE COMMODITY")
            {
                strMarketTypeFilter = " [" + OrderBookCols.MarketSegmentId + "] = " + Convert.ToInt32(MarketSegment.BseCommodity);
            }
            else if (strMarket == "DGCX")
            {
                strMarketTypeFilter = " [" + OrderBookCols.MarketSegmentId + "] = " + Convert.ToInt32(MarketSegment.Dgcx);
            }
            else if (strMarket == "BFX")
            {
                strMarketTypeFilter = " [" + OrderBookCols.MarketSegmentId + "] = " + Convert.ToInt32(MarketSegment.Bfx);
            }
            else if (strMarket == "UCX")
            {
                strMarketTypeFilter = " [" + OrderBookCols.MarketSegmentId + "] = " + Convert.ToInt32(MarketSegment.Ucx);
            }
            else if (strMarket == "ALL")
            {
                strMarketTypeFilter = "";
            }
            // PENDING matches only Open (5), not PartTraded. CANCELLED also covers Expired and
            // PartCancelled. REJECTED covers gateway, exchange and cancel rejections.
            if (strStatus == "TRADED")
            {
                strStatusFilter = "[" + OrderBookCols.Status + "] = '" + Convert.ToInt32(OrderStatusCode.Traded) + "'";
            }
            else if (strStatus == "PENDING")
            {
                strStatusFilter = "[" + OrderBookCols.Status + "] = '" + Convert.ToInt32(OrderStatusCode.Open) + "'";
            }
            else if (strStatus == "AMO")
            {
                strStatusFilter = "[" + OrderBookCols.Status + "] = '" + Convert.ToInt32(OrderStatusCode.Amo) + "'";
            }
            else if (strStatus == "CANCELLED")
            {
                strStatusFilter = "[" + OrderBookCols.Status + "] in ('" + Convert.ToInt32(OrderStatusCode.Cancelled) + "','" + Convert.ToInt32(OrderStatusCode.Expired) + "','" + Convert.ToInt32(OrderStatusCode.PartCancelled) + "')";
            }
            else if (strStatus == "REJECTED")
            {
                strStatusFilter = "[" + OrderBookCols.Status + "] in ('" + Convert.ToInt32(OrderStatusCode.Rejected) + "','" + Convert.ToInt32(OrderStatusCode.RejectedByGateway) + "','" + Convert.ToInt32(OrderStatusCode.RejectedByExchange) + "','" + Convert.ToInt32(OrderStatusCode.CancelRejected) + "')";
            }
            else if (strStatus == "ALL")
            {
                strStatusFilter = "";
            }


            if (objUser.ManagerVersion == "9.1.0.5+" || GenericConfigManager.MANAGER_VERSION_INTEGRATED_10X_LIST.ContainsKey(objUser.ManagerVersion))
            {
                strMarginText = Constants.C_S_PRODUCTTYPE_MARGIN_TEXT + "/" + Constants.C_S_PRODUCTTYPE_INTRADAY_TEXT;
            }
            else
            {
                strMarginText = Constants.C_S_PRODUCTTYPE_MARGIN_TEXT;
            }
            if (objUser.ManagerVersion == "9.1.0.5+" || GenericConfigManager.MANAGER_VERSION_INTEGRATED_10X_LIST.ContainsKey(objUser.ManagerVersion))
            {
                strDeliveryText = Constants.C_S_PRODUCTTYPE_DELIVERY_TEXT + "/" + Constants.C_S_PRODUCTTYPE_CARRYFORWARD_TEXT;
            }
            else
            {
                strDeliveryText = Constants.C_S_PRODUCTTYPE_DELIVERY_TEXT;
            }
            // Each product-type text maps to one ProSal code, such as 'M', 'D', 'MF', 'MP', 'PT',
            // 'AM' or 'AD'. A text matching none of the branches adds no condition.
            if (strProductType == strMarginText)
            {
                strProductTypeFilter = "[" + OrderBookCols.ProSal + "] = 'M'";
            }
            else if (strProductType == strDeliveryText)
            {
                strProductTypeFilter = "[" + OrderBookCols.ProSal + "] = 'D'";
            }
            else if (strProductType == Constants.C_S_PRODUCTTYPE_MTF_TEXT)
            {
                strProductTypeFilter = "[" + OrderBookCols.ProSal + "] = 'MF'";
            }
            else if (strProductType == Constants.C_S_PRODUCTTYPE_MP_TEXT)
            {
                strProductTypeFilter = "[" + OrderBookCols.ProSal + "] = 'MP'";
            }
            else if (strProductType == Constants.C_S_PRODUCTTYPE_PTST_TEXT)
            {
                strProductTypeFilter = "[" + OrderBookCols.ProSal + "] = 'PT'";
            }
            else if (strProductType == Constants.C_S_PRODUCTTYPE_AMO_MARGIN_TEXT)
            {
                strProductTypeFilter = "[" + OrderBookCols.ProSal + "] = 'AM'";
            }
            else if (strProductType == Constants.C_S_PRODUCTTYPE_AMO_DELIVERY_TEXT)
            {
                strProductTypeFilter = "[" + OrderBookCols.ProSal + "] = 'AD'";
            }
            else if (strProductType == "ALL")
            {
                strProductTypeFilter = "";
            }

            // The non-empty conditions are joined with " and " in the order market, status,
            // product type.
            if (strMarketTypeFilter != "")
            {
                if (strStatusFilter != "")
                {
                    if (strProductTypeFilter != "")
                    {
                        strFilterText = strMarketTypeFilter + " and " + strStatusFilter + " and " + strProductTypeFilter;
                    }
                    else
                    {
                        strFilterText = strMarketTypeFilter + " and " + strStatusFilter;
                    }
                }
                else
                {
                    if (strProductTypeFilter != "")
                    {
                        strFilterText = strMarketTypeFilter + " and " + strProductTypeFilter;
                    }
                    else
                    {
                        strFilterText = strMarketTypeFilter;
                    }
                }
            }
            else
            {
                if (strStatusFilter != "")
                {
                    if (strProductTypeFilter != "")
                    {
                        strFilterText = strStatusFilter + " and " + strProductTypeFilter;
                    }
                    else
                    {
                        strFilterText = strStatusFilter;
                    }
                }
                else
                {
                    if (strProductTypeFilter != "")
                    {
                        strFilterText = strProductTypeFilter;
                    }
                    else
                    {
                        strFilterText = "";
                    }
                }
            }

            return strFilterText;
        }
        catch (Exception)
        {
            // On any failure no filter is applied, so the full order book is shown.
            return "";
        }
    }
    #region Event ListView
    /// <summary>
    /// The Repeater raises this for the header before the items, so AssignHeaderName renames the
    /// columns before AssignItemData looks them up by name. Footer and separator items are ignored.
    /// </summary>
    protected void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        try
        {
            if (e.Item.ItemType == ListItemType.Header)
            {
                AssignHeaderName(e.Item);
            }
            else if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                AssignItemData(e.Item);
            }
        }
        catch (Exception ex)
        {
            // An exception ends the formatting of this item only and is logged under the name
            // "Repeater1_ItemCreated". Later items are still processed.
            ErrorLog.WriteLog("OrderBookTablet.aspx", "Repeater1_ItemCreated", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    #endregion
    #region Variables
    /// <summary>
    /// Filled from the second table of the order-book result in BindOrderBook.
    /// </summary>
    private DataTable dtTemplateCols;
    private GridViewRow gvHeaderRow;
    private DataView dvTemplateCols;
    /// <summary>
    /// Set through the MarketSegmentId, Token and OrderType properties and passed to
    /// Reports.GetOrderBook.
    /// </summary>
    private int intMarketSegmentId, intToken, intOrderType;
    private bool bIsUserInactive;
    /// <summary>
    /// Set through IsMobileDevice. It is passed to the query and leaves the Modify link unchanged
    /// for open and AMO orders.
    /// </summary>
    protected bool bMobileDevice;
    /// <summary>
    /// Decides in BindOrderBook whether DisplayData builds the tablet layout. Page_Load overwrites
    /// it.
    /// </summary>
    protected bool bTabletDevice;
    #endregion

    /// <summary>
    /// The view the repeater binds to. Its RowFilter comes from FilterOrderBook.
    /// </summary>
    private DataView dvOrderBook;
    /// <summary>
    /// Either the rebuilt tablet table or Tables[0] of the result. The header pass renames its
    /// columns, and the item pass rewrites its cells.
    /// </summary>
    private DataTable dtOrderBook;
    /// <summary>
    /// The session user. It is loaded in BindOrderBook, and loaded again when null in
    /// FilterOrderBook and in the ProSal branch.
    /// </summary>
    private User objUser;
    private bool bExcelClick = false;
}
