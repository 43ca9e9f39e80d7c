/*
 * Lists trade entries for a chosen date and lets the user delete them, open an edit pop-up, or
 * export the list to Excel. Listing and deleting both call TradesEntryDisplayCOMM with the same
 * six parameters, told apart by the Type value Show or Delete. Every grid refresh reruns the Show
 * query. Edit first checks Trans_ComExchangeTrades for an entered trade that has no customer
 * transaction id, and only then opens the pop-up. Date, segment, company and branch come from the
 * date editor and session, so a signed-in session is needed before any query runs.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

using System.Data.SqlClient;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxGridView.Export;





public partial class management_tradeentrycomm : System.Web.UI.Page
{

    DBEngine oDBEngine = new DBEngine(ConfigurationManager.AppSettings["DBConnectionDefault"]);
    Converter oconverter = new Converter();
    /// <summary>
    /// Holds the last procedure result for this request; each handler reassigns it before use.
    /// </summary>
    DataSet ds = new DataSet();
    ExcelFile objExcel = new ExcelFile();
    #region Page Events
    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string path = HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(path);
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a user id only the SignOff script is registered and loading stops, so no query
        // reads the missing session values.
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
            return;
        }
        Page.ClientScript.RegisterStartupScript(this.GetType(), "pageload", "<script>Page_Load();</script>");

        if (!IsPostBack)
        {
            Date();
            GridBind();
        }
    }
    #endregion

    #region New Code:Start
    /// <summary>
    /// Sets the editor's format and defaults it to the server date from the database. It runs only
    /// on the first request, so a date the user picks survives postbacks.
    /// </summary>
    private void Date()
    {
        DtFor.EditFormatString = oconverter.GetDateFormat("Date");
        DtFor.Value = oDBEngine.GetDate();
    }
    /// <summary>
    /// Builds the Show call with names, type codes and values matched by index, all passed as
    /// strings. DtFor's current value is the date that filters the list.
    /// </summary>
    private DataSet Procedure()
    {
        String[] Pname ={
                                   "Date",
                                   "Segment",
                                   "MasterSegment",
                                   "Companyid",
                                   "BranchHierchy",
                                   "Type"
                                  };
        String[] Ptype ={     
                                   "V",
                                   "V",
                                   "V",
                                   "V",
                                   "V",
                                   "V"
                                  };
        String[] Pvalue ={
                                     DtFor.Value.ToString().Trim(),
                                     Session["usersegid"].ToString().Trim(),
                                     Session["ExchangeSegmentID"].ToString().Trim(),
                                     Session["LastCompany"].ToString().Trim(),
                                     Session["userbranchHierarchy"].ToString().Trim(),
                                     "Show"
                                    };

        ds = SQLProcedures.SelectProcedureArrDS("TradesEntryDisplayCOMM", Pname, Ptype, Pvalue);
        return ds;
    }

    protected void BtnShow_Click(object sender, EventArgs e)
    {
        GridBind();
    }
    private void GridBind()
    {
        ds = Procedure();
        ds = Procedure();
        // An empty result is bound as a hidden placeholder row instead; see EmptyData.
        if (ds.Tables[0].Rows.Count > 0)
        {
            GrdTradeEntry.DataSource = ds;
            GrdTradeEntry.DataBind();
        }
        else
            EmptyData();
    }
    /// <summary>
    /// A GridView bound to zero rows does not render its header row. So one dummy row with these
    /// six columns is bound and then hidden, leaving the layout visible with no data.
    /// </summary>
    private void EmptyData()
    {
        DataTable dt = new DataTable();
        dt.Columns.Add(new DataColumn("ComExchangeTrades_Id", typeof(string)));
        dt.Columns.Add(new DataColumn("Name", typeof(string)));
        dt.Columns.Add(new DataColumn("ScripName", typeof(string)));
        dt.Columns.Add(new DataColumn("Flag", typeof(decimal)));
        dt.Columns.Add(new DataColumn("Lots", typeof(decimal)));
        dt.Columns.Add(new DataColumn("MarketRate", typeof(decimal)));
        DataRow drow = dt.NewRow();
        drow["ComExchangeTrades_Id"] = "";
        drow["Name"] = 0;
        drow["ScripName"] = 0;
        drow["Flag"] = 0;
        drow["Lots"] = 0;
        drow["MarketRate"] = 0;
        dt.Rows.Add(drow);
        GrdTradeEntry.DataSource = dt.DefaultView;
        GrdTradeEntry.DataBind();
        GrdTradeEntry.Rows[0].Visible = false;
    }

    #endregion

    #region Export to Excel
    /// <summary>
    /// Rebinds from a fresh Show query and exports that same table. With no rows, the empty result
    /// table is still exported, giving only the header and footer lines.
    /// </summary>
    protected void BtnExcel_Click(object sender, EventArgs e)
    {
        ds = Procedure();
        if (ds.Tables[0].Rows.Count > 0)
        {
            GrdTradeEntry.DataSource = ds;
            GrdTradeEntry.DataBind();
        }
        else
            EmptyData();
        Export(ds.Tables[0]);
    }
    private void Export(DataTable DtExport)
    {
        // Drops the internal trade id from the export. This changes ds's own table, and Remove
        // throws if the column is absent.
        DtExport.Columns.Remove("ComExchangeTrades_Id");

        DataTable HeaderDt = new DataTable();
        DataTable FooterDt = new DataTable();
        // Row 0 of this lookup gives the first header line; with no matching company the indexer
        // throws.
        DataTable dtcompany = oDBEngine.GetDataTable("tbl_master_company", "cmp_Name", " cmp_internalId='" + Session["LastCompany"].ToString() + "'");

        HeaderDt.Columns.Add(new DataColumn("Header", typeof(string)));
        DataRow hrow1 = HeaderDt.NewRow();
        hrow1[0] = dtcompany.Rows[0][0].ToString();
        HeaderDt.Rows.Add(hrow1);


        DataRow hrow2 = HeaderDt.NewRow();
        // Second header line, for example "Trade Entry For Sett No. 5 For " followed by the date
        // as ArrangeDate2 formats it. The blank rows that follow, and the two before the end
        // marker, space out the sheet.
        String SettlemntNo = "Sett No. " + Session["LastSettNo"].ToString().Trim() + " For " + oconverter.ArrangeDate2(DtFor.Value.ToString());
        hrow2[0] = "Trade Entry For " + SettlemntNo;
        HeaderDt.Rows.Add(hrow2);

        DataRow hrow3 = HeaderDt.NewRow();
        HeaderDt.Rows.Add(hrow3);
        DataRow hrow4 = HeaderDt.NewRow();
        HeaderDt.Rows.Add(hrow4);
        FooterDt.Columns.Add(new DataColumn("Footer", typeof(string)));
        DataRow frow1 = FooterDt.NewRow();
        FooterDt.Rows.Add(frow1);
        DataRow frow2 = FooterDt.NewRow();
        FooterDt.Rows.Add(frow2);
        DataRow frow = FooterDt.NewRow();
        frow[0] = "* * *  End Of Report * * *   ";
        FooterDt.Rows.Add(frow);
        objExcel.ExportToExcelforExcel(DtExport, "Trade Entry", "Total:", HeaderDt, FooterDt);
    }
    #endregion

    protected void GrdTradeEntry_RowCommand(object sender, GridViewCommandEventArgs e)
    {

        // Delete reuses the Show parameter list with Type set to Delete. The BranchHierchy slot
        // carries the row's command argument, so for argument 1234 the procedure receives
        // BranchHierchy = '1234'.
        if (e.CommandName == "Delete")
        {
            string RowVal = e.CommandArgument.ToString().Trim();
            String[] Pname ={
                                   "Date",
                                   "Segment",
                                   "MasterSegment",
                                   "Companyid",
                                   "BranchHierchy",
                                   "Type"
                                  };
            String[] Ptype ={     
                                   "V",
                                   "V",
                                   "V",
                                   "V",
                                   "V",
                                   "V"
                                  };
            String[] Pvalue ={
                                     DtFor.Value.ToString().Trim(),
                                     Session["usersegid"].ToString().Trim(),
                                     Session["ExchangeSegmentID"].ToString().Trim(),
                                     Session["LastCompany"].ToString().Trim(),
                                     RowVal.ToString().Trim(),
                                     "Delete"
                                    };

            // The first cell of the first result table becomes the alert text, so this expects the
            // procedure to return at least one row.
            ds = SQLProcedures.SelectProcedureArrDS("TradesEntryDisplayCOMM", Pname, Ptype, Pvalue);
            //Messege Display                          
            ScriptManager.RegisterStartupScript(this, this.GetType(), "display", "FnAlert('" + ds.Tables[0].Rows[0][0].ToString().Trim() + "');", true);
            // To Bind Grid
            GridBind();
        }

        if (e.CommandName == "Edit")
        {
            string RowVal = e.CommandArgument.ToString().Trim();
            // Single quotes are doubled so the argument stays inside the SQL string literals
            // below.
            string SafeRowVal = RowVal.Replace("'", "''");

            // A row is editable only when it is an ENTRD trade matched by id or counterparty id
            // for this date, segment and company, with no customer transaction id yet.
            // Convert.ToInt32 throws on a non-numeric segment.
            DataTable DtResult = oDBEngine.GetDataTable("Trans_ComExchangeTrades", "ComExchangeTrades_CustTransactionID", "isnull(ComExchangeTrades_TransactionType,'')='ENTRD' and (ComExchangeTrades_ID='" + SafeRowVal + "' or ComExchangeTrades_CounterPartyID='" + SafeRowVal + "') and ComExchangeTrades_TradeDate='" + DtFor.Value + "' and ComExchangeTrades_Segment='" + Convert.ToInt32(Session["usersegid"].ToString().Trim()) + "' and  ComExchangeTrades_CompanyID='" + Session["LastCompany"].ToString() + "' and ComExchangeTrades_CustTransactionID is null", null);
            if (DtResult.Rows.Count > 0)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "EditPopUp", "FnPopUp('" + RowVal.ToString().Trim() + "','Edit');", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "Edit", "FnAlert('Trade Already Processed For This Record. You Can Only Delete This Trade.');", true);
            }
            GridBind();
        }
    }
    /// <summary>
    /// GridView raises RowEditing and RowDeleting for commands named Edit and Delete and throws if
    /// no handler exists. These empty handlers leave the work to RowCommand.
    /// </summary>
    protected void GrdTradeEntry_RowEditing(object sender, GridViewEditEventArgs e)
    {
    }
    protected void GrdTradeEntry_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
    }
}
