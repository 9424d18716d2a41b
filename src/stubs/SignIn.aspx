<%-- Stand-in for the broker's sign-in, which is not part of this code: it signs in whoever the query string
     names (UserCode, ManagerVersion, AdminSquareOffAllowed), with no password, and opens the order book. --%>
<%@ Page Language="C#" %>
<%@ Import Namespace="System.Configuration" %>
<%@ Import Namespace="LORVETRO" %>
<script runat="server">
    /// <summary>
    /// Keeps the user that the query string names and opens the order book
    /// </summary>
    /// <param name="sender">The object that raised the event</param>
    /// <param name="e">The events that executes</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(Request.QueryString["UserCode"]))
        {
            User objUser = new User();
            objUser.UserCode = Request.QueryString["UserCode"];
            objUser.ManagerVersion = Request.QueryString["ManagerVersion"] ?? "";
            objUser.AdminSquareOffAllowed = Request.QueryString["AdminSquareOffAllowed"] ?? "";
            objUser.UserInfo = new UserInfo();
            objUser.UserInfo.OCProfileDBConString = ConfigurationManager.ConnectionStrings["OCProfileDB"].ConnectionString;
            objUser.UserInfo.OCTransactionDBConString = ConfigurationManager.ConnectionStrings["OCTransactionDB"].ConnectionString;
            SessionManager.SetLoggedinUser(objUser);
            Response.Redirect("~/OrderBookTablet.aspx");
        }
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Sign in (stand-in)</title></head>
<body>
    <form method="get" action="SignIn.aspx">
        UserCode <input name="UserCode" />
        ManagerVersion <input name="ManagerVersion" value="9.1.0.5+" />
        AdminSquareOffAllowed <input name="AdminSquareOffAllowed" value="0" />
        <input type="submit" value="Sign in" />
    </form>
</body>
</html>
