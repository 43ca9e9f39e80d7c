<%@ Page Language="C#" AutoEventWireup="true" CodeFile="frm_INMXClosingRates.aspx.cs" Inherits="management_frm_INMXClosingRates" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>INMX Closing Rates</title>
    <script type="text/javascript">
        function SignOff() { window.location = '/Login.aspx'; }
        function height() { }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>Closing Rates File</td><td><asp:FileUpload ID="MarketStatsSelectFile" runat="server" /></td></tr>
            <tr><td></td><td><asp:Button ID="BtnSave" runat="server" Text="Save" OnClick="BtnSave_Click" /></td></tr>
        </table>
        <asp:HiddenField ID="hdfname" runat="server" />
    </form>
</body>
</html>
