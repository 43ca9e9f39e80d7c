/*
 * Serves a pop-up form that adds or edits one sub-brokerage detail row for a client. The mode,
 * client name and id, row id and a comcalbasis flag come from the query string, and the exchange
 * segment comes from session. On first load it fills the segment-specific drop-downs, then either
 * sets add defaults or reads the stored row and the names of its linked product, client or group
 * back into the controls. Save calls insert, which runs a stored procedure with typed parameters,
 * or update, which builds a quoted SET clause for oDBEngine.SetFieldValue. Both end by registering
 * script that refreshes the opener's grid and closes the window.
 */
#region using directives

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



#endregion

public partial class management_subbrkgsetup4 : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{

    /// <summary>
    /// Each page instance gets its own engine, built from the DBConnectionDefault connection
    /// string; every read in editdisplay and the write in update go through it.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationSettings.AppSettings["DBConnectionDefault"]);
    Converter objConverter = new Converter();

    /// <summary>
    /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. O'Neil
    /// becomes O''Neil; null is returned unchanged.
    /// </summary>
    private static string SqlEscape(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    #region Page Load

    /// <summary>
    /// Runs on every request, but the control setup inside the IsPostBack check runs only on the
    /// first GET, so posted values are not overwritten on Save.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        // A missing userid only registers the client-side sign-off script; the server still runs
        // the rest of the load for this request.
        if (HttpContext.Current.Session["userid"] == null)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        // Passes the session's exchange segment to the client-side Page_Load function on every
        // request, postbacks included.
        ClientScript.RegisterStartupScript(this.GetType(), "hi", "<script>Page_Load('" + HttpContext.Current.Session["ExchangeSegmentID"] + "');</script>");
        if (!IsPostBack)
        {
            // The keyup handlers send typed text to client-side lookups; the chosen id is expected
            // in the matching _hidden text box, which insert and update read.
            txtproductid.Attributes.Add("onkeyup", "CallAjax(this,'ProductHrchy',event)");
            txtappentity.Attributes.Add("onkeyup", "CallAjaxAppEntity(this,'SearchSUBBRKGSETUP_BRKGCLIENTGROUP',event)");
            // clientname and clientid must be on the query string, or ToString throws; both are
            // HTML-encoded before being shown in the labels.
            lblClientName.Text = Server.HtmlEncode(Request.QueryString["clientname"].ToString());
            lblclientid.Text = Server.HtmlEncode(Request.QueryString["clientid"].ToString());
            

            // The lists must be filled before displayshow assigns values to them, so that the
            // stored or default values can match an item.
            exchangesegmentwisedisplay();
            displayshow();
           

        }
      



    }
    #endregion

    #region ConditionalDisplay

    /// <summary>
    /// Any mode other than "Edit", a missing one included, falls through to the add defaults.
    /// </summary>
    private void displayshow()
    {
        if (Request.QueryString["mode"] == "Edit")
        {
            editdisplay();
        }
        else
        {
            adddisplay();
        }
    }


