<%@ Page Language="C#" AutoEventWireup="true" CodeFile="OrderBookTablet.aspx.cs" Inherits="OrderBookTablet" %>
<%@ Register Src="~/UserControls/OrderBookUCTablet.ascx" TagPrefix="uc" TagName="OrderBookUCTablet" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Order Book</title>
    <script type="text/javascript" src="Scripts/OrderBook.js"></script>
</head>
<body>
    <form id="frmOrderBook" runat="server">
        <asp:DropDownList ID="ddlMarket" runat="server" AutoPostBack="true">
            <asp:ListItem>ALL</asp:ListItem>
            <asp:ListItem>NSE CASH</asp:ListItem>
            <asp:ListItem>NSE DERIVATIVES</asp:ListItem>
            <asp:ListItem>BSE CASH</asp:ListItem>
            <asp:ListItem>BSE DERIVATIVES</asp:ListItem>
            <asp:ListItem>MCX DERIVATIVES</asp:ListItem>
            <asp:ListItem>NCDEX FUTURES</asp:ListItem>
            <asp:ListItem>NSEL SPTCOM</asp:ListItem>
            <asp:ListItem>MSE CURRENCY</asp:ListItem>
            <asp:ListItem>NSECDS</asp:ListItem>
            <asp:ListItem>MSE EQUITIES</asp:ListItem>
            <asp:ListItem>MSE DERIVATIVES</asp:ListItem>
            <asp:ListItem>DSE EQUITIES</asp:ListItem>
            <asp:ListItem>BSE COMMODITY</asp:ListItem>
            <asp:ListItem>DGCX</asp:ListItem>
            <asp:ListItem>BFX</asp:ListItem>
            <asp:ListItem>UCX</asp:ListItem>
        </asp:DropDownList>
        <asp:DropDownList ID="ddlStatus" runat="server" AutoPostBack="true">
            <asp:ListItem>ALL</asp:ListItem>
            <asp:ListItem>TRADED</asp:ListItem>
            <asp:ListItem>PENDING</asp:ListItem>
            <asp:ListItem>AMO</asp:ListItem>
            <asp:ListItem>CANCELLED</asp:ListItem>
            <asp:ListItem>REJECTED</asp:ListItem>
        </asp:DropDownList>
        <asp:DropDownList ID="ddlProductType" runat="server" AutoPostBack="true" />
        <uc:OrderBookUCTablet ID="ucOrderBook" runat="server" />
    </form>
</body>
</html>
