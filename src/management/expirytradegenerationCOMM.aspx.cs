/*
 * Drives an expiry trade generation screen with a futures path and an options path. The futures
 * path runs one stored procedure and only reports its status. The options path runs a procedure
 * that returns a status table and a position table, and caches the DataSet in
 * ViewState["dataset"]. Later postbacks read that cache to show the grid, check typed EXC and ASN
 * quantities, build the Excel export and send trades to an insert procedure as XML through
 * ViewState["dtINSERT"]. generateput must therefore run in an earlier request, or earlier in the
 * same one, before anything reads the cached DataSet.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxGridView.Export;
using DevExpress.Web.ASPxEditors;


public partial class management_expirytradegenerationCOMM : System.Web.UI.Page, System.Web.UI.ICallbackEventHandler
{
    /// <summary>
    /// Built from the same "DBConnectionDefault" setting that generatefut, generateput and
    /// PUT_INSERT use when they open their own SqlConnection.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]);
    Converter oconverter = new Converter();
    /// <summary>
    /// Shared working DataSet. generateput resets and refills it, and most other methods replace it
    /// with the copy cached in ViewState["dataset"].
    /// </summary>
    DataSet ds = new DataSet();
    /// <summary>
    /// Filled in EXPORTCREATE with the distinct PRODUCTID and SCRIPNAME pairs that drive the
    /// per-scrip grouping of the export.
    /// </summary>
    DataTable Distinctproduct = new DataTable();
    DataTable dt = new DataTable();
    DataTable dtExport = new DataTable();
    ExcelFile objExcel = new ExcelFile();
    /// <summary>
    /// Loaded from ViewState["dtINSERT"] in PUT_INSERT. Both btngeneratetrade_Click and
    /// generatetrade store that entry just before they call it.
    /// </summary>
    DataTable dtINSERT = new DataTable();
    /// <summary>
    /// Set by RaiseCallbackEvent and returned by GetCallbackResult. ASP.NET calls both in the same
    /// callback request, so the value never outlives the request. It stays null when the argument's
    /// prefix is not "Product".
    /// </summary>
    private string data;
    protected void Page_PreInit(Object sender, EventArgs e)
    {
        // The page access check runs only on the first GET, not on postbacks.
        if (!IsPostBack)
        {
            string path = System.Web.HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(path);
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {

        // A missing session user only queues the client SignOff script; the rest of Page_Load
        // still runs.
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        Page.ClientScript.RegisterStartupScript(this.GetType(), "pageload", "<script>Page_Load();</script>");


        // The date picker is initialised only on first load, so a date the user picked survives
        // postbacks.
        if (!IsPostBack)
        {


            date();


        }

        // The callback reference is rebuilt on every request so that the client function
        // CallServer exists after each render. It routes its argument to RaiseCallbackEvent and
        // its result to ReceiveServerData.
        String callbackReference = Page.ClientScript.GetCallbackEventReference(this, "arg", "ReceiveServerData", "context");

        String callbackScript = "function CallServer(arg, context)" +
            "{ " + callbackReference + ";}";
        Page.ClientScript.RegisterClientScriptBlock(this.GetType(),
            "CallServer", callbackScript, true);
    }

    private void date()
    {

        // The edit format comes from the converter and the initial value from the database date,
        // not from the web server clock.
        dtFor.EditFormatString = oconverter.GetDateFormat("Date");
        dtFor.Value = oDBEngine.GetDate();

    }

    /// <summary>
    /// Expects "Kind~item,item,..." where each item is "code-rest;value". A missing '~' or ';'
    /// makes the index access throw. Example: "Product~12-X;A,15-Y;B" gives strTemp "'12','15'" and
    /// data "Product~'12','15'", which is a quoted list of the codes before the first '-'.
    /// </summary>
    public void RaiseCallbackEvent(String eventArgument)
    {
        String strScripExpiry = eventArgument.ToString();

        String[] strSplitCommaStrScripExpiry = strScripExpiry.Split('~');

        String[] strSplitCommaStrScripExpiry1 = strSplitCommaStrScripExpiry[1].Split(',');

        String strTemp = "";
        String strTemp1 = "";
        for (int i = 0; i < strSplitCommaStrScripExpiry1.Length; i++)
        {

            String[] strSplitCommaStrScripExpiryTemp = strSplitCommaStrScripExpiry1[i].Split(';');
            String[] strSplitPipeStrScripExpiry = strSplitCommaStrScripExpiryTemp[0].Split('-');

            if (strTemp == "")
            {
                strTemp = "'" + strSplitPipeStrScripExpiry[0] + "'";
                strTemp1 = "'" + strSplitPipeStrScripExpiry[0] + "'" + ";" + strSplitCommaStrScripExpiryTemp[1];

            }
            else
            {
                strTemp = strTemp + ",'" + strSplitPipeStrScripExpiry[0] + "'";
                strTemp1 = strTemp1 + ",'" + strSplitPipeStrScripExpiry[0] + "'" + ";" + strSplitCommaStrScripExpiryTemp[1];
            }
        }

        // Only the "Product" kind produces a result; any other kind leaves data unset.
        if (strSplitCommaStrScripExpiry[0] == "Product")
        {
            data = "Product~" + strTemp;
        }


    }

    public String GetCallbackResult()
    {
        return data;
    }

    private void generatefut()
    {

        // Opens its own connection rather than going through oDBEngine, because it needs a stored
        // procedure command with typed parameters.
        string Connection = ConfigurationManager.AppSettings["DBConnectionDefault"];
        SqlConnection con = new SqlConnection(Connection);
        con.Open();
        SqlCommand cmd = new SqlCommand("[Sp_ExpiryTradeGenerationCOMM]", con);



        cmd.CommandType = CommandType.StoredProcedure;

        // usersegid must hold an integer string, or Convert.ToInt32 throws before the procedure
        // runs.
        cmd.Parameters.AddWithValue("@segment", Convert.ToInt32(Session["usersegid"].ToString()));
        cmd.Parameters.AddWithValue("@expirydate", dtFor.Value);
        cmd.Parameters.AddWithValue("@MasterSegment", HttpContext.Current.Session["ExchangeSegmentID"].ToString());
        cmd.Parameters.AddWithValue("@Companyid", Session["LastCompany"].ToString());
        cmd.Parameters.AddWithValue("@instrumenttype", "Fut");
        cmd.Parameters.AddWithValue("@Finyear", HttpContext.Current.Session["LastFinYear"].ToString());
        cmd.Parameters.AddWithValue("@creatuser", HttpContext.Current.Session["userid"].ToString());
        // LastSettNo must be at least eight characters. The first seven go to @Settno and the
        // eighth to @SettType; for example "20240011" gives "2024001" and "1". A shorter value
        // makes Substring throw.
        cmd.Parameters.AddWithValue("@Settno", Session["LastSettNo"].ToString().Substring(0, 7));
        cmd.Parameters.AddWithValue("@SettType", Session["LastSettNo"].ToString().Substring(7, 1));

        SqlDataAdapter da2 = new SqlDataAdapter();
        da2.SelectCommand = cmd;

        // A CommandTimeout of 0 makes ADO.NET wait for the procedure without limit.
        cmd.CommandTimeout = 0;
        // Reset drops the tables and schema from any earlier fill, so Tables[0] is always this
        // procedure's first result set.
        ds.Reset();
        da2.Fill(ds);
        con.Close();

        // The first row's status column decides the message: "1" means no rates exist for the
        // date, and any other value counts as success. When no rows come back, no message is
        // shown.
        if (ds.Tables[0].Rows.Count > 0)
        {
            if (ds.Tables[0].Rows[0]["status"].ToString() == "1")
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "futalert1", "futalert('Rates for this date does not exists !');", true);
                return;
            }

            ScriptManager.RegisterStartupScript(this, this.GetType(), "futalert2", "futalert('Generate Successfully !');", true);
        }
    }

    private void generateput()
    {
        // SqlDataAdapter.Fill opens the closed connection itself and closes it again, so this
        // method never calls Open. The using block disposes the connection.
        using (SqlConnection con = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            cmd.CommandText = "[ExpiryTradeGenerationOPTCommCurrency]";
            cmd.CommandType = CommandType.StoredProcedure;


            cmd.Parameters.AddWithValue("@segment", Session["usersegid"].ToString());
            cmd.Parameters.AddWithValue("@MasterSegment", HttpContext.Current.Session["ExchangeSegmentID"].ToString());
            cmd.Parameters.AddWithValue("@companyid", Session["LastCompany"].ToString());
            // The expiry date goes in as the trimmed string form of the picker value, whereas
            // generatefut passes the raw value object.
            cmd.Parameters.AddWithValue("@expirydate", dtFor.Value.ToString().Trim());
            cmd.Parameters.AddWithValue("@Finyear", HttpContext.Current.Session["LastFinYear"]);
            cmd.Parameters.AddWithValue("@GENERATETYPE", ddlgeneratetype.SelectedItem.Value.ToString().Trim());

            if (rdbunderlyingall.Checked == true)
            {
                cmd.Parameters.AddWithValue("@UNDERLYING", "ALL");
            }
            else
            {
                // The product list comes from a hidden field set on the client, not from
                // server-side state.
                cmd.Parameters.AddWithValue("@UNDERLYING", HiddenField_Product.Value);
            }
            // These three checks cover every case except neither box ticked. In that case no
            // @OPTIONTYPE parameter is added at all.
            if (chkopttypecall.Checked == true && chkopttypeput.Checked == true)
            {
                cmd.Parameters.AddWithValue("@OPTIONTYPE", "BOTH");
            }
            if (chkopttypecall.Checked == true && chkopttypeput.Checked == false)
            {
                cmd.Parameters.AddWithValue("@OPTIONTYPE", "CALL");
            }
            if (chkopttypecall.Checked == false && chkopttypeput.Checked == true)
            {
                cmd.Parameters.AddWithValue("@OPTIONTYPE", "PUT");
            }
            if (rdbExpiryAll.Checked == true)
            {
                cmd.Parameters.AddWithValue("@Expiry", "ALL");
            }
            else
            {
                // A specific expiry or scrip is read from hidden text boxes; the radio buttons
                // only choose between "ALL" and those values.
                cmd.Parameters.AddWithValue("@Expiry", txtExpiry_hidden.Text.ToString().Trim());
            }
            if (rdbScripAll.Checked == true)
            {
                cmd.Parameters.AddWithValue("@INSTRUMENT", "ALL");
            }
            else
            {
                cmd.Parameters.AddWithValue("@INSTRUMENT", txtScrip_hidden.Text.ToString().Trim());
            }

            SqlDataAdapter da2 = new SqlDataAdapter();
            da2.SelectCommand = cmd;

            cmd.CommandTimeout = 0;
            ds.Reset();
            da2.Fill(ds);
            da2.Dispose();
            // The whole DataSet is cached in ViewState, so later buttons and grid events reuse it
            // without running the procedure again.
            this.ViewState["dataset"] = ds;
            // Binding a null source clears rows shown for an earlier selection before the caller
            // decides whether to rebind.
            grdtrade.DataSource = null;
            grdtrade.DataBind();
            // An empty status table shows NORECORD(1). Callers then return silently when they see
            // the same empty table.
            if (ds.Tables[0].Rows.Count == 0)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "NORECORD3", "NORECORD(1);", true);
            }
        }
    }
    /// <summary>
    /// Builds the export table as plain strings, grouped by scrip. Each distinct product in table 1
    /// gets a heading row ("Scrip Name : name", UCC "Test"), followed by its client rows. Example:
    /// products P1 with two clients and P2 with one client give five rows: P1 heading, two clients,
    /// P2 heading, one client.
    /// </summary>
    private void EXPORTCREATE()
    {
        ds = (DataSet)this.ViewState["dataset"];

        DataTable dt = new DataTable();
        dt.Clear();
        dt.Columns.Add("Client Name", System.Type.GetType("System.String"));
        dt.Columns.Add("UCC", System.Type.GetType("System.String"));
        dt.Columns.Add("Open Buy Qty", System.Type.GetType("System.String"));
        dt.Columns.Add("Open Sell Qty", System.Type.GetType("System.String"));
        dt.Columns.Add("EXC Qty", System.Type.GetType("System.String"));
        dt.Columns.Add("ASN Qty", System.Type.GetType("System.String"));


        DataView DistinctSettlement = new DataView(ds.Tables[1]);

        Distinctproduct = DistinctSettlement.ToTable(true, "PRODUCTID", "SCRIPNAME");

        // cmbscrip is rebound only when products exist. With an empty table 1 it keeps its earlier
        // items, and the loop below uses those.
        if (Distinctproduct.Rows.Count > 0)
        {
            cmbscrip.Items.Clear();
            cmbscrip.DataSource = Distinctproduct;
            cmbscrip.DataValueField = "PRODUCTID";
            cmbscrip.DataTextField = "SCRIPNAME";
            cmbscrip.DataBind();
        }

        for (int i = 0; i < cmbscrip.Items.Count; i++)
        {
            DataRow dr = dt.NewRow();

            dr["Client Name"] = "Scrip Name : " + cmbscrip.Items[i].Text.ToString().Trim();
           

            dr["UCC"] = "Test";

            dt.Rows.Add(dr);

            DataView Rview = ds.Tables[1].DefaultView;
            // The filter reuses the DefaultView of table 1, so each pass replaces the previous
            // filter rather than narrowing it.
            Rview.RowFilter = "PRODUCTID='" + cmbscrip.Items[i].Value + "'";

            DataTable dtt = Rview.ToTable();

            for (int j = 0; j < dtt.Rows.Count; j++)
            {
                DataRow dr1 = dt.NewRow();

                dr1["Client Name"] = dtt.Rows[j]["CLIENTNAME"].ToString().Trim();
                dr1["UCC"] = dtt.Rows[j]["UCC"].ToString().Trim();

                // A null quantity leaves that export cell empty instead of showing a formatted
                // zero.
                if (dtt.Rows[j]["BUYQTY"] != DBNull.Value)
                {
                    dr1["Open Buy Qty"] = oconverter.formatmoneyinUs(Convert.ToDecimal(dtt.Rows[j]["BUYQTY"].ToString()));
                }
                if (dtt.Rows[j]["SELLQTY"] != DBNull.Value)
                {
                    dr1["Open Sell Qty"] = oconverter.formatmoneyinUs(Convert.ToDecimal(dtt.Rows[j]["SELLQTY"].ToString()));
                }
                if (dtt.Rows[j]["EXCQTY"] != DBNull.Value)
                {
                    dr1["EXC Qty"] = oconverter.formatmoneyinUs(Convert.ToDecimal(dtt.Rows[j]["EXCQTY"].ToString()));
                }
                if (dtt.Rows[j]["ASNQTY"] != DBNull.Value)
                {
                    dr1["ASN Qty"] = oconverter.formatmoneyinUs(Convert.ToDecimal(dtt.Rows[j]["ASNQTY"].ToString()));
                }


                dt.Rows.Add(dr1);
            }

        }


        DataTable dt2 = new DataTable();
        DataTable dtreportheader = new DataTable();
        DataTable dtreportfooter = new DataTable();



        // Single quotes in the company id are doubled before it is placed in the filter text. The
        // name lookup must return a row, or Rows[0] throws.
        DataTable dtNameUnder = oDBEngine.GetDataTable(
            "tbl_master_company",
            "cmp_Name",
            " cmp_internalId='" + Session["LastCompany"].ToString().Replace("'", "''") + "'");

        // The report header holds the company name, a title with the arranged date and three blank
        // spacer rows.
        dtreportheader.Columns.Add(new System.Data.DataColumn("Header", typeof(string)));
        DataRow drhr;

        drhr = dtreportheader.NewRow();
        drhr[0] = dtNameUnder.Rows[0][0].ToString();
        dtreportheader.Rows.Add(drhr);


        drhr = dtreportheader.NewRow();
        drhr[0] = "Expiry Trade Generation For:" + oconverter.ArrangeDate2(dtFor.Value.ToString());
        dtreportheader.Rows.Add(drhr);

        drhr = dtreportheader.NewRow();
        dtreportheader.Rows.Add(drhr);

        drhr = dtreportheader.NewRow();
        dtreportheader.Rows.Add(drhr);

        drhr = dtreportheader.NewRow();
        dtreportheader.Rows.Add(drhr);

        // The footer holds two blank rows followed by the end-of-report marker.
        dtreportfooter.Columns.Add(new System.Data.DataColumn("Footer", typeof(string)));
        DataRow drfr;

        drfr = dtreportfooter.NewRow();
        dtreportfooter.Rows.Add(drfr);

        drfr = dtreportfooter.NewRow();
        dtreportfooter.Rows.Add(drfr);

        drfr = dtreportfooter.NewRow();
        drfr[0] = "* * *  End Of Report * * *   ";
        dtreportfooter.Rows.Add(drfr);

        objExcel.ExportToExcelforExcel(dt, "Position Report", "Total", dtreportheader, dtreportfooter);

    }
    protected void btnGenerate_Click(object sender, EventArgs e)
    {
        // Only instrument type "0" runs the futures generation; any other value makes this button
        // do nothing.
        if (ddlInstruType.SelectedItem.Value.ToString().Trim() == "0")
        {
            generatefut();
        }
    }
    protected void btnexcelopen_Click(object sender, EventArgs e)
    {

        // Reruns the options procedure, then checks the fresh cache. An empty status table returns
        // without a message because generateput already showed NORECORD(1). Status "1" shows
        // NORECORD(2), and anything else calls display(1).
        generateput();



        ds = (DataSet)this.ViewState["dataset"];
        if (ds.Tables[0].Rows.Count == 0)
        {
            return;
        }
        if (ds.Tables[0].Rows[0]["status"].ToString() == "1")
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "NORECORD3", "NORECORD(2);", true);
            return;
        }
        ScriptManager.RegisterStartupScript(this, this.GetType(), "display1", "display(1);", true);
    }
    protected void btnclose_Click(object sender, EventArgs e)
    {
        EXPORTCREATE();
    }
    /// <summary>
    /// Sends every cached position row as it stands, with its original BUYQTY and SELLQTY, not the
    /// EXC and ASN values typed in the grid. generatetrade is the path that sends the typed values.
    /// </summary>
    protected void btngeneratetrade_Click(object sender, EventArgs e)
    {

        ds = (DataSet)this.ViewState["dataset"];

        DataTable dt = new DataTable();
        dt.Clear();

        dt.Columns.Add(new DataColumn("CLIENTID", typeof(string)));
        dt.Columns.Add(new DataColumn("PRODUCTID", typeof(string)));
        dt.Columns.Add(new DataColumn("BUYQTY", typeof(string)));
        dt.Columns.Add(new DataColumn("SELLQTY", typeof(string)));

        for (int i = 0; i < ds.Tables[1].Rows.Count; i++)
        {
            DataRow dr = dt.NewRow();

            dr["CLIENTID"] = ds.Tables[1].Rows[i]["CLIENTID"].ToString().Trim();

            dr["PRODUCTID"] = ds.Tables[1].Rows[i]["PRODUCTID"].ToString().Trim();

            // A null quantity becomes the string "00", so the XML sent by PUT_INSERT always
            // carries a value in both quantity columns.
            if (ds.Tables[1].Rows[i]["BUYQTY"] != DBNull.Value)
            {
                dr["BUYQTY"] = Convert.ToDecimal(ds.Tables[1].Rows[i]["BUYQTY"].ToString().Trim());
            }
            else
            {
                dr["BUYQTY"] = "00";
            }

            if (ds.Tables[1].Rows[i]["SELLQTY"] != DBNull.Value)
            {
                dr["SELLQTY"] = Convert.ToDecimal(ds.Tables[1].Rows[i]["SELLQTY"].ToString().Trim());
            }
            else
            {
                dr["SELLQTY"] = "00";
            }


            dt.Rows.Add(dr);
        }

        this.ViewState["dtINSERT"] = dt;

        PUT_INSERT();



    }
    protected void btncancel_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterStartupScript(this, GetType(), "NORECORD3", "NORECORD(3);", true);
    }
    private void PUT_INSERT()
    {
        dtINSERT = (DataTable)this.ViewState["dtINSERT"];

        int EXECUTE = 0;

        string TableXMl = oconverter.ConvertDataTableToXML(dtINSERT);

        string connection = ConfigurationManager.AppSettings["DBConnectionDefault"];
        SqlConnection con = new SqlConnection(connection);
        con.Open();
        SqlCommand cmd = new SqlCommand("[ExpiryTradeGenerationOPTCommCurrency_INSERT]", con);
        cmd.CommandType = CommandType.StoredProcedure;

        cmd.Parameters.AddWithValue("@TABLEReport", TableXMl);


        cmd.Parameters.AddWithValue("@segment", Convert.ToInt32(Session["usersegid"].ToString()));
        cmd.Parameters.AddWithValue("@MasterSegment", HttpContext.Current.Session["ExchangeSegmentID"].ToString());
        cmd.Parameters.AddWithValue("@Companyid", Session["LastCompany"].ToString());
        cmd.Parameters.AddWithValue("@Finyear", Session["LastFinYear"]);
        cmd.Parameters.AddWithValue("@creatuser", Session["userid"]);
        cmd.Parameters.AddWithValue("@Settno", Session["LastSettNo"].ToString().Substring(0, 7));
        cmd.Parameters.AddWithValue("@SettType", Session["LastSettNo"].ToString().Substring(7,1));
        cmd.Parameters.AddWithValue("@expirydate", dtFor.Value.ToString().Trim());
        // ExecuteNonQuery returns the number of affected rows, or -1 when the procedure reports
        // none. Only a positive count shows display(2); otherwise nothing is shown.
        EXECUTE = cmd.ExecuteNonQuery();
        con.Close();

        if (EXECUTE > 0)
        {
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "display2", "display(2);", true);
        }
    }
    /// <summary>
    /// Renders the options result: a date header, a scrip header, the formatted grid and the totals
    /// footer. It expects table 1 to have at least one row, because the scrip name comes from its
    /// first row only. btnShow_Click checks this before calling it.
    /// </summary>
    private void griddisplay()
    {


        // Totals are kept in ViewState so that footer() can redraw them on later TextChanged
        // postbacks without recomputing buy and sell.
        ViewState["SUMBUY"] = 0;
        ViewState["SUMSELL"] = 0;
        ViewState["SUMEXC"] = 0;
        ViewState["SUMASN"] = 0;

        ds = (DataSet)this.ViewState["dataset"];

        string strTable = string.Empty;




        string reportheader = "Report For : " + oconverter.ArrangeDate2(dtFor.Value.ToString());

        strTable = "<table width=\"100%\" border=" + Convert.ToChar(34) + "1" + Convert.ToChar(34) + " cellpadding=" + 0 + " cellspacing=" + 0 + " class=" + Convert.ToChar(34) + "gridcellleft" + Convert.ToChar(34) + ">";
        strTable = strTable + "<tr><td align=\"left\" colspan=5 style=\"color:Blue;\">" + reportheader + "</td></tr></table>";

        strTable += "<table><tr style=\"background-color:lavender ;text-align:left\">";
        strTable = strTable + "<td align=\"left\" colspan=5>Scrip Name :&nbsp;<b>" + ds.Tables[1].Rows[0]["SCRIPNAME"].ToString().Trim() + " </b></td></tr></table>";


        for (int i = 0; i < ds.Tables[1].Rows.Count; i++)
        {
            if (ds.Tables[1].Rows[i]["BUYQTY"] != DBNull.Value)
            {
                // BUYQTY and SELLQTY are replaced by their formatted text and then summed from
                // that text, so the formatting must still parse as a decimal. EXCQTY and ASNQTY
                // are summed first and formatted afterwards.
                ds.Tables[1].Rows[i]["BUYQTY"] = oconverter.getFormattedvalueWithounDecimalPlaceOriginalSign(Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[i]["BUYQTY"])));
                ViewState["SUMBUY"] = Convert.ToDecimal(ViewState["SUMBUY"].ToString()) + Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[i]["BUYQTY"]));
            }
            if (ds.Tables[1].Rows[i]["SELLQTY"] != DBNull.Value)
            {
                ds.Tables[1].Rows[i]["SELLQTY"] = oconverter.getFormattedvalueWithounDecimalPlaceOriginalSign(Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[i]["SELLQTY"])));
                ViewState["SUMSELL"] = Convert.ToDecimal(ViewState["SUMSELL"].ToString()) + Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[i]["SELLQTY"]));
            }
            if (ds.Tables[1].Rows[i]["EXCQTY"] != DBNull.Value)
            {
                ViewState["SUMEXC"] = Convert.ToDecimal(ViewState["SUMEXC"].ToString()) + Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[i]["EXCQTY"]));
                ds.Tables[1].Rows[i]["EXCQTY"] = oconverter.getFormattedvalueWithounDecimalPlaceOriginalSign(Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[i]["EXCQTY"])));
            }
            if (ds.Tables[1].Rows[i]["ASNQTY"] != DBNull.Value)
            {
                ViewState["SUMASN"] = Convert.ToDecimal(ViewState["SUMASN"].ToString()) + Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[i]["ASNQTY"]));
                ds.Tables[1].Rows[i]["ASNQTY"] = oconverter.getFormattedvalueWithounDecimalPlaceOriginalSign(Convert.ToDecimal(Convert.ToString(ds.Tables[1].Rows[i]["ASNQTY"])));
            }
        }

        display.InnerHtml = strTable;

        // The grid is bound before footer() runs, because footer() edits grdtrade.FooterRow, which
        // exists only after binding.
        grdtrade.DataSource = ds.Tables[1];
        grdtrade.DataBind();
        footer();

        ScriptManager.RegisterStartupScript(this, this.GetType(), "display3", "display(3);", true);
    }

    /// <summary>
    /// Follows the same checks as btnexcelopen_Click, and adds NORECORD(4) when the status passes
    /// but table 1 has no positions. Only then is the grid rendered.
    /// </summary>
    protected void btnShow_Click(object sender, EventArgs e)
    {

        generateput();



        ds = (DataSet)this.ViewState["dataset"];
        if (ds.Tables[0].Rows.Count == 0)
        {
            return;
        }
        if (ds.Tables[0].Rows[0]["status"].ToString() == "1")
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "NORECORD3", "NORECORD(2);", true);
            return;
        }
        if (ds.Tables[1].Rows.Count == 0)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "NORECORD4", "NORECORD(4);", true);
            return;
        }
        griddisplay();


    }
    /// <summary>
    /// Finds the grid row from the text box's ClientID. The second '_' segment, minus its first
    /// three characters, is the row number. Example: "grdtrade_ctl05_txtEXCQTY" gives "ctl05", then
    /// 5, then Rows[3]. The offset of 2 maps the first data row, ctl02, to index 0. This only works
    /// when the grid's ClientID has no extra '_' segments before the row part.
    /// </summary>
    protected void txtEXCQTY_TextChanged(object sender, EventArgs e)
    {
        String mySenderValue = ((TextBox)sender).Text.ToString();
        string strmy = ((TextBox)sender).ClientID;

        String[] strSplitEXC = strmy.Split('_');

        String strmy1 = strSplitEXC[1].ToString();

        int RowIndex = Convert.ToInt32(strmy1.Substring(3));

        int myintcol = Convert.ToInt32(strmy1.Substring(3, 1));
       
        Label BUYQTY = (Label)grdtrade.Rows[RowIndex - 2].FindControl("lblBUYQTY");
        TextBox ASNQTY = (TextBox)grdtrade.Rows[RowIndex - 2].FindControl("txtASNQTY");

        decimal EXCQTYValue;
        // Empty input counts as 0. Non-numeric input shows a message, redraws the footer with the
        // stored totals and stops.
        if (!decimal.TryParse(mySenderValue.Trim() == "" ? "0" : mySenderValue, out EXCQTYValue))
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "tabindexset", "tabindexset('" + strmy + "','EXC Quantity Must Be A Number!!');", true);
            footer();
            return;
        }
        // The two checks below are complementary, so exactly one runs. Too large a value only
        // shows a message and keeps the stored totals. A valid value recalculates the EXC and ASN
        // totals from every row. The label text must parse as a decimal.
        if (EXCQTYValue > Convert.ToDecimal(BUYQTY.Text))
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "tabindexset", "tabindexset('" + strmy + "','EXC Quantity Can Not Be Greater Than Open Buy Qty!!');", true);
            footer();
        }

        if (EXCQTYValue <= Convert.ToDecimal(BUYQTY.Text))
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "display3", "display(3);", true);
            footer_display();
        }
        // Runs in both branches and reformats this row's ASN box whenever it holds text.
        if (ASNQTY.Text.ToString().Trim() != "")
        {
            ASNQTY.Text = oconverter.getFormattedvalueWithounDecimalPlaceOriginalSign(Convert.ToDecimal(ASNQTY.Text.ToString().Trim()));
        }

    }

    /// <summary>
    /// Mirrors txtEXCQTY_TextChanged with ASN checked against the row's open sell quantity. The
    /// same ClientID rule and offset of 2 locate the row, but this handler does not reformat the
    /// other box.
    /// </summary>
    protected void txtASNQTY_TextChanged(object sender, EventArgs e)
    {
        String mySenderValue = ((TextBox)sender).Text.ToString();
        string strmy = ((TextBox)sender).ClientID;

        String[] strSplitEXC = strmy.Split('_');

        String strmy1 = strSplitEXC[1].ToString();

        int RowIndex = Convert.ToInt32(strmy1.Substring(3));

        int myintcol = Convert.ToInt32(strmy1.Substring(3, 1));




        Label SELLQTY = (Label)grdtrade.Rows[RowIndex - 2].FindControl("lblSELLQTY");

        decimal ASNQTYValue;
        if (!decimal.TryParse(mySenderValue.Trim() == "" ? "0" : mySenderValue, out ASNQTYValue))
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "tabindexset", "tabindexset('" + strmy + "','ASN Quantity Must Be A Number!!');", true);
            footer();
            return;
        }
        if (ASNQTYValue > Convert.ToDecimal(SELLQTY.Text))
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "tabindexset", "tabindexset('" + strmy + "','ASN Quantity Can Not Be Greater Than Open Sell Qty!!');", true);
            footer();
        }

        if (ASNQTYValue <= Convert.ToDecimal(SELLQTY.Text))
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "display3", "display(3);", true);
            footer_display();
        }
    }

    /// <summary>
    /// Runs on every row creation, including rebuilds from ViewState on postback, so the cached
    /// DataSet must exist by then. DataItemIndex indexes table 1 directly because the grid is bound
    /// to that table.
    /// </summary>
    protected void grdtrade_RowCreated(object sender, GridViewRowEventArgs e)
    {
        ds = (DataSet)this.ViewState["dataset"];
        GridViewRow row = e.Row;
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            TextBox EXCQTY = (TextBox)row.FindControl("txtEXCQTY");
            TextBox ASNQTY = (TextBox)row.FindControl("txtASNQTY");

            int i = row.DataItemIndex;
            // A non-null EXCQTY enables only the EXC box, and a non-null ASNQTY enables only the
            // ASN box. When both are non-null the ASN check runs last and wins. When both are
            // null, both boxes keep their markup setting.
            if (ds.Tables[1].Rows[i]["EXCQTY"] != DBNull.Value)
            {
                EXCQTY.Enabled = true;
                ASNQTY.Enabled = false;
            }

            if (ds.Tables[1].Rows[i]["ASNQTY"] != DBNull.Value)
            {
                EXCQTY.Enabled = false;
                ASNQTY.Enabled = true;
            }
        }
    }

    protected void btntradeinsert1_Click(object sender, EventArgs e)
    {

        generatetrade();

    }
    protected void btntradeinsert2_Click(object sender, EventArgs e)
    {
        generatetrade();
    }

    protected void btncancel1_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterStartupScript(this, GetType(), "filter", "Filter();", true);
    }
    protected void btncancel2_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterStartupScript(this, GetType(), "filter", "Filter();", true);
    }

    /// <summary>
    /// Reads the current grid rather than the cache. Each row's EXC text becomes BUYQTY and its ASN
    /// text becomes SELLQTY, blanks become "00", and the result goes to PUT_INSERT.
    /// </summary>
    private void generatetrade()
    {
        DataTable dt = new DataTable();
        dt.Clear();

        dt.Columns.Add(new DataColumn("CLIENTID", typeof(string)));
        dt.Columns.Add(new DataColumn("PRODUCTID", typeof(string)));
        dt.Columns.Add(new DataColumn("BUYQTY", typeof(string)));
        dt.Columns.Add(new DataColumn("SELLQTY", typeof(string)));


        foreach (GridViewRow row in grdtrade.Rows)
        {

            Label CLIENTID = (Label)row.FindControl("lblCLIENTID");
            Label PRODUCTID = (Label)row.FindControl("lblPRODUCTID");
            TextBox EXCQTY = (TextBox)row.FindControl("txtEXCQTY");
            TextBox ASNQTY = (TextBox)row.FindControl("txtASNQTY");

            DataRow dr = dt.NewRow();

            dr["CLIENTID"] = CLIENTID.Text;

            dr["PRODUCTID"] = PRODUCTID.Text;

            if (EXCQTY.Text.ToString().Trim() != "")
            {
                // A non-numeric entry makes Convert.ToDecimal throw here, because this path does
                // not repeat the TextChanged validation.
                dr["BUYQTY"] = Convert.ToDecimal(EXCQTY.Text.ToString().Trim());
            }
            else
            {
                dr["BUYQTY"] = "00";
            }

            if (ASNQTY.Text.ToString().Trim() != "")
            {
                dr["SELLQTY"] = Convert.ToDecimal(ASNQTY.Text.ToString().Trim());
            }
            else
            {
                dr["SELLQTY"] = "00";
            }



            dt.Rows.Add(dr);
        }

        this.ViewState["dtINSERT"] = dt;

        PUT_INSERT();


    }
    protected void grdtrade_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        switch (e.Row.RowType)
        {
            case DataControlRowType.DataRow:
                break;
        }
    }

    /// <summary>
    /// Recomputes only the EXC and ASN totals from the text boxes. SUMBUY and SUMSELL keep the
    /// values griddisplay stored.
    /// </summary>
    private void footer_display()
    {

        ViewState["SUMEXC"] = 0;
        ViewState["SUMASN"] = 0;

        foreach (GridViewRow row in grdtrade.Rows)
        {
            TextBox EXCQTY = (TextBox)row.FindControl("txtEXCQTY");
            TextBox ASNQTY = (TextBox)row.FindControl("txtASNQTY");

            if (EXCQTY.Text.ToString().Trim() != "")
            {
                ViewState["SUMEXC"] = Convert.ToDecimal(ViewState["SUMEXC"].ToString()) + Convert.ToDecimal(EXCQTY.Text.ToString().Trim());
            }

            if (ASNQTY.Text.ToString().Trim() != "")
            {
                ViewState["SUMASN"] = Convert.ToDecimal(ViewState["SUMASN"].ToString()) + Convert.ToDecimal(ASNQTY.Text.ToString().Trim());
            }

        }


        footer();
    }

    /// <summary>
    /// The layout depends on SUMBUY. A non-zero total uses a 10% label cell, centred EXC and
    /// right-aligned SELL. A zero total uses a 30% label cell and swaps those alignments. Example:
    /// SUMBUY 0 picks the 30% row.
    /// </summary>
    private void footer()
    {
        string str = "<table width=\"100%\" border=" + Convert.ToChar(34) + "0" + Convert.ToChar(34) + " cellpadding=" + 0 + " cellspacing=" + 0 + " class=" + Convert.ToChar(34) + "gridcellleft" + Convert.ToChar(34) + ">";

        if (Convert.ToDecimal(ViewState["SUMBUY"].ToString()) != 0)
        {
            str += "<tr><td colspan=2 width=\"10%\" style=\"color:White;\"><b>Total :</b></td><td align=\"right\" style=\"color:White;\"><b>" + oconverter.getFormattedvalueWithounDecimalPlace(Convert.ToDecimal(ViewState["SUMBUY"].ToString())) + "</td><td align=\"right\" style=\"color:White;\">" + oconverter.getFormattedvalueWithounDecimalPlace(Convert.ToDecimal(ViewState["SUMSELL"].ToString())) + " </td><td align=\"center\" style=\"color:White;\" >" + oconverter.getFormattedvalueWithounDecimalPlace(Convert.ToDecimal(ViewState["SUMEXC"].ToString())) + "</td><td align=\"right\" style=\"color:White;\">" + oconverter.getFormattedvalueWithounDecimalPlace(Convert.ToDecimal(ViewState["SUMASN"].ToString())) + "</td></tr>";
        }
        else
        {
            str += "<tr><td colspan=2 width=\"30%\" style=\"color:White;\"><b>Total :</b></td><td align=\"right\" style=\"color:White;\"><b>" + oconverter.getFormattedvalueWithounDecimalPlace(Convert.ToDecimal(ViewState["SUMBUY"].ToString())) + "</td><td align=\"center\" style=\"color:White;\">" + oconverter.getFormattedvalueWithounDecimalPlace(Convert.ToDecimal(ViewState["SUMSELL"].ToString())) + " </td><td align=\"right\" style=\"color:White;\" >" + oconverter.getFormattedvalueWithounDecimalPlace(Convert.ToDecimal(ViewState["SUMEXC"].ToString())) + "</td><td align=\"right\" style=\"color:White;\">" + oconverter.getFormattedvalueWithounDecimalPlace(Convert.ToDecimal(ViewState["SUMASN"].ToString())) + "</td></tr>";
        }
        str += "</table>";

        // Puts all the totals HTML into cell 0 with a span of 6, then removes cells by position.
        // The footer needs at least six cells. With seven cells c0..c6, the five removals take c1,
        // c3, c2, c5 and c4, leaving c0 and c6.
        grdtrade.FooterRow.Cells[0].ColumnSpan = 6;
        grdtrade.FooterRow.Cells[0].Text = str;

        grdtrade.FooterRow.Cells.RemoveAt(1);
        grdtrade.FooterRow.Cells.RemoveAt(2);
        grdtrade.FooterRow.Cells.RemoveAt(1);
        grdtrade.FooterRow.Cells.RemoveAt(2);
        grdtrade.FooterRow.Cells.RemoveAt(1);
    }
}