    /// <summary>
    /// Loads the row whose SUBBrokerageDetail_ID equals the brkgmainid query value and copies its
    /// 16 columns into the controls. The final argument to GetFieldValue matches the number of
    /// columns requested, and results are read as [row, column], so [0, n] is column n of the first
    /// row.
    /// </summary>
    private void editdisplay()
    {
        string[,] subbrokeragedetail;
        subbrokeragedetail = oDBEngine.GetFieldValue("Config_SUBBrokerageDetail", "SUBBrokerageDetail_MktSegment,SUBBrokerageDetail_BrkgFor,SUBBrokerageDetail_InstrType,SUBBrokerageDetail_ProductID,SUBBrokerageDetail_BrkgType,SUBBrokerageDetail_TranType,SUBBrokerageDetail_CalculateOn,SUBBrokerageDetail_FlateRate,SUBBrokerageDetail_FlatPer,SUBBrokerageDetail_Rate,SUBBrokerageDetail_MinAmount,SUBBrokerageDetail_MinPer,SUBBrokerageDetail_MaxAmount,SUBBrokerageDetail_MaxPer,SUBBrokerageDetail_brkggroup,SUBBrokerageDetail_brkgclient", "SUBBrokerageDetail_ID='" + SqlEscape(Request.QueryString["brkgmainid"].ToString()) + "'", 16);

        ddlmarketseg.Value = subbrokeragedetail[0, 0];
        ddlinstrumenttype.Value = subbrokeragedetail[0, 2];
        ddlbrokeragefor.Value = subbrokeragedetail[0, 1];
        // Any brokerage-for value other than "1" needs a product lookup so the text box can show a
        // readable name next to the stored id in column 3.
        if (subbrokeragedetail[0, 1].ToString() != "1")
        {
            //1 for all, 2 for Specific Instrument

            string tableName = "";
            string whereColumnName = "";
            string firstColumnName = "";
            if (subbrokeragedetail[0, 1].ToString() == "2")
            {

                // For segment "1", a product is shown as ticker plus series in brackets, e.g.
                // ticker ABC and series EQ give "ABC[EQ]".
                if (HttpContext.Current.Session["ExchangeSegmentID"].ToString() == "1")
                {
                    tableName = "Master_Equity";
                    firstColumnName = "Equity_SeriesID ,isnull(Equity_TickerSymbol,'')+'['+isnull(rtrim(Equity_Series),'')+']' as  Equity_Product";
                    whereColumnName = "ltrim(rtrim(Equity_SeriesID))='" + SqlEscape(subbrokeragedetail[0, 3]) + "'";

                }
                else if (HttpContext.Current.Session["ExchangeSegmentID"].ToString() == "4")
                {
                    tableName = "Master_Equity";
                    firstColumnName = "Equity_SeriesID ,isnull(Equity_TickerSymbol,'')+'['+isnull(rtrim(Equity_TICKERCODE),'')+']' as  Equity_Product";
                    whereColumnName = "ltrim(rtrim(Equity_SeriesID))='" + SqlEscape(subbrokeragedetail[0, 3]) + "'";

                }

                else if (HttpContext.Current.Session["ExchangeSegmentID"].ToString() == "2")
                {
                    // The filter sits inside the derived table, so the outer where clause is null.
                    // Style 6 dates read "dd mon yy", and options with a non-zero strike get the
                    // strike, rounded to 2 places, appended, e.g. "ABC XX 25 Jan 24 150.00".
                    tableName = "(select (case when Equity_StrikePrice=0.0 then isnull(rtrim(ltrim(Equity_TickerSymbol)),'')+' '+isnull(rtrim(ltrim(Equity_Series)),'')+' '+convert(varchar(9),Equity_EffectUntil,6) else isnull(rtrim(ltrim(Equity_TickerSymbol)),'')+' '+isnull(rtrim(ltrim(Equity_Series)),'')+' '+convert(varchar(9),Equity_EffectUntil,6)+' '+cast(cast(round(Equity_StrikePrice,2) as numeric(28,2)) as varchar) end) as TickerSymbol,Equity_SeriesID from Master_Equity  WHERE Equity_ExchSegmentID='" + HttpContext.Current.Session["ExchangeSegmentID"]+ "' AND ltrim(rtrim(Equity_SeriesID))='" + SqlEscape(subbrokeragedetail[0, 3]) + "')as tb";
                  
                    firstColumnName = "Equity_SeriesID ,TickerSymbol as Equity_Product";
                    whereColumnName = null;
                }
                else
                {
                    // Commodity names use the ticker code, falling back to the ticker series when
                    // the code is null, then the expiry date and, for a non-zero strike, the
                    // rounded strike. The id is aliased to Equity_SeriesID so both branches return
                    // the same shape.
                    tableName = "(select (case when isnull(commodity_StrikePrice,0)=0.0 then isnull(rtrim(ltrim(commodity_TickerSymbol)),'')+' '+isnull(rtrim(ltrim(commodity_Tickercode)),isnull(rtrim(ltrim(Commodity_Tickerseries)),''))+' '+isnull(convert(varchar(9),commodity_ExpiryDate,6),'') else isnull(rtrim(ltrim(commodity_TickerSymbol)),'')+' '+isnull(rtrim(ltrim(commodity_Tickercode)),isnull(rtrim(ltrim(Commodity_Tickerseries)),''))+' '+isnull(convert(varchar(9),commodity_ExpiryDate,6),'')+' '+cast(cast(round(commodity_StrikePrice,2) as numeric(28,2)) as varchar) end) as TickerSymbol,Commodity_ProductSeriesID from Master_commodity  WHERE commodity_ExchangeSegmentID='" + HttpContext.Current.Session["ExchangeSegmentID"] + "' AND ltrim(rtrim(Commodity_ProductSeriesID))='" + SqlEscape(subbrokeragedetail[0, 3]) + "')as tb";
                     whereColumnName = null;
                    firstColumnName = "Commodity_ProductSeriesID as Equity_SeriesID ,TickerSymbol as Equity_Product";
                }
               
            }
            else if (subbrokeragedetail[0, 1].ToString() == "3")
            {
                // Brokerage-for "3" points column 3 at a product, shown as its name with the
                // product type name in brackets.
                tableName = "Master_Products mp,Master_ProductTypes mpt";
                firstColumnName = "mp.Products_ID,ltrim(rtrim(mp.Products_Name)) +'['+ ltrim(rtrim(mpt.ProductType_Name)) +']' as dd ";
                whereColumnName = "mpt.ProductType_ID=mp.Products_ProductTypeID and mp.Products_ID='" + SqlEscape(subbrokeragedetail[0, 3]) + "'";
                 

            }
            string[,] subbrokeragedet;
            subbrokeragedet = oDBEngine.GetFieldValue(tableName,
             firstColumnName,
             whereColumnName, 2);
            // Column 0 of the lookup is the id kept in the hidden box; column 1 is the display
            // text. The product cells are then made visible.
            txtproductid_hidden.Text = subbrokeragedet[0, 0];
            txtproductid.Text = subbrokeragedet[0, 1];
            td_prdid.Style["display"] = "inline";
            td_prdidtxt.Style["display"] = "inline";
        }

        ddlbrokeragetype.Value = subbrokeragedetail[0, 4];
        ddltransttype.Value = subbrokeragedetail[0, 5];
        ddlcalculateon.Value = subbrokeragedetail[0, 6];
        // A non-empty flat rate selects the mode. Anything but "0.00", e.g. "5.00", enables the
        // flat fields and disables rate, min and max. "0.00" does the reverse, and an empty value
        // leaves every Enabled flag as it was.
        if (subbrokeragedetail[0, 7].ToString() != "")
        {
            if (subbrokeragedetail[0, 7].ToString().Trim() != "0.00")
            {
                ddlflatper.Enabled = true;
                txtflatamt.Enabled = true;
                txtrate.Enabled = false;
                txtminamt.Enabled = false;
                ddlminper.Enabled = false;
                txtmaxamt.Enabled = false;
                ddlmaxper.Enabled = false;

            }
            else
            {

                ddlflatper.Enabled = false;
                txtflatamt.Enabled = false;
                txtrate.Enabled = true;
                txtminamt.Enabled = true;
                ddlminper.Enabled = true;
                txtmaxamt.Enabled = true;
                ddlmaxper.Enabled = true;
            }
        }
        txtflatamt.Text = subbrokeragedetail[0, 7];
        // Empty per-unit columns fall back to option "1" so the drop-down always has a selection.
        if (subbrokeragedetail[0, 8].ToString() == "")
        { ddlflatper.Value = "1"; }
        else
        {
            ddlflatper.Value = subbrokeragedetail[0, 8];
        }
        txtrate.Text = subbrokeragedetail[0, 9];
        txtminamt.Text = subbrokeragedetail[0, 10];
        if (subbrokeragedetail[0, 11].ToString() == "")
        { ddlminper.Value = "1"; }
        else
        {
            ddlminper.Value = subbrokeragedetail[0, 11];
        }
        txtmaxamt.Text = subbrokeragedetail[0, 12];

        if (subbrokeragedetail[0, 13].ToString() == "")
        { ddlmaxper.Value = "1"; }
        else
        {
            ddlmaxper.Value = subbrokeragedetail[0, 13];
        }

        // Column 14 holds the group and column 15 the client. Both empty gives option 1, client
        // only gives option 2, and group only gives option 3. When both are set, no branch runs
        // and ddlapplfor keeps its current value.
        if (subbrokeragedetail[0, 14].ToString() == "" && subbrokeragedetail[0, 15].ToString() == "")
        {
            ddlapplfor.Value = "1";
            
        }
        else if (subbrokeragedetail[0, 14].ToString() == "" && subbrokeragedetail[0, 15].ToString() != "")
        {
            string tableName_clg = "";
            string firstColumnName_clg = "";
            string whereColumnName_clg = "";
            tableName_clg = "tbl_master_contact";
            // Builds the client's display name from first, middle and last name, trimmed, with the
            // cnt_ucc code in brackets; the internal id is returned as the second column for the
            // hidden box.
            firstColumnName_clg = "rtrim(ltrim(ISNULL(cnt_firstName, '') + ' ' + ISNULL(cnt_middleName, '') + ' ' + ISNULL(cnt_lastName, ''))) +'['+ISNULL(rtrim(cnt_ucc), '')+']' AS Name,cnt_internalid as id";
            whereColumnName_clg = "cnt_internalid='" + SqlEscape(subbrokeragedetail[0, 15].ToString().Trim()) + "'";
            string[,] brokeragedetailclg;
            brokeragedetailclg = oDBEngine.GetFieldValue(tableName_clg,
             firstColumnName_clg,
             whereColumnName_clg, 2);
            ddlapplfor.Value = "2";
            txtappentity.Text = brokeragedetailclg[0, 0];
            txtappentity_hidden.Text = brokeragedetailclg[0, 1];
            td_appentity.Style["display"] = "inline";
            td_appentitytxt.Style["display"] = "inline";
        }
        else if (subbrokeragedetail[0, 14].ToString() != "" && subbrokeragedetail[0, 15].ToString() == "")
        {
            string tableName_grp = "";
            string firstColumnName_grp = "";
            string whereColumnName_grp = "";
            tableName_grp = "tbl_master_groupmaster";
            // Matches the stored group id only among groups of type 'Family', shown as description
            // with code in brackets.
            firstColumnName_grp = "ISNULL(rtrim(GPM_DESCRIPTION), '')+'['+GPM_CODE+']' AS Name,GPM_ID as id";
            whereColumnName_grp = "GPM_ID='" + SqlEscape(subbrokeragedetail[0, 14].ToString().Trim()) + "' and gpm_type='Family'";
            string[,] brokeragedetailgrp;
            brokeragedetailgrp = oDBEngine.GetFieldValue(tableName_grp,
             firstColumnName_grp,
             whereColumnName_grp, 2);
            ddlapplfor.Value = "3";
            txtappentity.Text = brokeragedetailgrp[0, 0];
            txtappentity_hidden.Text = brokeragedetailgrp[0, 1];
            td_appentity.Style["display"] = "inline";
            td_appentitytxt.Style["display"] = "inline";
        }

        // Runs after the flat-rate switching above so that it overrides it: with comcalbasis "2",
        // calculate-on and the flat, min and max fields are locked, leaving only the rate
        // editable. The query value is trimmed here but not in adddisplay.
        if (Request.QueryString["comcalbasis"].ToString().Trim()== "2")
        {
            ddlcalculateon.Enabled = false;

            ddlflatper.Enabled = false;
            txtflatamt.Enabled = false;
            txtminamt.Enabled = false;
            ddlminper.Enabled = false;
            txtmaxamt.Enabled = false;
            ddlmaxper.Enabled = false;
        
        
        }

    }


