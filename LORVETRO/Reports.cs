using System.Data;
using MySqlConnector;

namespace LORVETRO.TradingBL
{
    /// <summary>
    /// Reads the trading reports from the databases
    /// </summary>
    public static class Reports
    {
        /// <summary>
        /// The user's orders, every field as text under its field id, in ascending id order
        /// </summary>
        private const string C_S_ORDERBOOK_SQL = @"SELECT MarketSegmentId AS `1`, Token AS `5`, Information AS `7`, UserCode AS `9`,
    BuySell AS `11`, Quantity AS `12`, DisclosedQuantity AS `13`, Price AS `14`, TriggerPrice AS `15`, Validity AS `16`,
    TradedQuantity AS `17`, ExchangeOrderNo AS `18`, Status AS `20`, ProductType AS `21`, GatewayOrderNo AS `28`,
    SymbolName AS `31`, Series AS `32`, ExpiryDate AS `33`, StrikePrice AS `34`, OptionType AS `35`, InstrumentName AS `43`,
    ParentClOrderId AS `57`, OrderType AS `72`, PendingQuantity AS `250`, ProSal AS `368`, Multiplier AS `399`,
    RmsStatus AS `424`, SpecialOrderType AS `462`, BOExists AS `513`, ScripDesc AS `902`, PlacedBy AS `903`,
    OrderTime AS `988`, MappedSegmentId AS `989`, OrderCategory AS `5040`,
    FaceValue, NoOfCoupons, Period, Frequency, CouponRate, Redumption, AccuredDays
FROM Orders
WHERE UserCode = @UserCode
    AND (@MarketSegmentId = 0 OR MarketSegmentId = @MarketSegmentId)
    AND (@Token = 0 OR Token = @Token)
    AND (@InstrumentName = '' OR InstrumentName = @InstrumentName)
    AND (@Symbol = '' OR SymbolName = @Symbol)
    AND (@ExchangeOrdNo = '' OR ExchangeOrderNo = @ExchangeOrdNo)
    AND (@OrderType = 0 OR OrderType = @OrderType)
    AND (@ProductType = '' OR ProSal = @ProductType)
    AND (@GatewayOrderNos = '' OR FIND_IN_SET(GatewayOrderNo, @GatewayOrderNos) > 0)
ORDER BY CAST(OrderTime AS UNSIGNED) DESC";

        /// <summary>
        /// The order book's column template
        /// </summary>
        private const string C_S_TEMPLATE_SQL = "SELECT FieldId, ColumnName FROM OrderBookColumns";

        /// <summary>
        /// The user's assigned columns, or the default assignment when the user has none
        /// </summary>
        private const string C_S_ASSIGNED_SQL = "SELECT AssignedCols FROM UserColumns WHERE UserCode IN (@UserCode, 'DEFAULT') AND IsMobile = @IsMobile ORDER BY UserCode = 'DEFAULT' LIMIT 1";

        /// <summary>
        /// Gets the order book: [0] the user's orders, [1] the column template, [2] the user's assigned columns joined by "|"
        /// </summary>
        /// <param name="strProfileConString">Connection string of the profile database</param>
        /// <param name="strTransactionConString">Connection string of the transaction database</param>
        /// <param name="strUserCode">The user whose orders are read</param>
        /// <param name="intMarketSegmentId">Only this segment; 0 for all</param>
        /// <param name="intToken">Only this token; 0 for all</param>
        /// <param name="strInstrumentName">Only this instrument; "" for all</param>
        /// <param name="strSymbol">Only this symbol; "" for all</param>
        /// <param name="strExchangeOrdNo">Only this exchange order number; "" for all</param>
        /// <param name="bMobileDevice">Picks the mobile column assignment</param>
        /// <param name="strManagerVersion">The user's manager version</param>
        /// <param name="strPOSChecked">POS gateway order numbers, comma-separated</param>
        /// <param name="strSORChecked">SOR gateway order numbers, comma-separated</param>
        /// <param name="intOrderType">Only this order type; 0 for all</param>
        /// <param name="strSPOSChecked">SPOS gateway order numbers, comma-separated</param>
        /// <param name="strProductTypeVal">Only this product code; "" for all</param>
        public static DataSet GetOrderBook(string strProfileConString, string strTransactionConString, string strUserCode, int intMarketSegmentId, int intToken, string strInstrumentName, string strSymbol, string strExchangeOrdNo, bool bMobileDevice, string strManagerVersion, string strPOSChecked, string strSORChecked, int intOrderType, string strSPOSChecked, string strProductTypeVal)
        {
            DataSet dsOrderBook = new DataSet();
            string strGatewayOrderNos = string.Join(",", new string[] { strPOSChecked, strSORChecked, strSPOSChecked }).Trim(',');

            MySqlCommand cmdOrders = new MySqlCommand(C_S_ORDERBOOK_SQL);
            cmdOrders.Parameters.AddWithValue("@UserCode", strUserCode);
            cmdOrders.Parameters.AddWithValue("@MarketSegmentId", intMarketSegmentId);
            cmdOrders.Parameters.AddWithValue("@Token", intToken);
            cmdOrders.Parameters.AddWithValue("@InstrumentName", strInstrumentName);
            cmdOrders.Parameters.AddWithValue("@Symbol", strSymbol);
            cmdOrders.Parameters.AddWithValue("@ExchangeOrdNo", strExchangeOrdNo);
            cmdOrders.Parameters.AddWithValue("@OrderType", intOrderType);
            cmdOrders.Parameters.AddWithValue("@ProductType", strProductTypeVal);
            cmdOrders.Parameters.AddWithValue("@GatewayOrderNos", strGatewayOrderNos);
            Fill(dsOrderBook, strTransactionConString, cmdOrders);

            Fill(dsOrderBook, strProfileConString, new MySqlCommand(C_S_TEMPLATE_SQL));

            MySqlCommand cmdAssigned = new MySqlCommand(C_S_ASSIGNED_SQL);
            cmdAssigned.Parameters.AddWithValue("@UserCode", strUserCode);
            cmdAssigned.Parameters.AddWithValue("@IsMobile", bMobileDevice);
            Fill(dsOrderBook, strProfileConString, cmdAssigned);
            return dsOrderBook;
        }

        /// <summary>
        /// Adds the command's result to the data set as its next table
        /// </summary>
        /// <param name="ds">The data set</param>
        /// <param name="strConString">The database to run the command on</param>
        /// <param name="cmd">The command</param>
        private static void Fill(DataSet ds, string strConString, MySqlCommand cmd)
        {
            using (MySqlConnection con = new MySqlConnection(strConString))
            {
                cmd.Connection = con;
                new MySqlDataAdapter(cmd).Fill(ds, "Table" + ds.Tables.Count);
            }
        }
    }
}
