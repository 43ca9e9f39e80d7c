/*
 * Shows the slip stock records for one segment in a DevExpress grid and lets the user filter and
 * delete them. The segment comes from the "type" query string on the first request and is kept in
 * the hidden field hdnSeg, which every later fetch reads. Every request, postbacks and callbacks
 * included, refetches the rows through the DpStockUsageFetch procedure and binds them. Column
 * auto-filters are answered with server-side queries on Trans_DpSlipsIssued, and the grid's own
 * criteria are then cleared. Deletes run through DpStockUsageDelete, and results go back to client
 * script in the cpReturnMsg and cpEND properties, with the key carried in hdnID.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DataAccessLayer;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxClasses;
using System.Web.Services;
using DevExpress.Data;
public partial class management_frm_cdslIssuedSlipStock : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Shared data helper for the page: it runs the access check in Page_PreInit and the table
    /// queries in the filter and delete-check handlers.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(string.Empty);
    /// <summary>
    /// Holds the "type" query-string value only while the first request runs. A new page instance
    /// is made per request, so the value is carried forward in hdnSeg, not in this field.
    /// </summary>
    string str = "";

    /// <summary>
    /// Runs before the controls are built. Only on the first, non-postback request, it hands the
    /// full request URL to the engine's page-access check, so callbacks and postbacks skip the
    /// check.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The complete URL, query string included, is what the access check receives.
            string PreUrl = HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(PreUrl);
        }
    }
    /// <summary>
    /// Binds the grid on every request, then registers the client startup scripts. Since this runs
    /// before the callback, filter and delete handlers, those handlers rebind over the full data
    /// set loaded here.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        DataTable dtSlipData = new DataTable();
        if (!IsPostBack)
        {
            // The page needs a "type" query string on its first request. The lookup returns null
            // when the key is absent, and ToString on it then throws. Postbacks skip this line and
            // rely on the value already held in hdnSeg.
            str = Request.QueryString["type"].ToString();
            hdnSeg.Value = str;
        }

        // The connection string is read from appSettings under DBConnectionDefault, not from
        // connectionStrings. The using block disposes the connection even if Fill throws.
        using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myCommand.CommandText = "[DpStockUsageFetch]";

            myCommand.CommandType = CommandType.StoredProcedure;
            // The segment from hdnSeg is the only filter the fetch procedure receives, so an empty
            // hdnSeg sends an empty string as @Dp.
            myCommand.Parameters.AddWithValue("@Dp", hdnSeg.Value);
            // A timeout of 0 means ADO.NET waits for the procedure with no time limit.
            myCommand.CommandTimeout = 0;
            SqlDataAdapter adap = new SqlDataAdapter();
            adap.SelectCommand = myCommand;
            // Fill opens the closed connection itself and closes it again when it finishes, so no
            // explicit Open is needed.
            adap.Fill(dtSlipData);
            
            // Binding here happens on every request, so later handlers in the same request replace
            // this data source instead of adding to it.
            gridStcokIssue.DataSource = dtSlipData;
            gridStcokIssue.DataBind();

           
        }
        // A missing session user id makes the page register a client SignOff() call. The rest of
        // the page still renders, because this only adds a script.
        if (HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        // Registered on every request under the key "heightL", so height() runs after each full
        // page render.
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");
        // The key check stops PageLoad() from being registered twice under "Today" if something
        // else has already added it during this request.
        if (!ClientScript.IsStartupScriptRegistered("Today"))
        {
            ClientScript.RegisterStartupScript(typeof(Page), "Today", "<script>PageLoad();</script>");
        }
    }

    /// <summary>
    /// Handles client-initiated grid callbacks. The parameter string picks the action: "s" turns
    /// the filter row on, and "All" clears any filter and reloads the rows. Any other value only
    /// clears hdnID.
    /// </summary>
    protected void gridStcokIssue_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
      
        // Clearing hdnID at the start of every callback means a later CustomJSProperties pass in
        // the same callback reports "4" unless a delete event sets the id again.
        hdnID.Value = "";



        // Turns on the filter row. The grid keeps its current data and filter expression.
        if (e.Parameters == "s")
        {
            gridStcokIssue.Settings.ShowFilterRow = true;
        }

        // Resets the grid to the unfiltered data for the current segment.
        if (e.Parameters == "All")
        {
            // Removes any grid-side filter before rebinding, so the rows loaded next show in full.
            gridStcokIssue.FilterExpression = string.Empty;

  
           
            DataTable SlipData = new DataTable();

            using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
            {
                SqlCommand myCommand = new SqlCommand();

                myCommand.Connection = myConnection;
                myCommand.CommandText = "[DpStockUsageFetch]";

                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.AddWithValue("@Dp", hdnSeg.Value);
                myCommand.CommandTimeout = 0;
                SqlDataAdapter adap = new SqlDataAdapter();
                adap.SelectCommand = myCommand;
                adap.Fill(SlipData);


                // The freshly loaded table is also kept in ViewState under "SlipData", the same
                // key the filter and delete handlers overwrite with their results.
                this.ViewState["SlipData"] = SlipData;
            }

            gridStcokIssue.DataSource = SlipData;
            gridStcokIssue.DataBind();

        }

    }

    /// <summary>
    /// Fills client-side properties when the grid renders. It reports in cpEND whether the row
    /// whose key is in hdnID still exists in Trans_DpSlipsIssued: "2" if it does, "3" if it does
    /// not or the id is not a whole number, and "4" if hdnID is empty.
    /// </summary>
    protected void gridStcokIssue_CustomJSProperties(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewClientJSPropertiesEventArgs e)
    {
        DataTable AccountNoToDelete = new DataTable();

        // The whole check runs only when the grid's confirm-delete text equals this exact string,
        // including its three question marks. Any other text leaves cpEND unset.
        if (((ASPxGridView)sender).SettingsText.ConfirmDelete == "Do You Want To Delete This Record ???")
        {
            if (hdnID.Value != "")
            {
                long idToCheck;
                // A non-numeric hdnID fails TryParse, so no query runs and the table keeps zero
                // rows. For example, "abc" leads to cpEND "3".
                if (long.TryParse(hdnID.Value, out idToCheck))
                {
                    // Only the parsed long is put into the condition text, so the value in the
                    // WHERE clause is always a plain number.
                    AccountNoToDelete = oDBEngine.GetDataTable("Trans_DpSlipsIssued", "DpSlipsIssued_ID", "DpSlipsIssued_ID=" + idToCheck.ToString() + "");
                }

                // A row count above zero means the record with that id is still in the table after
                // the delete attempt.
                if (AccountNoToDelete.Rows.Count > 0)
                {


                    // "2": the row is still present.
                    e.Properties["cpEND"] = "2";
                   
                }
                else
                {
                    // "3": no row was found for the id, or the id could not be parsed.
                    e.Properties["cpEND"] = "3";
                }

            }
            else
            {
                // "4": no id was recorded by a delete in this request. hdnID is set to empty again
                // here, though it was already empty.
                e.Properties["cpEND"] = "4";
                hdnID.Value = ""; 
            }
        } 
    }

    /// <summary>
    /// Runs after the grid reports a deleted row and copies that row's DpSlipsIssued_ID into hdnID,
    /// so CustomJSProperties can look it up when the grid renders.
    /// </summary>
    protected void gridStcokIssue_RowDeleted(object sender, DevExpress.Web.Data.ASPxDataDeletedEventArgs e)
    {
        // e.Values must contain DpSlipsIssued_ID. If the entry is missing or null, the ToString
        // call throws before any branch runs.
        string ID = e.Values["DpSlipsIssued_ID"].ToString();
        // All three branches store the same id. For example, AffectedRecords 1, -1 or 0 each set
        // hdnID to the key, and any other negative count leaves hdnID as it was.
        if (e.AffectedRecords > 0)
        {
            hdnID.Value = ID;
            return;
        }
        else if (e.AffectedRecords == -1)
        {
            hdnID.Value = ID;
            return;
        }
        else if (e.AffectedRecords == 0)
        {
            hdnID.Value = ID;
        }
    }

    /// <summary>
    /// Takes over the grid's column auto-filter. It picks a branch by the column's edit-form
    /// caption, runs a segment-limited query with the typed value, binds the result, and then sets
    /// e.Criteria to null so the grid does not filter that data a second time.
    /// </summary>
    protected void gridStcokIssue_ProcessColumnAutoFilter(object sender, ASPxGridViewAutoFilterEventArgs e)
    {
         
        string strFilterExpr = "";
        // Drops the previously stored "SlipData" table before the filtered result replaces it.
        this.ViewState["SlipData"] = null;
         CbpBankBalance.EnableViewState = true;



        // With no segment in hdnSeg, no branch runs and the grid keeps the rows bound in
        // Page_Load.
        if (hdnSeg.Value != "")
        {
            DataTable DtFilter = new DataTable();
            // Doubles each single quote so the segment can sit inside the quoted SQL literals
            // below. For example, a segment of O'X becomes O''X.
            string segment = hdnSeg.Value.Replace("'", "''");
            // The typed text is wrapped for a contains-style LIKE. For example, typing 1234 gives
            // the parameter value %1234%, which matches 1234 anywhere in the column. Every branch
            // except Issue Date uses this parameter.
            SqlParameter[] Filter = { new SqlParameter("@Filter", "%" + e.Value + "%") };
            // Only one caption can match, so at most one query runs per filter event. A column
            // with an unmatched caption keeps its criteria, and the grid filters the Page_Load
            // data itself.
            if (e.Column.EditFormCaption.ToString() == "Account")
            {
                if (e.Criteria != null)
                {
                    // The column's field name is put inside brackets and compared with the @Filter
                    // parameter. The field must be a real table column here, because the condition
                    // runs against Trans_DpSlipsIssued directly.
                    strFilterExpr = "[" + e.Column.FieldName + "] like @Filter";



                    // The select list rebuilds the grid's columns. The holder name comes from the
                    // client master table chosen by the segment value, the numeric slip type
                    // becomes its label through a CASE, POA 'Y' becomes Yes and anything else No,
                    // and the issue date is formatted with style 106. Rows are limited to DP ids
                    // whose exchange membership type equals the segment. Only this branch also
                    // sorts by the slip type label before the date.
                    DtFilter = oDBEngine.GetDataTable("Trans_DpSlipsIssued", @"DpSlipsIssued_ID,DpSlipsIssued_DPID,DpSlipsIssued_BenID,case when '" + segment + @"'= 'CDSL' then (select CdslClients_FirstHolderName from Master_CdslClients where right(CdslClients_BOID,8)=DpSlipsIssued_BenID) when '" + segment + @"' = 'NSDL' 
                                           then (select NsdlClients_BenFirstHolderName from Master_NsdlClients where NsdlClients_BenAccountID = DpSlipsIssued_BenID and NsdlClients_DPID = DpSlipsIssued_DPID) 
                                           end as benName,DpSlipsIssued_SlipType,case when DpSlipsIssued_SlipType=1 then 'Combined Instruction Slips' when DpSlipsIssued_SlipType=2 then 'Combined Instruction Slips (CM)' 
                                           when DpSlipsIssued_SlipType=3 then 'Inter-Settlement' when DpSlipsIssued_SlipType=4 then 'Delivery out [CM-Payin]' 
                                           when DpSlipsIssued_SlipType=5 then 'Delivery Out [CM Payout]' when   DpSlipsIssued_SlipType=6 then 'Pool-To-Pool Transfers' 
                                           when   DpSlipsIssued_SlipType=7 then 'On Market' when   DpSlipsIssued_SlipType=8 then 'Off Market' when   DpSlipsIssued_SlipType=9 then 'Inter-Depository' when   DpSlipsIssued_SlipType=10 then 'Pledge & Hypothecation' 
                                            when   DpSlipsIssued_SlipType=11 then 'SLB Instructions' when   DpSlipsIssued_SlipType=12 then 'Demat Request Forms' when   DpSlipsIssued_SlipType=13 
                                            then 'Remat Request Forms' when DpSlipsIssued_SlipType=100 then 'Delivery Instruction [On/Off Mkt]' end as strDpSlipsIssued_SlipType, DpSlipsIssued_SlipFrom,DpSlipsIssued_SlipTo,case when DpSlipsIssued_ForPOA='Y' then 'Yes' else 'No' end as DpSlipsIssued_ForPOA,Convert(varchar(20),DpSlipsUsage_IssueDate,106) as DpSlipsUsage_IssueDate,DpSlipsIssued_TotalBooks ", @"DpSlipsIssued_DPID in (Select exch_tmcode from tbl_master_companyExchange where exch_membershiptype='" + segment + "') AND " + strFilterExpr + "", "strDpSlipsIssued_SlipType,Convert(datetime,DpSlipsUsage_IssueDate,106) DESC", Filter);

                  

                  

                    // Binding null first empties the grid, then the filtered table is bound.
                    gridStcokIssue.DataSource = null;
                    gridStcokIssue.DataBind();

                    gridStcokIssue.DataSource = DtFilter;
                    gridStcokIssue.DataBind();


                    // The filtered result replaces the "SlipData" entry in ViewState. Each later
                    // branch does the same with its own result.
                    this.ViewState["SlipData"] = DtFilter;
                }

                // Criteria are cleared whether or not a query ran, so a cleared filter (null
                // criteria) leaves the Page_Load data unfiltered by the grid.
                e.Criteria = null;

            }

            // The label shown for slip type is a computed alias, which SQL cannot use in a WHERE
            // clause. So this branch applies the LIKE to a copy of the CASE expression itself.
            if (e.Column.EditFormCaption.ToString() == "Slip Type")
            {
                string[] SplitToGetOp = null;

                if (e.Criteria != null)
                {
                    strFilterExpr = "[" + e.Column.FieldName + "] like @Filter";
                    // Keeps only the operator part. For example, "[strDpSlipsIssued_SlipType] like
                    // @Filter" splits on ']' into "[strDpSlipsIssued_SlipType" and " like
                    // @Filter", and the second piece is kept.
                    SplitToGetOp = strFilterExpr.Split(']');
                    strFilterExpr = SplitToGetOp[1].ToString();


                    // The condition repeats the same CASE mapping as the select list and appends "
                    // like @Filter". This matches against the label text, so typing Market finds
                    // both the On Market and Off Market rows.
                    DtFilter = oDBEngine.GetDataTable("Trans_DpSlipsIssued", @"DpSlipsIssued_ID,DpSlipsIssued_DPID,DpSlipsIssued_BenID,case when '" + segment + @"'= 'CDSL' then (select CdslClients_FirstHolderName from Master_CdslClients where right(CdslClients_BOID,8)=DpSlipsIssued_BenID) when '" + segment + @"' = 'NSDL' 
                                           then (select NsdlClients_BenFirstHolderName from Master_NsdlClients where NsdlClients_BenAccountID = DpSlipsIssued_BenID and NsdlClients_DPID = DpSlipsIssued_DPID) 
                                           end as benName,DpSlipsIssued_SlipType,case when DpSlipsIssued_SlipType=1 then 'Combined Instruction Slips' when DpSlipsIssued_SlipType=2 then 'Combined Instruction Slips (CM)' 
                                           when DpSlipsIssued_SlipType=3 then 'Inter-Settlement' when DpSlipsIssued_SlipType=4 then 'Delivery out [CM-Payin]' 
                                           when DpSlipsIssued_SlipType=5 then 'Delivery Out [CM Payout]' when   DpSlipsIssued_SlipType=6 then 'Pool-To-Pool Transfers' 
                                           when   DpSlipsIssued_SlipType=7 then 'On Market' when   DpSlipsIssued_SlipType=8 then 'Off Market' when   DpSlipsIssued_SlipType=9 then 'Inter-Depository' when   DpSlipsIssued_SlipType=10 then 'Pledge & Hypothecation' 
                                            when   DpSlipsIssued_SlipType=11 then 'SLB Instructions' when   DpSlipsIssued_SlipType=12 then 'Demat Request Forms' when   DpSlipsIssued_SlipType=13 
                                            then 'Remat Request Forms' when DpSlipsIssued_SlipType=100 then 'Delivery Instruction [On/Off Mkt]' end as strDpSlipsIssued_SlipType, DpSlipsIssued_SlipFrom,DpSlipsIssued_SlipTo,case when DpSlipsIssued_ForPOA='Y' then 'Yes' else 'No' end as DpSlipsIssued_ForPOA,Convert(varchar(20),DpSlipsUsage_IssueDate,106) as DpSlipsUsage_IssueDate,DpSlipsIssued_TotalBooks ", @"DpSlipsIssued_DPID in (Select exch_tmcode from tbl_master_companyExchange where exch_membershiptype='" + segment + "') AND (case when DpSlipsIssued_SlipType=1 then 'Combined Instruction Slips' when DpSlipsIssued_SlipType=2 then 'Combined Instruction Slips (CM)' when DpSlipsIssued_SlipType=3 then 'Inter-Settlement' when DpSlipsIssued_SlipType=4 then 'Delivery out [CM-Payin]' when DpSlipsIssued_SlipType=5 then 'Delivery Out [CM Payout]' when   DpSlipsIssued_SlipType=6 then 'Pool-To-Pool Transfers' when   DpSlipsIssued_SlipType=7 then 'On Market' when   DpSlipsIssued_SlipType=8 then 'Off Market' when   DpSlipsIssued_SlipType=9 then 'Inter-Depository' when   DpSlipsIssued_SlipType=10 then 'Pledge & Hypothecation'  when   DpSlipsIssued_SlipType=11 then 'SLB Instructions' when   DpSlipsIssued_SlipType=12 then 'Demat Request Forms' when   DpSlipsIssued_SlipType=13 then 'Remat Request Forms' when DpSlipsIssued_SlipType=100 then 'Delivery Instruction [On/Off Mkt]' end)" + strFilterExpr + "", "Convert(datetime,DpSlipsUsage_IssueDate,106) DESC", Filter);
                  
                  

                    gridStcokIssue.DataSource = DtFilter;
                    gridStcokIssue.DataBind();
                   
                    this.ViewState["SlipData"] = DtFilter;
                  
                    
                }


                e.Criteria = null;

            }
            // The holder name is also a computed alias, and here it is filtered after the query is
            // wrapped as a derived table.
            if (e.Column.EditFormCaption.ToString() == "Name")
            {
                string[] SplitToGetOp = null;
               
                if (e.Criteria != null)
                {
                    strFilterExpr = "[" + e.Column.FieldName + "] like @Filter";
                    SplitToGetOp = strFilterExpr.Split(']');
                    // As in the slip type branch, only " like @Filter" is kept, and it is then
                    // appended to t1.benName.
                    strFilterExpr = SplitToGetOp[1].ToString();

                    // The column text opens "* from ( select …" and the condition closes it with
                    // ") as t1 where t1.benName like @Filter". The whole per-row query becomes t1,
                    // so the looked-up name can be compared once it has been computed.
                    DtFilter = oDBEngine.GetDataTable("Trans_DpSlipsIssued", @" * from ( select DpSlipsIssued_ID,DpSlipsIssued_DPID,DpSlipsIssued_BenID,case when '" + segment + @"'= 'CDSL' then (select CdslClients_FirstHolderName from Master_CdslClients where right(CdslClients_BOID,8)=DpSlipsIssued_BenID) when '" + segment + @"' = 'NSDL' 
                                           then (select NsdlClients_BenFirstHolderName from Master_NsdlClients where NsdlClients_BenAccountID = DpSlipsIssued_BenID and NsdlClients_DPID = DpSlipsIssued_DPID) 
                                           end as benName,DpSlipsIssued_SlipType,case when DpSlipsIssued_SlipType=1 then 'Combined Instruction Slips' when DpSlipsIssued_SlipType=2 then 'Combined Instruction Slips (CM)' 
                                           when DpSlipsIssued_SlipType=3 then 'Inter-Settlement' when DpSlipsIssued_SlipType=4 then 'Delivery out [CM-Payin]' 
                                           when DpSlipsIssued_SlipType=5 then 'Delivery Out [CM Payout]' when   DpSlipsIssued_SlipType=6 then 'Pool-To-Pool Transfers' 
                                           when   DpSlipsIssued_SlipType=7 then 'On Market' when   DpSlipsIssued_SlipType=8 then 'Off Market' when   DpSlipsIssued_SlipType=9 then 'Inter-Depository' when   DpSlipsIssued_SlipType=10 then 'Pledge & Hypothecation' 
                                            when   DpSlipsIssued_SlipType=11 then 'SLB Instructions' when   DpSlipsIssued_SlipType=12 then 'Demat Request Forms' when   DpSlipsIssued_SlipType=13 
                                            then 'Remat Request Forms' when DpSlipsIssued_SlipType=100 then 'Delivery Instruction [On/Off Mkt]' end as strDpSlipsIssued_SlipType, DpSlipsIssued_SlipFrom,DpSlipsIssued_SlipTo,case when DpSlipsIssued_ForPOA='Y' then 'Yes' else 'No' end as DpSlipsIssued_ForPOA,Convert(varchar(20),DpSlipsUsage_IssueDate,106) as DpSlipsUsage_IssueDate,DpSlipsIssued_TotalBooks ", @"DpSlipsIssued_DPID in (Select exch_tmcode from tbl_master_companyExchange where exch_membershiptype='" + segment + "') ) as t1 where t1.benName " + strFilterExpr + "", "Convert(datetime,DpSlipsUsage_IssueDate,106) DESC", Filter);
                  
                  
                    

                    gridStcokIssue.DataSource = DtFilter;
                    gridStcokIssue.DataBind();
                  
                    this.ViewState["SlipData"] = DtFilter;
                   

                }

                e.Criteria = null;
            }

            // Filters the starting slip number with a LIKE on the column itself, so typed digits
            // can match part of the number.
            if (e.Column.EditFormCaption.ToString() == "Slip From")
            {
                if (e.Criteria != null)
                {
                    strFilterExpr = "[" + e.Column.FieldName + "] like @Filter";



                    // This uses the same select list and segment limit as the Account branch,
                    // sorted by the issue date only, newest first.
                    DtFilter = oDBEngine.GetDataTable("Trans_DpSlipsIssued", @"DpSlipsIssued_ID,DpSlipsIssued_DPID,DpSlipsIssued_BenID,case when '" + segment + @"'= 'CDSL' then (select CdslClients_FirstHolderName from Master_CdslClients where right(CdslClients_BOID,8)=DpSlipsIssued_BenID) when '" + segment + @"' = 'NSDL' 
                                           then (select NsdlClients_BenFirstHolderName from Master_NsdlClients where NsdlClients_BenAccountID = DpSlipsIssued_BenID and NsdlClients_DPID = DpSlipsIssued_DPID) 
                                           end as benName,DpSlipsIssued_SlipType,case when DpSlipsIssued_SlipType=1 then 'Combined Instruction Slips' when DpSlipsIssued_SlipType=2 then 'Combined Instruction Slips (CM)' 
                                           when DpSlipsIssued_SlipType=3 then 'Inter-Settlement' when DpSlipsIssued_SlipType=4 then 'Delivery out [CM-Payin]' 
                                           when DpSlipsIssued_SlipType=5 then 'Delivery Out [CM Payout]' when   DpSlipsIssued_SlipType=6 then 'Pool-To-Pool Transfers' 
                                           when   DpSlipsIssued_SlipType=7 then 'On Market' when   DpSlipsIssued_SlipType=8 then 'Off Market' when   DpSlipsIssued_SlipType=9 then 'Inter-Depository' when   DpSlipsIssued_SlipType=10 then 'Pledge & Hypothecation' 
                                            when   DpSlipsIssued_SlipType=11 then 'SLB Instructions' when   DpSlipsIssued_SlipType=12 then 'Demat Request Forms' when   DpSlipsIssued_SlipType=13 
                                            then 'Remat Request Forms' when DpSlipsIssued_SlipType=100 then 'Delivery Instruction [On/Off Mkt]' end as strDpSlipsIssued_SlipType, DpSlipsIssued_SlipFrom,DpSlipsIssued_SlipTo,
                                            case when DpSlipsIssued_ForPOA='Y' then 'Yes' else 'No' 
                                            end as DpSlipsIssued_ForPOA,Convert(varchar(20),DpSlipsUsage_IssueDate,106) as DpSlipsUsage_IssueDate,DpSlipsIssued_TotalBooks ", @"DpSlipsIssued_DPID in (Select exch_tmcode from tbl_master_companyExchange where exch_membershiptype='" + segment + "') AND " + strFilterExpr + " ", "Convert(datetime,DpSlipsUsage_IssueDate,106) DESC", Filter);

                    
                    gridStcokIssue.DataSource = DtFilter;
                    gridStcokIssue.DataBind();
                   
                    this.ViewState["SlipData"] = DtFilter;

                }

                e.Criteria = null;

            }
            // Filters the ending slip number in the same way as Slip From.
            if (e.Column.EditFormCaption.ToString() == "Slip To")
            {
                if (e.Criteria != null)
                {
                    strFilterExpr = "[" + e.Column.FieldName + "] like @Filter";



                    DtFilter = oDBEngine.GetDataTable("Trans_DpSlipsIssued", @"DpSlipsIssued_ID,DpSlipsIssued_DPID,DpSlipsIssued_BenID,case when '" + segment + @"'= 'CDSL' then (select CdslClients_FirstHolderName from Master_CdslClients where right(CdslClients_BOID,8)=DpSlipsIssued_BenID) when '" + segment + @"' = 'NSDL' 
                                           then (select NsdlClients_BenFirstHolderName from Master_NsdlClients where NsdlClients_BenAccountID = DpSlipsIssued_BenID and NsdlClients_DPID = DpSlipsIssued_DPID) 
                                           end as benName,DpSlipsIssued_SlipType,case when DpSlipsIssued_SlipType=1 then 'Combined Instruction Slips' when DpSlipsIssued_SlipType=2 then 'Combined Instruction Slips (CM)' 
                                           when DpSlipsIssued_SlipType=3 then 'Inter-Settlement' when DpSlipsIssued_SlipType=4 then 'Delivery out [CM-Payin]' 
                                           when DpSlipsIssued_SlipType=5 then 'Delivery Out [CM Payout]' when   DpSlipsIssued_SlipType=6 then 'Pool-To-Pool Transfers' 
                                           when   DpSlipsIssued_SlipType=7 then 'On Market' when   DpSlipsIssued_SlipType=8 then 'Off Market' when   DpSlipsIssued_SlipType=9 then 'Inter-Depository' when   DpSlipsIssued_SlipType=10 then 'Pledge & Hypothecation' 
                                            when   DpSlipsIssued_SlipType=11 then 'SLB Instructions' when   DpSlipsIssued_SlipType=12 then 'Demat Request Forms' when   DpSlipsIssued_SlipType=13 
                                            then 'Remat Request Forms' when DpSlipsIssued_SlipType=100 then 'Delivery Instruction [On/Off Mkt]' end as strDpSlipsIssued_SlipType, DpSlipsIssued_SlipFrom,DpSlipsIssued_SlipTo,
                                            case when DpSlipsIssued_ForPOA='Y' then 'Yes' else 'No' 
                                            end as DpSlipsIssued_ForPOA,Convert(varchar(20),DpSlipsUsage_IssueDate,106) as DpSlipsUsage_IssueDate,DpSlipsIssued_TotalBooks ", @"DpSlipsIssued_DPID in (Select exch_tmcode from tbl_master_companyExchange where exch_membershiptype='" + segment + "') AND " + strFilterExpr + " ", "Convert(datetime,DpSlipsUsage_IssueDate,106) DESC", Filter);

                    
                    gridStcokIssue.DataSource = DtFilter;
                    gridStcokIssue.DataBind();
                   
                    this.ViewState["SlipData"] = DtFilter;

                }

                e.Criteria = null;

            }

            // The number of books is matched as text through LIKE. For example, typing 2 also
            // matches 12 and 20.
            if (e.Column.EditFormCaption.ToString() == "Total Books")
            {
                if (e.Criteria != null)
                {
                    strFilterExpr = "[" + e.Column.FieldName + "] like @Filter";



                    DtFilter = oDBEngine.GetDataTable("Trans_DpSlipsIssued", @"DpSlipsIssued_ID,DpSlipsIssued_DPID,DpSlipsIssued_BenID,case when '" + segment + @"'= 'CDSL' then (select CdslClients_FirstHolderName from Master_CdslClients where right(CdslClients_BOID,8)=DpSlipsIssued_BenID) when '" + segment + @"' = 'NSDL' 
                                           then (select NsdlClients_BenFirstHolderName from Master_NsdlClients where NsdlClients_BenAccountID = DpSlipsIssued_BenID and NsdlClients_DPID = DpSlipsIssued_DPID) 
                                           end as benName,DpSlipsIssued_SlipType,case when DpSlipsIssued_SlipType=1 then 'Combined Instruction Slips' when DpSlipsIssued_SlipType=2 then 'Combined Instruction Slips (CM)' 
                                           when DpSlipsIssued_SlipType=3 then 'Inter-Settlement' when DpSlipsIssued_SlipType=4 then 'Delivery out [CM-Payin]' 
                                           when DpSlipsIssued_SlipType=5 then 'Delivery Out [CM Payout]' when   DpSlipsIssued_SlipType=6 then 'Pool-To-Pool Transfers' 
                                           when   DpSlipsIssued_SlipType=7 then 'On Market' when   DpSlipsIssued_SlipType=8 then 'Off Market' when   DpSlipsIssued_SlipType=9 then 'Inter-Depository' when   DpSlipsIssued_SlipType=10 then 'Pledge & Hypothecation' 
                                            when   DpSlipsIssued_SlipType=11 then 'SLB Instructions' when   DpSlipsIssued_SlipType=12 then 'Demat Request Forms' when   DpSlipsIssued_SlipType=13 
                                            then 'Remat Request Forms' when DpSlipsIssued_SlipType=100 then 'Delivery Instruction [On/Off Mkt]' end as strDpSlipsIssued_SlipType, DpSlipsIssued_SlipFrom,DpSlipsIssued_SlipTo,case when DpSlipsIssued_ForPOA='Y' then 'Yes' else 'No' end as DpSlipsIssued_ForPOA,Convert(varchar(20),DpSlipsUsage_IssueDate,106) as DpSlipsUsage_IssueDate,DpSlipsIssued_TotalBooks ", @"DpSlipsIssued_DPID in (Select exch_tmcode from tbl_master_companyExchange where exch_membershiptype='" + segment + "') AND " + strFilterExpr + " ", "Convert(datetime,DpSlipsUsage_IssueDate,106) DESC", Filter);

                  
                  
                    gridStcokIssue.DataSource = DtFilter;
                    gridStcokIssue.DataBind();
                  
                    this.ViewState["SlipData"] = DtFilter;

                }

                e.Criteria = null;

            }
            // The condition uses the column's field name in brackets, so the LIKE runs on the
            // stored column value, not on the Yes/No text built in the select list.
            if (e.Column.EditFormCaption.ToString() == "Used For POA")
            {
                if (e.Criteria != null)
                {
                    strFilterExpr = "[" + e.Column.FieldName + "] like @Filter";



                    DtFilter = oDBEngine.GetDataTable("Trans_DpSlipsIssued", @"DpSlipsIssued_ID,DpSlipsIssued_DPID,DpSlipsIssued_BenID,case when '" + segment + @"'= 'CDSL' then (select CdslClients_FirstHolderName from Master_CdslClients where right(CdslClients_BOID,8)=DpSlipsIssued_BenID) when '" + segment + @"' = 'NSDL' 
                                           then (select NsdlClients_BenFirstHolderName from Master_NsdlClients where NsdlClients_BenAccountID = DpSlipsIssued_BenID and NsdlClients_DPID = DpSlipsIssued_DPID) 
                                           end as benName,DpSlipsIssued_SlipType,case when DpSlipsIssued_SlipType=1 then 'Combined Instruction Slips' when DpSlipsIssued_SlipType=2 then 'Combined Instruction Slips (CM)' 
                                           when DpSlipsIssued_SlipType=3 then 'Inter-Settlement' when DpSlipsIssued_SlipType=4 then 'Delivery out [CM-Payin]' 
                                           when DpSlipsIssued_SlipType=5 then 'Delivery Out [CM Payout]' when   DpSlipsIssued_SlipType=6 then 'Pool-To-Pool Transfers' 
                                           when   DpSlipsIssued_SlipType=7 then 'On Market' when   DpSlipsIssued_SlipType=8 then 'Off Market' when   DpSlipsIssued_SlipType=9 then 'Inter-Depository' when   DpSlipsIssued_SlipType=10 then 'Pledge & Hypothecation' 
                                            when   DpSlipsIssued_SlipType=11 then 'SLB Instructions' when   DpSlipsIssued_SlipType=12 then 'Demat Request Forms' when   DpSlipsIssued_SlipType=13 
                                            then 'Remat Request Forms' when DpSlipsIssued_SlipType=100 then 'Delivery Instruction [On/Off Mkt]' end as strDpSlipsIssued_SlipType, DpSlipsIssued_SlipFrom,DpSlipsIssued_SlipTo,case when DpSlipsIssued_ForPOA='Y' then 'Yes' else 'No' end as DpSlipsIssued_ForPOA,Convert(varchar(20),DpSlipsUsage_IssueDate,106) as DpSlipsUsage_IssueDate,DpSlipsIssued_TotalBooks ", @"DpSlipsIssued_DPID in (Select exch_tmcode from tbl_master_companyExchange where exch_membershiptype='" + segment + "') AND " + strFilterExpr + " ", "Convert(datetime,DpSlipsUsage_IssueDate,106) DESC", Filter);

                    
                  
                    gridStcokIssue.DataSource = DtFilter;
                    gridStcokIssue.DataBind();
                  
                    this.ViewState["SlipData"] = DtFilter;

                }

                e.Criteria = null;

            }
            // The issue date is compared as a whole date, not with LIKE. The typed text is taken
            // from the grid's criteria, parsed as a date, and sent as @IssueDate.
            if (e.Column.EditFormCaption.ToString() == "Issue Date")
            {
                string[] SplitFirstHolder = null;
                string[] SpliVaalue = null;
              
                if (e.Criteria != null)
                {
                    // The grid's criteria text is used here instead of e.Value, and the code needs
                    // it to contain the value between '%' signs.
                    strFilterExpr = e.Criteria.ToString();

                    // The text between the first and second '%' is at index 1. Criteria text
                    // without any '%' makes index 1 fall outside the array, which throws.
                    SplitFirstHolder = strFilterExpr.Split('%');
                    string value = SplitFirstHolder[1];
                    // SplitFirstHolder already split on every '%', so this piece contains none,
                    // and the second split returns it whole.
                    SpliVaalue = value.Split('%');
                    strFilterExpr = SpliVaalue[0].ToString();

                    DateTime filterDate;
                    // DateTime.TryParse uses the server's current culture. A parsed date is
                    // rewritten as yyyy-MM-dd, and any text that does not parse turns into null.
                    strFilterExpr = DateTime.TryParse(strFilterExpr, out filterDate) ? filterDate.ToString("yyyy-MM-dd") : null;
                    // A null date is sent as DBNull.Value, because a plain null SqlParameter value
                    // would be treated as missing instead of SQL NULL.
                    SqlParameter[] IssueDate = { new SqlParameter("@IssueDate", (object)strFilterExpr ?? DBNull.Value) };



                    // Filters on DpSlipsUsage_IssueDate = @IssueDate with the separate IssueDate
                    // parameter array, so the contains-style @Filter is not passed to this query.
                    DtFilter = oDBEngine.GetDataTable("Trans_DpSlipsIssued", @"DpSlipsIssued_ID,DpSlipsIssued_DPID,DpSlipsIssued_BenID,case when '" + segment + @"'= 'CDSL' then (select CdslClients_FirstHolderName from Master_CdslClients where right(CdslClients_BOID,8)=DpSlipsIssued_BenID) when '" + segment + @"' = 'NSDL' 
                                           then (select NsdlClients_BenFirstHolderName from Master_NsdlClients where NsdlClients_BenAccountID = DpSlipsIssued_BenID and NsdlClients_DPID = DpSlipsIssued_DPID) 
                                           end as benName,DpSlipsIssued_SlipType,case when DpSlipsIssued_SlipType=1 then 'Combined Instruction Slips' when DpSlipsIssued_SlipType=2 then 'Combined Instruction Slips (CM)' 
                                           when DpSlipsIssued_SlipType=3 then 'Inter-Settlement' when DpSlipsIssued_SlipType=4 then 'Delivery out [CM-Payin]' 
                                           when DpSlipsIssued_SlipType=5 then 'Delivery Out [CM Payout]' when   DpSlipsIssued_SlipType=6 then 'Pool-To-Pool Transfers' 
                                           when   DpSlipsIssued_SlipType=7 then 'On Market' when   DpSlipsIssued_SlipType=8 then 'Off Market' when   DpSlipsIssued_SlipType=9 then 'Inter-Depository' when   DpSlipsIssued_SlipType=10 then 'Pledge & Hypothecation' 
                                            when   DpSlipsIssued_SlipType=11 then 'SLB Instructions' when   DpSlipsIssued_SlipType=12 then 'Demat Request Forms' when   DpSlipsIssued_SlipType=13 
                                            then 'Remat Request Forms' when DpSlipsIssued_SlipType=100 then 'Delivery Instruction [On/Off Mkt]' end as strDpSlipsIssued_SlipType, DpSlipsIssued_SlipFrom,DpSlipsIssued_SlipTo,case when DpSlipsIssued_ForPOA='Y' then 'Yes' else 'No' end as DpSlipsIssued_ForPOA,Convert(varchar(20),DpSlipsUsage_IssueDate,106) as DpSlipsUsage_IssueDate,DpSlipsIssued_TotalBooks ", @"DpSlipsIssued_DPID in (Select exch_tmcode from tbl_master_companyExchange where exch_membershiptype='" + segment + "') AND DpSlipsUsage_IssueDate=@IssueDate", "Convert(datetime,DpSlipsUsage_IssueDate,106) DESC", IssueDate);

                  
                  
                    gridStcokIssue.DataSource = DtFilter;
                    gridStcokIssue.DataBind();
                  
                    this.ViewState["SlipData"] = DtFilter;

                }

                // Cleared so the grid does not reapply its own date criteria to the data just
                // bound.
                e.Criteria = null;

            }

        }
       
        // Registered under the key "PageScript" after any filter branch, so height() runs again
        // once the grid's content may have changed size.
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>height();</script>");
      
    }

    /// <summary>
    /// Replaces the grid's built-in delete. It calls DpStockUsageDelete with the row key, passes
    /// the procedure's first returned cell to the client as cpReturnMsg, cancels the grid's own
    /// delete, and rebinds the refreshed rows.
    /// </summary>
    protected void gridStcokIssue_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // The message is reset first, so a delete that returns no rows sends no message left over
        // from an earlier call.
        gridStcokIssue.JSProperties["cpReturnMsg"] = null;

        // The grid's key field must be DpSlipsIssued_ID. A missing key throws before the procedure
        // is called.
        string IDKey = e.Keys["DpSlipsIssued_ID"].ToString();



        DataTable DT = new DataTable();

        // The three arrays are matched by index. Entry 0 holds the parameter name, its type code
        // "I" and the key value, and that is the only entry filled before the call.
        String[] paramName = new String[2];
        string[] paramType = new string[2];
        string[] paramValue = new string[2];

        //Set the Parameter Name.
        paramName[0] = "DpSlipsIssued_ID";
        paramValue[0] = IDKey;

        //Set the Type of Parameter.
        paramType[0] = "I";

        //Call the Procedure.
        DT = SQLProcedures.SelectProcedureArr("DpStockUsageDelete", paramName, paramType, paramValue);

        //Fetch the Value.
        if (DT.Rows.Count > 0)
        {
            // Only the first column of the first returned row becomes the client message. Any
            // other rows or columns are ignored.
            gridStcokIssue.JSProperties["cpReturnMsg"] = DT.Rows[0][0].ToString();
        }
        // Clear removes the rows but keeps the columns the delete call returned. The Fill below
        // then adds the fetch columns next to them in the same table.
        DT.Clear();

        // Setting Cancel stops the grid from running its own delete. The row is removed only by
        // the procedure call above, and the grid is then rebound by hand.
        e.Cancel = true;

        // This is the same segment fetch as Page_Load, repeated so the grid shows the table as it
        // is after the delete.
        using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myCommand.CommandText = "[DpStockUsageFetch]";
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Parameters.AddWithValue("@Dp", hdnSeg.Value);
            myCommand.CommandTimeout = 0;
            SqlDataAdapter adap = new SqlDataAdapter();
            adap.SelectCommand = myCommand;
            adap.Fill(DT);
            myCommand.Dispose();
            myConnection.Close();
        }
        // Binds the refreshed table. This replaces the data bound earlier in the request by
        // Page_Load.
        gridStcokIssue.DataSource = DT;
        gridStcokIssue.DataBind();

        // The post-delete table is stored under the same "SlipData" key the other handlers use.
        this.ViewState["SlipData"] = DT;


    }
}