    /// <summary>
    /// Segments "1" and "4" get instrument types 1–5, plus the brokerage-for, brokerage-type and
    /// calculate-on lists. Segment "2" gets only the derivative instrument types 1 and 6–11, so the
    /// other lists keep whatever items they already have. The session value must be present, or
    /// ToString throws.
    /// </summary>
    private void exchangesegmentwisedisplay()
    {

        if (HttpContext.Current.Session["ExchangeSegmentID"].ToString() == "1" || HttpContext.Current.Session["ExchangeSegmentID"].ToString() == "4")
        {
            string[,] marketsegment = new string[5, 2];
            marketsegment[0, 0] = "1"; marketsegment[0, 1] = "All";
            marketsegment[1, 0] = "2"; marketsegment[1, 1] = "Equity";
            marketsegment[2, 0] = "3"; marketsegment[2, 1] = "Bonds";
            marketsegment[3, 0] = "4"; marketsegment[3, 1] = "Debt";
            marketsegment[4, 0] = "5"; marketsegment[4, 1] = "ETFs";
            oDBEngine.AddDataToDropDownListToAspx(marketsegment, ddlinstrumenttype, false);
            string[,] brokeragefor = new string[2, 2];
            brokeragefor[0, 0] = "1"; brokeragefor[0, 1] = "All";
            brokeragefor[1, 0] = "2"; brokeragefor[1, 1] = "Specific Instrument";
            oDBEngine.AddDataToDropDownListToAspx(brokeragefor, ddlbrokeragefor, false);
            string[,] brokeragetype = new string[2, 2];
            brokeragetype[0, 0] = "1"; brokeragetype[0, 1] = "Delivery";
            brokeragetype[1, 0] = "2"; brokeragetype[1, 1] = "Square-Off";
            oDBEngine.AddDataToDropDownListToAspx(brokeragetype, ddlbrokeragetype, false);
            string[,] calculateon = new string[2, 2];
            calculateon[0, 0] = "1"; calculateon[0, 1] = "Market Price";
            // The calculate-on values are 1 and 4, not consecutive; whatever reads this column
            // must use these exact values.
            calculateon[1, 0] = "4"; calculateon[1, 1] = "Trade Value";
            oDBEngine.AddDataToDropDownListToAspx(calculateon, ddlcalculateon, false);
        }
        else if (HttpContext.Current.Session["ExchangeSegmentID"].ToString() == "2")
        {
            string[,] marketsegment = new string[7, 2];
            marketsegment[0, 0] = "1"; marketsegment[0, 1] = "All";
            marketsegment[1, 0] = "6"; marketsegment[1, 1] = "Equity Futures";
            marketsegment[2, 0] = "7"; marketsegment[2, 1] = "Equity Options";
            marketsegment[3, 0] = "8"; marketsegment[3, 1] = "Index Futures";
            marketsegment[4, 0] = "9"; marketsegment[4, 1] = "Index Options";
            marketsegment[5, 0] = "10"; marketsegment[5, 1] = "All Futures";
            marketsegment[6, 0] = "11"; marketsegment[6, 1] = "All Options";
            oDBEngine.AddDataToDropDownListToAspx(marketsegment, ddlinstrumenttype, false);

        }
    }



