<%@ Control Language="C#" AutoEventWireup="true" CodeFile="OrderBookUCTablet.ascx.cs" Inherits="UserControls_OrderBookUCTablet" %>
<%= strCSS %>
<table class="OrderBook">
<asp:Repeater ID="Repeater1" runat="server" OnItemDataBound="Repeater1_ItemDataBound">
    <HeaderTemplate>
        <tr>
            <th><asp:CheckBox ID="chkSelectAll" runat="server" /></th>
            <th>Modify</th>
            <th>Scrip</th>
            <th>B/S</th>
            <th>Pending</th>
            <th>Price</th>
            <th>Status</th>
            <th>Exch Ord No</th>
            <th>Time</th>
        </tr>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><asp:CheckBox ID="chkCancelOrder" runat="server" Enabled="false" /></td>
            <td><asp:LinkButton ID="lnkModify" runat="server" /></td>
            <td><asp:HyperLink ID="lblScripName" runat="server" /><input type="hidden" id="hdnScriptValues" runat="server" /></td>
            <td><asp:Label ID="lblBOrS" runat="server" /></td>
            <td><asp:Label ID="lblPendingQty" runat="server" /></td>
            <td><asp:Label ID="lblPrice" runat="server" /></td>
            <td><asp:Label ID="lblStatus" runat="server" /></td>
            <td><asp:Label ID="lblOrderNo" runat="server" /></td>
            <td><asp:Label ID="lblOrdTime" runat="server" /></td>
        </tr>
    </ItemTemplate>
</asp:Repeater>
</table>
