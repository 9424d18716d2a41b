/*
 * Exercises the order book page end to end through Site. Each test seeds rows for one user code
 * with Site.Seed as "Field=Value" pairs, then opens the page as that user, optionally with a
 * manager version, an admin square-off flag, a query string or a User-Agent. It then checks the
 * rendered HTML row by row, keyed by gateway order number. Orders is compared with comma-joined
 * gateway numbers, so most filter checks are plain string comparisons. The error checks read the
 * log file the page writes and look only at text appended during the test.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The order book's jobs, through the sign-in stand-in and the start page, then the rules they rest on
/// </summary>
public class OrderBookTests
{
    /// <summary>
    /// Four levels up from the test output folder lands in src. This must be the file the page's
    /// ErrorLogFile setting maps to, or the logging tests see no new text.
    /// </summary>
    private static readonly string strErrorLog = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../src/App_Data/ErrorLog.txt"));

    /// <summary>
    /// The error log as it stands now
    /// </summary>
    private static string ReadLog()
    {
        // An empty string for a missing file makes the starting length 0, so the first write still
        // counts as new text.
        return File.Exists(strErrorLog) ? File.ReadAllText(strErrorLog) : "";
    }

    /// <summary>
    /// The row's Modify link: "wired", "disabled" or "none" (left as the template has it), and its text
    /// </summary>
    private static string ModifyState(string strRow)
    {
        // Group 1 holds the anchor's attributes and group 2 its inner text. With no match both are
        // empty, which gives "none:".
        Match m = Regex.Match(strRow, "<a id=\"[^\"]*lnkModify[^\"]*\"([^>]*)>([^<]*)</a>");
        // aspNetDisabled is the class ASP.NET adds to disabled web controls, so a disabled check
        // wins over the onclick check.
        string strState = m.Groups[1].Value.Contains("aspNetDisabled") ? "disabled" : m.Groups[1].Value.Contains("return ModifyOrder(&#39;") ? "wired" : "none";
        return strState + ":" + m.Groups[2].Value;
    }

    [Fact]
    public void SignedInTabletUserSeesOwnOrdersFormatted()
    {
        // Price 250050 in the default segment divides by 100 to 2500.50, because an empty
        // multiplier fails TryParse and leaves the divisor alone. OrderTime counts seconds from
        // 1980, and 1481620500 leaves 33300 seconds in its day, which is 09:15:00.
        Site.Seed("FORMAT", "GatewayOrderNo=1;SymbolName=RELIANCE;Series=EQ;BuySell=1;Quantity=1000;PendingQuantity=1000;Price=250050;Status=5;ExchangeOrderNo=1100000000001;OrderTime=1481620500",
            "GatewayOrderNo=2;MarketSegmentId=2;MappedSegmentId=2;SymbolName=NIFTY;InstrumentName=OPTIDX;ExpiryDate=26Dec2026;StrikePrice=2450000;OptionType=CE;BuySell=2;PendingQuantity=0;Price=12000;Status=7;OrderTime=1481620560");
        // This row belongs to another user code. The expected "1,2" shows that the UserCode filter
        // keeps it out.
        Site.Seed("OTHERUSER", "GatewayOrderNo=3");
        Site objSite = new Site("FORMAT");
        Assert.Equal("1,2", objSite.Orders);

        string strRow = objSite.Row("1");
        Assert.Equal("RELIANCE     EQ NSE", Site.Label(strRow, "lblScripName"));
        Assert.Equal("B", Site.Label(strRow, "lblBOrS"));
        Assert.Equal("1,000", Site.Label(strRow, "lblPendingQty"));
        Assert.Equal("2500.50", Site.Label(strRow, "lblPrice"));
        Assert.Equal("PENDING", Site.Label(strRow, "lblStatus"));
        Assert.Equal("1100000000001", Site.Label(strRow, "lblOrderNo"));
        Assert.Equal("09:15:00", Site.Label(strRow, "lblOrdTime"));
        // Pair reads a field id from the row's values. Here 368 is ProSal, 72 is OrderType and 16
        // is Validity, and the unseeded codes come out as DELIVERY, LIMIT and DAY.
        Assert.Equal("DELIVERY", Site.Pair(strRow, "368"));
        Assert.Equal("LIMIT", Site.Pair(strRow, "72"));
        Assert.Equal("DAY", Site.Pair(strRow, "16"));

        strRow = objSite.Row("2");
        // The strike 2450000 shows as 24500.00, which is the same divide-by-100 scaling as the
        // price. Unmapped segment 2 labels the row NFO.
        Assert.Equal("NIFTY 26DEC2026 24500.00  CE  NFO", Site.Label(strRow, "lblScripName"));
        Assert.Equal("S", Site.Label(strRow, "lblBOrS"));
        Assert.Equal("120.00", Site.Label(strRow, "lblPrice"));
        Assert.Equal("TRADED", Site.Label(strRow, "lblStatus"));
        Assert.Equal("09:16:00", Site.Label(strRow, "lblOrdTime"));
    }

    [Fact]
    public void MarketFilterKeepsThatSegment()
    {
        // Segments 16 and 2048 are bits 5 and 12, so their unmapped ids are "5" and "12".
        Site.Seed("MARKET", "GatewayOrderNo=1;MarketSegmentId=1", "GatewayOrderNo=2;MarketSegmentId=16;MappedSegmentId=16", "GatewayOrderNo=3;MarketSegmentId=2048;MappedSegmentId=2048");
        Site objSite = new Site("MARKET");
        Assert.Equal("1,2,3", objSite.Orders);
        objSite.Select("ddlMarket", "MCX DERIVATIVES");
        Assert.Equal("2", objSite.Orders);
        objSite.Select("ddlMarket", "NSECDS");
        Assert.Equal("3", objSite.Orders);
    }

    [Theory]
    [InlineData("TRADED", "7")]
    [InlineData("PENDING", "5")]
    [InlineData("AMO", "18")]
    [InlineData("CANCELLED", "6,17,19")]
    [InlineData("REJECTED", "9,10,11,15")]
    public void StatusFilterTakesItsGroup(string strStatus, string strOrders)
    {
        // Every status code GetOrderStatus knows gets one order, numbered by its own code. Code 3
        // (PART TRADED) falls in none of the tested groups.
        string[] arrOrders = { "3", "5", "6", "7", "9", "10", "11", "15", "17", "18", "19" };
        Site.Seed("STATUS", Array.ConvertAll(arrOrders, strCode => "GatewayOrderNo=" + strCode + ";Status=" + strCode));
        Site objSite = new Site("STATUS");
        objSite.Select("ddlStatus", strStatus);
        Assert.Equal(strOrders, objSite.Orders);
    }

    [Theory]
    [InlineData("9.1.0.1", "MARGIN", "DELIVERY")]
    [InlineData("9.1.0.5+", "MARGIN/INTRADAY", "DELIVERY/CARRYFORWARD")]
    [InlineData("10.0.0.1", "MARGIN/INTRADAY", "DELIVERY/CARRYFORWARD")]
    public void ProductTypeFilterByManagerVersion(string strManagerVersion, string strMarginText, string strDeliveryText)
    {
        Site.Seed("PRODUCT", "GatewayOrderNo=1;ProSal=M", "GatewayOrderNo=2;ProSal=D", "GatewayOrderNo=3;ProSal=MP", "GatewayOrderNo=4;ProSal=AM");
        Site objSite = new Site("PRODUCT", strManagerVersion);
        Assert.Contains("<option value=\"M\">" + strMarginText + "</option>", objSite.Html);
        Assert.Contains("<option value=\"D\">" + strDeliveryText + "</option>", objSite.Html);
        // Selecting by value sends the bare code "D" as @ProductType, which matches ProSal. The
        // combined dropdown text is only used for display.
        objSite.Select("ddlProductType", "D");
        Assert.Equal("2", objSite.Orders);
        Assert.Equal(strDeliveryText, Site.Pair(objSite.Row("2"), "368"));
        objSite.Select("ddlProductType", "M");
        Assert.Equal("1", objSite.Orders);
        objSite.Select("ddlProductType", "AM");
        Assert.Equal("4", objSite.Orders);
    }

    [Theory]
    [InlineData("Symbol=INFY", "2,3")]
    [InlineData("ExchangeOrdNo=222", "2")]
    [InlineData("MarketSegmentId=1&Token=1594", "3")]
    [InlineData("OrderType=2", "2")]
    [InlineData("IsPOSChecked=1&IsSORChecked=&IsSPOSChecked=3", "1,3")]
    [InlineData("IsSORChecked=2", "2")]
    public void QueryStringSettingsNarrowTheBook(string strQuery, string strOrders)
    {
        Site.Seed("NARROW", "GatewayOrderNo=1;SymbolName=RELIANCE;MarketSegmentId=1;Token=2885;OrderType=1;ExchangeOrderNo=111",
            "GatewayOrderNo=2;SymbolName=INFY;MarketSegmentId=2;MappedSegmentId=2;Token=1594;OrderType=2;ExchangeOrderNo=222",
            "GatewayOrderNo=3;SymbolName=INFY;MarketSegmentId=1;Token=1594;OrderType=1;ExchangeOrderNo=333");
        Assert.Equal("1,2,3", new Site("NARROW").Orders);
        Assert.Equal(strOrders, new Site("NARROW", strQuery: strQuery).Orders);
    }

    [Theory]
    [InlineData("0", "1,2,3,6")]
    [InlineData("1", "1,2,3")]
    public void CancelBoxEnabledByStatusProductAndPlacer(string strAdminSquareOffAllowed, string strEnabled)
    {
        // Rows cover pending (5), AMO (18), part traded (3), a MARGIN PLUS pending order, a traded
        // order and an admin-placed pending one. Only the admin-placed row changes with the
        // square-off flag.
        Site.Seed("CANCEL", "GatewayOrderNo=1;Status=5", "GatewayOrderNo=2;Status=18", "GatewayOrderNo=3;Status=3",
            "GatewayOrderNo=4;Status=5;ProSal=MP", "GatewayOrderNo=5;Status=7", "GatewayOrderNo=6;Status=5;PlacedBy=ADMIN");
        Site objSite = new Site("CANCEL", strAdminSquareOffAllowed: strAdminSquareOffAllowed);
        Assert.Matches("id=\"\\w+chkSelectAll\"[^>]*onclick=\"javascript:return SelectCancelOrders\\(\\);\"", objSite.Html);
        string strFound = "";
        foreach (string strGatewayOrderNo in "1,2,3,4,5,6".Split(','))
        {
            // Tablet rows name their checkbox after the gateway number, as chk1, chk2 and so on.
            // That lets each row's box be found directly.
            Match m = Regex.Match(objSite.Row(strGatewayOrderNo), "<input id=\"(\\w+_chk" + strGatewayOrderNo + "_\\d+)\" type=\"checkbox\"[^>]*>");
            Assert.Contains("onclick=\"javascript:return MarkCancelAll(&#39;" + m.Groups[1].Value + "&#39;);\"", m.Value);
            // A box counts as enabled when its tag lacks "disabled". Found numbers are collected
            // with a leading comma, which is then trimmed.
            strFound += m.Value.Contains("disabled") ? "" : "," + strGatewayOrderNo;
        }
        Assert.Equal(strEnabled, strFound.TrimStart(','));
    }

    [Fact]
    public void ModifyLinkWiredDisabledOrLeftAlone()
    {
        // Price 12345 and trigger 12000 divide by 100 to 123.45 and 120.00, and Validity 1 reads
        // as GTC. The other rows vary PlacedBy, ProSal with BOExists, and status.
        Site.Seed("MODIFY", "GatewayOrderNo=1;Status=5;Quantity=25;DisclosedQuantity=5;Price=12345;TriggerPrice=12000;Validity=1;Information=Client's order",
            "GatewayOrderNo=2;Status=18;PlacedBy=ADMIN", "GatewayOrderNo=3;Status=5;PlacedBy=ADMIN;ProSal=MP;BOExists=1",
            "GatewayOrderNo=4;Status=5;ProSal=MP;BOExists=2", "GatewayOrderNo=5;Status=5;ProSal=MP;BOExists=1",
            "GatewayOrderNo=6;Status=3", "GatewayOrderNo=7;Status=11", "GatewayOrderNo=8;Status=7");
        Site objSite = new Site("MODIFY");
        string strRow = objSite.Row("1");
        Assert.Equal("wired:Modify", ModifyState(strRow));
        Assert.Contains("title=\"Click here to Modify Order\"", strRow);
        // Unescape undoes the backslash escapes in the script argument, so the apostrophe in
        // Information compares as written.
        string strModify = Regex.Unescape(Regex.Match(strRow, "ModifyOrder\\(&#39;([^&]*)&#39;\\)").Groups[1].Value);
        foreach (string strPair in new[] { "12=25", "13=5", "14=123.45", "15=120.00", "16=GTC", "7=Client's order" })
        {
            // A "|" is prefixed to the whole string so that the first pair matches the same
            // "|id=value|" pattern as the rest.
            Assert.Contains("|" + strPair + "|", "|" + strModify);
        }
        Assert.Equal("wired:Modify", ModifyState(objSite.Row("2")));
        Assert.Equal("disabled:Modify", ModifyState(objSite.Row("3")));
        Assert.Equal("wired:Modify", ModifyState(objSite.Row("4")));
        Assert.Equal("none:", ModifyState(objSite.Row("5")));
        Assert.Equal("disabled:", ModifyState(objSite.Row("6")));
        Assert.Equal("disabled:", ModifyState(objSite.Row("7")));
        Assert.Equal("none:", ModifyState(objSite.Row("8")));

        // With square-off allowed, the admin-placed AMO order turns from wired to disabled.
        objSite = new Site("MODIFY", strAdminSquareOffAllowed: "1");
        Assert.Equal("disabled:Modify", ModifyState(objSite.Row("2")));
    }

    [Fact]
    public void DescriptionLinkShowsTheOrdersPairs()
    {
        Site.Seed("DETAILS", "GatewayOrderNo=1;SymbolName=SBIN;Series=EQ;Information=Client's order");
        Site objSite = new Site("DETAILS");
        string strRow = objSite.Row("1");
        Match m = Regex.Match(strRow, "<a id=\"(\\w+lblScripName_\\d+)\" onClick=\"javascript:return DisplayOrderDetails\\(&#39;(\\w+)&#39;,&#39;([^&]*)&#39;\\)\"");
        // The link passes its own client id as the first argument to DisplayOrderDetails.
        Assert.Equal(m.Groups[1].Value, m.Groups[2].Value);
        // The values in the link's argument, followed by the scrip description under field 902,
        // must equal the row's full pair list.
        Assert.Equal(Regex.Unescape(m.Groups[3].Value) + "902=SBIN     EQ NSE|", Site.Values(strRow));
        Assert.Contains("<script type=\"text/javascript\" src=\"Scripts/OrderBook.js\"></script>", objSite.Html);
        string strScript = objSite.Get("Scripts/OrderBook.js");
        foreach (string strFunction in new[] { "SelectCancelOrders()", "MarkCancelAll(strId)", "DisplayOrderDetails(strLinkId, strValues)", "ModifyOrder(strValues)" })
        {
            Assert.Contains("function " + strFunction, strScript);
        }
    }

    [Fact]
    public void ErrorIsLoggedWithPageMethodAndStackTrace()
    {
        // "x" in BOExists cannot be parsed as a number, so building the row throws. The page logs
        // the error instead of failing.
        Site.Seed("ERRORLOG", "GatewayOrderNo=1;Status=5;ProSal=MP;BOExists=x");
        int intLogLength = ReadLog().Length;
        new Site("ERRORLOG");
        string strLogged = ReadLog().Substring(intLogLength);
        // This is the layout WriteLog builds: date, page, method and message, separated by " | ".
        Assert.Matches("\\d{4}-\\d\\d-\\d\\d \\d\\d:\\d\\d:\\d\\d \\| OrderBookTablet.aspx \\| Repeater1_ItemCreated \\| Input string", strLogged);
        // The stack trace appears only when EXCEPTION_STACKTRACE_STATUS is "Y".
        Assert.Contains("AssignItemData", strLogged);
    }

    [Theory]
    [InlineData(Site.C_S_IPAD, true)]
    [InlineData("Mozilla/5.0 (Linux; Android 13; SM-X700) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36", true)]
    [InlineData("Mozilla/5.0 (Windows NT 10.0; Tablet PC 2.0)", true)]
    [InlineData("Mozilla/5.0 (Linux; Android 13; Pixel 7) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Mobile Safari/537.36", false)]
    [InlineData("Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36", false)]
    public void DeviceDecidesTheBookAndLinksGrid(string strUserAgent, bool bTablet)
    {
        Site.Seed("DEVICE", "GatewayOrderNo=1;SymbolName=ITC;Series=EQ;Status=5");
        int intLogLength = ReadLog().Length;
        Site objSite = new Site("DEVICE", strUserAgent: strUserAgent);
        Assert.Contains("<link href=\"/Styles/Grid.css\" rel=\"stylesheet\" type=\"text/css\" />", objSite.Html);
        string strRow = objSite.Row("1");
        // Tablets get the per-order checkbox ids, and other devices get chkCancelOrder.
        Assert.Equal(bTablet, strRow.Contains("_chk1_"));
        Assert.Equal(!bTablet, strRow.Contains("_chkCancelOrder_"));
        Assert.Equal("ITC     EQ NSE", Site.Label(strRow, "lblScripName"));
        // Both device paths must render without logging an error.
        Assert.Equal("", ReadLog().Substring(intLogLength));
        Assert.Contains(".OrderBook", objSite.Get("Styles/Grid.css"));
    }

    [Fact]
    public void HeadersRenameTheirColumns()
    {
        Site.Seed("HEADERS", "GatewayOrderNo=1;Status=5;BuySell=1;ExchangeOrderNo=555;PendingQuantity=10;OrderTime=1481620500");
        string strValues = Site.Values(new Site("HEADERS").Row("1"));
        Assert.Contains("|20=PENDING|", strValues);
        Assert.Contains("|11=B|", strValues);
        Assert.Contains("|18=555|", strValues);
        Assert.Contains("|250=10|", strValues);
        Assert.Contains("|988=09:15:00|", strValues);
        // Each value sits under a field id with its display text, never under its raw code.
        Assert.DoesNotContain("900931=", strValues);
        Assert.DoesNotContain("|20=5|", strValues);
        Assert.DoesNotContain("|11=1|", strValues);
    }

    [Fact]
    public void PriceAndStrikeScaleBySegment()
    {
        Site.Seed("PRICE", "GatewayOrderNo=1;MarketSegmentId=2048;MappedSegmentId=2048;SymbolName=USDINR;InstrumentName=OPTCUR;Price=835000000;StrikePrice=835000000;OptionType=CE",
            "GatewayOrderNo=2;MarketSegmentId=1024;MappedSegmentId=1024;SymbolName=USDINR;InstrumentName=OPTCUR;Price=835000;StrikePrice=835000;OptionType=PE",
            "GatewayOrderNo=3;MarketSegmentId=1024;MappedSegmentId=1024;SymbolName=USDINR;InstrumentName=FUTCUR;Price=835000;StrikePrice=835000",
            "GatewayOrderNo=4;SymbolName=ITC;Series=EQ;Price=MKT;StrikePrice=0");
        Site objSite = new Site("PRICE");
        // NSE CDS divides 835000000 by 10^7, giving 83.5, and MSE currency divides 835000 by 10^4.
        // Both show four decimals.
        Assert.Equal("83.5000", Site.Label(objSite.Row("1"), "lblPrice"));
        Assert.Equal("USDINR  83.50  CE  CDS", Site.Label(objSite.Row("1"), "lblScripName"));
        Assert.Equal("83.5000", Site.Label(objSite.Row("2"), "lblPrice"));
        Assert.Equal("USDINR  83.50  PE  MSECDS", Site.Label(objSite.Row("2"), "lblScripName"));
        // The future has no option type, so its slot is left blank. Its strike 835000 shows as
        // 8350.00.
        Assert.Equal("USDINR  8350.00    MSECDS", Site.Label(objSite.Row("3"), "lblScripName"));
        // A non-numeric price like "MKT" leaves the label empty and drops field 14 from the pairs.
        Assert.Equal("", Site.Label(objSite.Row("4"), "lblPrice"));
        Assert.Null(Site.Pair(objSite.Row("4"), "14"));
        Assert.Equal("ITC     EQ NSE", Site.Label(objSite.Row("4"), "lblScripName"));
    }

    [Fact]
    public void ExpiryValidityAndExchangeOrderNoBySegment()
    {
        Site.Seed("EXPIRY", "GatewayOrderNo=1;MarketSegmentId=256;MappedSegmentId=256;SymbolName=GOLD;ExpiryDate=26Dec2026",
            "GatewayOrderNo=2;MarketSegmentId=512;MappedSegmentId=512;SymbolName=SBIN;ExpiryDate=26Dec2026",
            "GatewayOrderNo=3;MarketSegmentId=16;MappedSegmentId=16;SymbolName=GOLD;InstrumentName=FUTCOM;ExpiryDate=26Dec2026;ExchangeOrderNo=0",
            "GatewayOrderNo=4;MarketSegmentId=16;MappedSegmentId=16;SymbolName=GOLD;InstrumentName=AUCBI;ExpiryDate=26Dec2026");
        Site objSite = new Site("EXPIRY");
        // NSEL (256) and MSE equities (512) rows show no expiry, while the MCX future upper-cases
        // it to 26DEC2026.
        Assert.Equal("", Site.Pair(objSite.Row("1"), "33"));
        Assert.Equal("GOLD      NSEL", Site.Label(objSite.Row("1"), "lblScripName"));
        Assert.Equal("", Site.Pair(objSite.Row("2"), "33"));
        Assert.Equal("26DEC2026", Site.Pair(objSite.Row("3"), "33"));
        Assert.Equal("DAY", Site.Pair(objSite.Row("3"), "16"));
        // An exchange order number of 0 shows as empty, both in the label and in field 18.
        Assert.Equal("", Site.Label(objSite.Row("3"), "lblOrderNo"));
        Assert.Equal("", Site.Pair(objSite.Row("3"), "18"));
        Assert.Equal("", Site.Pair(objSite.Row("4"), "33"));
        Assert.Equal("NA", Site.Pair(objSite.Row("4"), "16"));
    }
}