    /// <summary>
    /// Sets the first option on every list except the transaction type, which defaults to "3".
    /// These values must exist in the lists, which is why exchangesegmentwisedisplay runs first.
    /// </summary>
    private void adddisplay()
    {
        ddlmarketseg.Value="1";
        ddlinstrumenttype.Value="1";
        ddlbrokeragefor.Value="1";
        ddlapplfor.Value="1";
        ddlbrokeragetype.Value="1";
        ddltransttype.Value="3";
        ddlcalculateon.Value="1";
        ddlflatper.Value="1";
        ddlminper.Value="1";
        ddlmaxper.Value="1";
        // Applies the same comcalbasis "2" lock as edit mode, without trimming, so the query value
        // must be exactly "2".
        if (Request.QueryString["comcalbasis"].ToString() == "2" )
        {
            ddlcalculateon.Enabled = false;

            ddlflatper.Enabled = false;
            txtflatamt.Enabled = false;
            txtminamt.Enabled = false;
            ddlminper.Enabled = false;
            txtmaxamt.Enabled = false;
            ddlmaxper.Enabled = false;
        }

    }
    #endregion

    #region Cancel Click

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Closes the window through the parent's editwin reference, without touching the database
        // or refreshing the grid.
        ClientScript.RegisterStartupScript(this.GetType(), "JScript2", "<script>parent.editwin.close();</script>");
    }
    #endregion

    #region Save Click

    protected void btnSave_Click(object sender, EventArgs e)
    {
        // When mode is not "Add", Addurl must be present or ToString throws, because the second
        // test is evaluated only then. An Addurl of "ADD" forces an insert even in Edit mode.
        if (Request.QueryString["mode"].ToString() == "Add" || Request.QueryString["Addurl"].ToString() == "ADD")
        {
            insert();
        }
        else if (Request.QueryString["mode"].ToString() == "Edit")
        {
            update();
        }

    }

    #endregion

    #region AddOperation

    /// <summary>
    /// Opens its own connection, outside oDBEngine, and calls a stored procedure with parameters,
    /// so values go through unquoted. The using block closes the connection even when
    /// ExecuteNonQuery throws.
    /// </summary>
    private void insert()
    {

        string connectionString = ConfigurationSettings.AppSettings["DBConnectionDefault"];
        using (SqlConnection con = new SqlConnection(connectionString))
        {
            con.Open();

            SqlCommand myCommand = new SqlCommand("[Sp_SubBrokerageDetailInsert]", con);
            myCommand.CommandType = CommandType.StoredProcedure;
            // In add mode brkgmainid is the parent main id, sent as @SubBrokerageDetail_MainID,
            // while edit mode uses the same query key as this detail row's id.
            myCommand.Parameters.AddWithValue("@SubBrokerageDetail_MainID", Request.QueryString["brkgmainid"].ToString());
            myCommand.Parameters.AddWithValue("@SubBrokerageDetail_MktSegment", ddlmarketseg.Value.ToString());
            myCommand.Parameters.AddWithValue("@SubBrokerageDetail_BrkgFor", ddlbrokeragefor.Value.ToString());
            myCommand.Parameters.AddWithValue("@SubBrokerageDetail_InstrType", ddlinstrumenttype.Value.ToString());
            myCommand.Parameters.AddWithValue("@SubBrokerageDetail_ProductID", txtproductid_hidden.Text.ToString());
            myCommand.Parameters.AddWithValue("@SubBrokerageDetail_BrkgType", ddlbrokeragetype.Value.ToString());
            myCommand.Parameters.AddWithValue("@SubBrokerageDetail_TranType", ddltransttype.Value.ToString());
            myCommand.Parameters.AddWithValue("@SubBrokerageDetail_CalculateOn", ddlcalculateon.Value.ToString());
            myCommand.Parameters.AddWithValue("@SubBrokerageDetail_FlateRate", txtflatamt.Text.ToString());
            myCommand.Parameters.AddWithValue("@SubBrokerageDetail_FlatPer", ddlflatper.Value.ToString());
            // Blank rate, minimum and maximum are sent as "0.000000"; the flat amount is sent as
            // typed, blank included.
            myCommand.Parameters.AddWithValue("@SubBrokerageDetail_Rate", (txtrate.Text.Trim() == "" ? "0.000000" : txtrate.Text.Trim()));
            myCommand.Parameters.AddWithValue("@SubBrokerageDetail_MinAmount", (txtminamt.Text.Trim() == "" ? "0.000000" : txtminamt.Text));
            myCommand.Parameters.AddWithValue("@SubBrokerageDetail_MinPer", ddlminper.Value.ToString());
            myCommand.Parameters.AddWithValue("@SubBrokerageDetail_MaxAmount", (txtmaxamt.Text.Trim() == "" ? "0.000000" : txtmaxamt.Text));
            myCommand.Parameters.AddWithValue("@SubBrokerageDetail_MaxPer", ddlmaxper.Value.ToString());

            myCommand.Parameters.AddWithValue("@SubBrokerageDetail_CreateUser", Session["userid"].ToString());
            // DateTime.Today carries only the date, with the time at midnight.
            myCommand.Parameters.AddWithValue("@SubBrokerageDetail_CreateDateTime", DateTime.Today);

            // Applicable-for option 1 stores "NA" in both the group and client columns. Options 2
            // and 3 need a chosen entity in the hidden box and store it as the client or the
            // group, with "NA" in the other column.
            if (ddlapplfor.SelectedItem.Value.ToString() == "1")
            {
                myCommand.Parameters.AddWithValue("@SubBrokerageDetail_BrkgGroup", "NA");
                myCommand.Parameters.AddWithValue("@SubBrokerageDetail_BrkgClient", "NA");
                // A timeout of 0 lets the procedure run with no time limit.
                myCommand.CommandTimeout = 0;
                myCommand.ExecuteNonQuery();
                ClientScript.RegisterStartupScript(this.GetType(), "js", "<script>alert('Inserted Successfully!!!')</script>");
                // Both script keys are reused in each branch; only one branch runs per click, so
                // each key is registered once per request.
                ClientScript.RegisterStartupScript(this.GetType(), "JScript", "<script language='javascript'>window.opener.PopulateGrid();window.close();</script>");
            
            }
            else  if (txtappentity_hidden.Text.ToString() != "")
            {

                if (ddlapplfor.SelectedItem.Value.ToString() == "2")
                {
                    myCommand.Parameters.AddWithValue("@SubBrokerageDetail_BrkgGroup", "NA");
                    myCommand.Parameters.AddWithValue("@SubBrokerageDetail_BrkgClient", txtappentity_hidden.Text.ToString());
                
                }
                else if (ddlapplfor.SelectedItem.Value.ToString() == "3")
                {
                    myCommand.Parameters.AddWithValue("@SubBrokerageDetail_BrkgGroup", txtappentity_hidden.Text.ToString());
                    myCommand.Parameters.AddWithValue("@SubBrokerageDetail_BrkgClient", "NA");
                }

                myCommand.CommandTimeout = 0;
                myCommand.ExecuteNonQuery();
                ClientScript.RegisterStartupScript(this.GetType(), "js", "<script>alert('Inserted Successfully!!!')</script>");
                ClientScript.RegisterStartupScript(this.GetType(), "JScript", "<script language='javascript'>window.opener.PopulateGrid();window.close();</script>");
            }
            else
            {
                // Nothing is written when a client or group option is chosen without a selected
                // entity; the command is built but never executed.
                ClientScript.RegisterStartupScript(this.GetType(), "js", "<script>alert('Please Enter App. Entity!!')</script>");
            }
        }
    }
    #endregion


    #region UpdateOperation
    /// <summary>
    /// Builds the whole SET clause as text, quoting each control value after passing it through
    /// SqlEscape. It then writes that clause to the row whose SUBBrokerageDetail_ID is the
    /// brkgmainid query value, the same row editdisplay loaded.
    /// </summary>
    private void update()
    {
        string updatefield;
        updatefield = "SUBBrokerageDetail_MktSegment='" + SqlEscape(ddlmarketseg.Value.ToString()) + "'";
        updatefield = updatefield + ",SUBBrokerageDetail_BrkgFor='" + SqlEscape(ddlbrokeragefor.Value.ToString()) + "'";
        updatefield = updatefield + ",SUBBrokerageDetail_InstrType='" + SqlEscape(ddlinstrumenttype.Value.ToString()) + "'";
        updatefield = updatefield + ",SUBBrokerageDetail_ProductID='" + SqlEscape(txtproductid_hidden.Text.ToString()) + "'";
        updatefield = updatefield + ",SUBBrokerageDetail_BrkgType='" + SqlEscape(ddlbrokeragetype.Value.ToString()) + "'";
        updatefield = updatefield + ",SUBBrokerageDetail_TranType='" + SqlEscape(ddltransttype.Value.ToString()) + "'";
        updatefield = updatefield + ",SUBBrokerageDetail_CalculateOn='" + SqlEscape(ddlcalculateon.Value.ToString()) + "'";
        updatefield = updatefield + ",SUBBrokerageDetail_FlateRate='" + SqlEscape(txtflatamt.Text.ToString()) + "'";
        updatefield = updatefield + ",SUBBrokerageDetail_FlatPer='" + SqlEscape(ddlflatper.Value.ToString()) + "'";
        // Unlike insert, blank rate, minimum and maximum are written as empty quoted strings here,
        // with no zero default.
        updatefield = updatefield + ",SUBBrokerageDetail_Rate='" + SqlEscape(txtrate.Text.ToString()) + "'";
        updatefield = updatefield + ",SUBBrokerageDetail_MinAmount='" + SqlEscape(txtminamt.Text.ToString()) + "'";
        updatefield = updatefield + ",SUBBrokerageDetail_MinPer='" + SqlEscape(ddlminper.Value.ToString()) + "'";
        updatefield = updatefield + ",SUBBrokerageDetail_MaxAmount='" + SqlEscape(txtmaxamt.Text.ToString()) + "'";
        updatefield = updatefield + ",SUBBrokerageDetail_MaxPer='" + SqlEscape(ddlmaxper.Value.ToString()) + "'";
        // The user id and date are added to the clause as they are, not through SqlEscape; the
        // date is turned to text in the server's current culture format.
        updatefield = updatefield + ",SubBrokerageDetail_ModifyUser='" + Session["userid"].ToString() + "'";
        updatefield = updatefield + ",SubBrokerageDetail_ModifyDateTime='" + DateTime.Today + "'";
        // Option 1 sets both the group and client columns to SQL null, not "NA", and is written at
        // once without needing an entity.
        if (ddlapplfor.SelectedItem.Value.ToString() == "1")
        {
            updatefield = updatefield + ",SUBBrokerageDetail_brkggroup=" + "null";

            updatefield = updatefield + ",SUBBrokerageDetail_brkgclient=" + "null";
            oDBEngine.SetFieldValue("Config_SUBBrokerageDetail",
                                    updatefield,
                                    "SUBBrokerageDetail_ID='" + SqlEscape(Request.QueryString["brkgmainid"].ToString()) + "'");
                ClientScript.RegisterStartupScript(this.GetType(), "js", "<script>alert('Updated Successfully !!')</script>");
                ClientScript.RegisterStartupScript(this.GetType(), "JScript", "<script language='javascript'>window.opener.PopulateGrid();window.close();</script>");

        }
        else if (txtappentity_hidden.Text.ToString() != "")
        {
              
            // Client option 2 nulls the group column and stores the hidden entity id as the
            // client; group option 3 does the reverse.
            if (ddlapplfor.SelectedItem.Value.ToString() == "2")
            {
                updatefield = updatefield + ",SUBBrokerageDetail_brkggroup=" + "null";

                updatefield = updatefield + ",SUBBrokerageDetail_brkgclient='" + SqlEscape(txtappentity_hidden.Text.ToString()) + "'";
            }
            else if (ddlapplfor.SelectedItem.Value.ToString() == "3")
            {
                updatefield = updatefield + ",SUBBrokerageDetail_brkggroup='" + SqlEscape(txtappentity_hidden.Text.ToString()) + "'";

                updatefield = updatefield + ",SUBBrokerageDetail_brkgclient=" + "null";
            }
            oDBEngine.SetFieldValue("Config_SUBBrokerageDetail",
                                    updatefield,
                                    "SUBBrokerageDetail_ID='" + SqlEscape(Request.QueryString["brkgmainid"].ToString()) + "'");
            ClientScript.RegisterStartupScript(this.GetType(), "js", "<script>alert('Updated Successfully !!')</script>");
            ClientScript.RegisterStartupScript(this.GetType(), "JScript", "<script language='javascript'>window.opener.PopulateGrid();window.close();</script>");
        }
        else
        {
            // As in insert, a client or group option with an empty hidden entity id writes nothing
            // and only warns the user.
            ClientScript.RegisterStartupScript(this.GetType(), "js", "<script>alert('Please Enter App. Entity!!')</script>");
        }



    }
    #endregion
}
