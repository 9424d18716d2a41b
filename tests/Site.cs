using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using MySqlConnector;

/// <summary>
/// Drives the running site (./run test starts it) over HTTP and seeds its orders in MariaDB
/// </summary>
public class Site
{
    public const string C_S_IPAD = "Mozilla/5.0 (iPad; CPU OS 17_0 like Mac OS X) AppleWebKit/605.1.15 (KHTML, like Gecko) Version/17.0 Mobile/15E148 Safari/604.1";
    private const string C_S_URL = "http://127.0.0.1:8080/";
    private const string C_S_DB = "Server=127.0.0.1;Database=octransaction;User ID=orderbooktest;Password=orderbooktest";

    private readonly HttpClient objClient;

    /// <summary>
    /// The last page the site answered
    /// </summary>
    public string Html { get; private set; }

    /// <summary>
    /// Signs in through the stand-in and opens the order book with the User-Agent and query string
    /// </summary>
    public Site(string strUserCode, string strManagerVersion = "9.1.0.1", string strAdminSquareOffAllowed = "0", string strUserAgent = C_S_IPAD, string strQuery = "")
    {
        objClient = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(C_S_URL) };
        objClient.DefaultRequestHeaders.UserAgent.ParseAdd(strUserAgent);
        Get("stubs/SignIn.aspx?UserCode=" + strUserCode + "&ManagerVersion=" + Uri.EscapeDataString(strManagerVersion) + "&AdminSquareOffAllowed=" + strAdminSquareOffAllowed);
        if (strQuery != "")
        {
            Get("OrderBookTablet.aspx?" + strQuery);
        }
    }

    /// <summary>
    /// Requests a page of the site
    /// </summary>
    public string Get(string strPath)
    {
        Html = objClient.GetStringAsync(strPath).Result;
        return Html;
    }

    /// <summary>
    /// Chooses a dropdown's option by value and posts the form back, as its AutoPostBack does
    /// </summary>
    public string Select(string strDropDown, string strValue)
    {
        Dictionary<string, string> dictForm = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Html, "<input type=\"hidden\" name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
        {
            dictForm[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
        }
        foreach (Match m in Regex.Matches(Html, "<select name=\"(\\w+)\"[\\s\\S]*?selected=\"selected\" value=\"([^\"]*)\""))
        {
            dictForm[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
        }
        dictForm[strDropDown] = strValue;
        dictForm["__EVENTTARGET"] = strDropDown;
        HttpResponseMessage objResponse = objClient.PostAsync("OrderBookTablet.aspx", new FormUrlEncodedContent(dictForm)).Result;
        Html = objResponse.Content.ReadAsStringAsync().Result;
        return Html;
    }

    /// <summary>
    /// The rows of the order book, each row's markup
    /// </summary>
    public List<string> Rows
    {
        get { return Html.Split("<tr>").Where(strRow => strRow.Contains("hdnScriptValues")).ToList(); }
    }

    /// <summary>
    /// The gateway order numbers of the rows, sorted
    /// </summary>
    public string Orders
    {
        get { return string.Join(",", Rows.Select(strRow => Pair(strRow, "28")).OrderBy(s => long.Parse(s))); }
    }

    /// <summary>
    /// The row of a gateway order number
    /// </summary>
    public string Row(string strGatewayOrderNo)
    {
        return Rows.Single(strRow => Pair(strRow, "28") == strGatewayOrderNo);
    }

    /// <summary>
    /// The text of a row's label
    /// </summary>
    public static string Label(string strRow, string strLabel)
    {
        return WebUtility.HtmlDecode(Regex.Match(strRow, "_" + strLabel + "_\\d+\"[^>]*>([^<]*)<").Groups[1].Value);
    }

    /// <summary>
    /// The row's hidden id=value pairs
    /// </summary>
    public static string Values(string strRow)
    {
        return WebUtility.HtmlDecode(Regex.Match(strRow, "hdnScriptValues_\\d+\" type=\"hidden\" value=\"([^\"]*)\"").Groups[1].Value);
    }

    /// <summary>
    /// A value of the row's hidden pairs, null when it has none
    /// </summary>
    public static string Pair(string strRow, string strId)
    {
        Match m = Regex.Match("|" + Values(strRow), "\\|" + strId + "=([^|]*)\\|");
        return m.Success ? m.Groups[1].Value : null;
    }

    /// <summary>
    /// Puts the user's orders in the transaction database, each as "Column=value;Column=value"
    /// </summary>
    public static void Seed(string strUserCode, params string[] arrOrders)
    {
        using (MySqlConnection con = new MySqlConnection(C_S_DB))
        {
            con.Open();
            MySqlCommand cmdDelete = new MySqlCommand("DELETE FROM Orders WHERE UserCode = @UserCode", con);
            cmdDelete.Parameters.AddWithValue("@UserCode", strUserCode);
            cmdDelete.ExecuteNonQuery();
            foreach (string strOrder in arrOrders)
            {
                string[][] arrPairs = strOrder.Split(';').Select(strPair => strPair.Split('=')).ToArray();
                MySqlCommand cmdInsert = new MySqlCommand("INSERT INTO Orders (UserCode, " + string.Join(", ", arrPairs.Select(p => p[0])) + ") VALUES (@UserCode, " + string.Join(", ", arrPairs.Select(p => "@" + p[0])) + ")", con);
                cmdInsert.Parameters.AddWithValue("@UserCode", strUserCode);
                foreach (string[] arrPair in arrPairs)
                {
                    cmdInsert.Parameters.AddWithValue("@" + arrPair[0], arrPair[1]);
                }
                cmdInsert.ExecuteNonQuery();
            }
        }
    }
}
