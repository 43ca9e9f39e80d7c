<%@ Page Language="C#" AutoEventWireup="true" CodeFile="frm_cdslIssuedSlipStock.aspx.cs" Inherits="management_frm_cdslIssuedSlipStock" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>DP Slips Issued</title>
    <script type="text/javascript">
        function SignOff() { window.location = '/Login.aspx'; }
        function height() { }
        function PageLoad() {
            var g = window.gridStcokIssue;
            if (g && g.cpReturnMsg) alert(g.cpReturnMsg);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="hdnSeg" runat="server" />
        <asp:HiddenField ID="hdnID" runat="server" />
        <a href="javascript:void(0)" onclick="gridStcokIssue.PerformCallback('s')">Filter</a>
        <a href="javascript:void(0)" onclick="gridStcokIssue.PerformCallback('All')">All Records</a>
        <dxcp:ASPxCallbackPanel ID="CbpBankBalance" runat="server" ClientInstanceName="CbpBankBalance">
            <dxwgv:ASPxGridView ID="gridStcokIssue" runat="server" ClientInstanceName="gridStcokIssue" KeyFieldName="DpSlipsIssued_ID" AutoGenerateColumns="False"
                OnCustomCallback="gridStcokIssue_CustomCallback" OnCustomJSProperties="gridStcokIssue_CustomJSProperties" OnRowDeleted="gridStcokIssue_RowDeleted"
                OnProcessColumnAutoFilter="gridStcokIssue_ProcessColumnAutoFilter" OnRowDeleting="gridStcokIssue_RowDeleting">
                <Columns>
                    <dxwgv:GridViewDataTextColumn FieldName="DpSlipsIssued_BenID" Caption="Account" EditFormCaption="Account" />
                    <dxwgv:GridViewDataTextColumn FieldName="strDpSlipsIssued_SlipType" Caption="Slip Type" EditFormCaption="Slip Type" />
                    <dxwgv:GridViewDataTextColumn FieldName="benName" Caption="Name" EditFormCaption="Name" />
                    <dxwgv:GridViewDataTextColumn FieldName="DpSlipsIssued_SlipFrom" Caption="Slip From" EditFormCaption="Slip From" />
                    <dxwgv:GridViewDataTextColumn FieldName="DpSlipsIssued_SlipTo" Caption="Slip To" EditFormCaption="Slip To" />
                    <dxwgv:GridViewDataTextColumn FieldName="DpSlipsIssued_TotalBooks" Caption="Total Books" EditFormCaption="Total Books" />
                    <dxwgv:GridViewDataTextColumn FieldName="DpSlipsIssued_ForPOA" Caption="Used For POA" EditFormCaption="Used For POA" />
                    <dxwgv:GridViewDataTextColumn FieldName="DpSlipsUsage_IssueDate" Caption="Issue Date" EditFormCaption="Issue Date" />
                    <dxwgv:GridViewCommandColumn Caption="Delete" ShowDeleteButton="True" />
                </Columns>
                <SettingsText ConfirmDelete="Do You Want To Delete This Record ???" />
                <Settings ShowFilterRow="False" />
            </dxwgv:ASPxGridView>
        </dxcp:ASPxCallbackPanel>
    </form>
</body>
</html>
