/*
 * Lists, adds and edits the commodity derivative series stored in Master_Commodity for one
 * product. The product comes from the "id" query string and the exchange segment from session.
 * Page_Load rebinds the grid's SQL source on every request, and on the first request only it fills
 * the assayer, warehouse and commodity-exchange drop-downs, each starting with a "Select" entry
 * whose value is 0. Callbacks on ASPxCallbackPanel1 send a command, optionally followed by "~" and
 * a series id: "Edit" loads one series into the form, "Save" writes the form back as an update,
 * "Add" resets the form, "Add_Save" sends the form as XML to a stored procedure, and
 * "ValidationFailed" only refills the product name. hdnID carries the series id from an Edit
 * callback to the Save callback that follows it, and results reach the client through the
 * cpIsInsert and cpExpiryTypeRolling JS properties.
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
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxCallbackPanel;
using DevExpress.Web.ASPxPopupControl;
using DevExpress.Data;
using DevExpress.Web.ASPxClasses;
using DevExpress.Web.ASPxEditors;

public partial class management_frmProductComDerivativeDetails : System.Web.UI.Page
{
    /// <summary>
    /// Built for each page instance from the "DBConnectionDefault" app setting; every table read,
    /// lookup and update on this page goes through it.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(ConfigurationManager.AppSettings["DBConnectionDefault"]);
    Converter objConverter = new Converter();
    /// <summary>
    /// Holds the result of the product-name lookup; only its first element is read, in Edit, Add
    /// and ValidationFailed.
    /// </summary>
    string[] strProductName;

    /// <summary>
    /// GridBind runs before the IsPostBack check so the grid's select text is set on every request,
    /// including callbacks, before the grid asks for its data. The drop-downs are bound only once
    /// and keep their items through view state after that.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        
        GridBind();
        if (!IsPostBack)
        {
            DataTable dt = oDBEngine.GetDataTable("Master_Assayer", "Assayer_ID,Assayer_Name", "Assayer_ID is not null");
            // A blank row is inserted at position 0 and then overwritten with {0, "Select"}, so
            // index 0 and value 0 both mean "none chosen"; Add resets to index 0 and Edit selects
            // value 0 for a null assayer or warehouse.
            dt.Rows.InsertAt(dt.NewRow(), 0);
            dt.Rows[0].ItemArray = new object[] { 0, "Select" };
            ddlAssayerName.DataSource = dt;
            ddlAssayerName.DataTextField = "Assayer_Name";
            ddlAssayerName.DataValueField = "Assayer_ID";
            ddlAssayerName.DataBind();
            
            DataTable dt2 = oDBEngine.GetDataTable("Master_WareHouse", "WareHouse_ID,WareHouse_Name", "WareHouse_ID is not null");
            dt2.Rows.InsertAt(dt2.NewRow(), 0);
            dt2.Rows[0].ItemArray = new object[] { 0, "Select" };
            ddlWareHouse.DataSource = dt2;
            ddlWareHouse.DataTextField = "WareHouse_Name";
            ddlWareHouse.DataValueField = "WareHouse_ID";
            ddlWareHouse.DataBind();

            // Only exchanges flagged Exchange_IsCommodity='Y' are listed, and the text joins short
            // name and full name with " - ", so a row with short name "AB" and name "Alpha Board"
            // shows as "AB - Alpha Board".
            DataTable dt3 = oDBEngine.GetDataTable("Master_Exchange", "Exchange_ID,Exchange_ShortName+' - '+Exchange_Name as Exchange_Name", "Exchange_IsCommodity='Y'");
            dt3.Rows.InsertAt(dt3.NewRow(), 0);
            dt3.Rows[0].ItemArray = new object[] { 0, "Select" };
            ddlExchange.DataSource = dt3;
            ddlExchange.DataTextField = "Exchange_Name";
            ddlExchange.DataValueField = "Exchange_ID";
            ddlExchange.DataBind();
        }
    }
    /// <summary>
    /// Sets the select command of the grid's SQL data source for the current product and exchange
    /// segment, then binds. Rows are ordered by Commodity_ProductSeriesID descending, so the
    /// highest series id is listed first. A request without "id" fails here with a
    /// NullReferenceException, because ToString is called on the missing value.
    /// </summary>
    private void GridBind()
    {
        string ProductID = Request.QueryString["id"].ToString();
        // hdnProductID is recorded here so gridDerivativesDetails_CustomCallback can tell whether
        // a product id was seen.
        hdnProductID.Value = ProductID;
        // The product id goes through SqlId, so only its parsed number reaches the SQL text; the
        // exchange segment is taken from session as it stands. The trading and quote unit names
        // come from correlated subqueries on Master_UOM, and the assayer and warehouse joins are
        // outer joins, so rows without them still appear.
        sqlDerivativeDetail.SelectCommand = @"
        Select (Select Exchange_ShortName from Master_Exchange Where Exchange_ID=MC.Commodity_Exchange)Commodity_Exchange,
        MC.Commodity_TickerSymbol,MC.Commodity_ProductSeriesID,MC.Commodity_ProductID,
        MC.Commodity_TickerSymbol,MC.Commodity_Identifier,MC.Commodity_TradingLot,
        (Select UOM_ShortName from Master_UOM Where UOM_ID=Commodity_TradingUnitID ) as TShortName,
        MC.Commodity_StrikePrice,MC.Commodity_TenderStartDate,MC.Commodity_ExpiryDate,
        MC.Commodity_QuoteLot,(Select UOM_ShortName from Master_UOM Where UOM_ID=Commodity_QuoteUnitID ) as QShortName,
        MC.Commodity_Exchange,MC.Commodity_ConvNumerator,
        MC.Commodity_ConDenominator,
        MA.*,MW.WareHouse_Name,MW.* from Master_Commodity MC 
        Left Outer Join Master_Assayer MA On MC.Commodity_AssayerID=MA.Assayer_ID 
        Left Outer Join Master_Warehouse MW On MC.Commodity_WarehouseID=MW.Warehouse_ID 
        Where MC.Commodity_ProductID="+ SqlId(ProductID) + "and Commodity_ExchangeSegmentID="+ Session["ExchangeSegmentID"].ToString()+" Order By MC.Commodity_ProductSeriesID Desc";
        // DataBind runs the select command now and fills the grid.
        gridDerivativesDetails.DataBind();
    }
    /// <summary>
    /// Turns text into a number string for SQL. long.TryParse leaves id at 0 when parsing fails, so
    /// null, empty, non-numeric or out-of-range text all become "0". Examples: "123" gives "123", "
    /// 7" gives "7" because surrounding white space is allowed, "-5" gives "-5", and "12a" or
    /// "99999999999999999999" give "0".
    /// </summary>
    private static string SqlId(string value)
    {
        long id;
        long.TryParse(value, out id);
        return id.ToString();
    }
    protected void gridDerivativesDetails_CustomJSProperties(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewClientJSPropertiesEventArgs e)
    {
    }
    /// <summary>
    /// Rebinds the grid when the client asks for a refresh. hdnProductID is filled by GridBind, so
    /// an empty value means no product id was recorded.
    /// </summary>
    protected void gridDerivativesDetails_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        if (hdnProductID.Value != "")
        {
            GridBind();
        }
    }
    /// <summary>
    /// e.Parameter has the form "Command~SeriesID", for example "Edit~15", or just the command, for
    /// example "Add". Each command reads or writes the form controls of the panel.
    /// </summary>
    protected void ASPxCallbackPanel1_Callback(object source, CallbackEventArgsBase e)
    {
        // Both JS properties are reset to null first, so the client sees a value only when a
        // branch below sets one on this callback.
        ASPxCallbackPanel1.JSProperties["cpIsInsert"] = null;
        ASPxCallbackPanel1.JSProperties["cpExpiryTypeRolling"] = null;
        DataTable dt = new DataTable();
        string[] strSplitCommand = e.Parameter.Split('~');
        string strIndexID = "";
        // hdnID is overwritten only when a non-empty id follows "~". A later "Save" with no id
        // therefore updates the series stored by the last "Edit": "Edit~15" stores 15, and "Save"
        // then uses 15.
        if ((strSplitCommand.Length > 1) && (strSplitCommand[1] != ""))
        {
            strIndexID = strSplitCommand[1];
            hdnID.Value = strIndexID;
        }

        if (strSplitCommand[0] == "Edit")
        {
            
            // The inner join on Master_UOM for the trading unit means a series whose trading unit
            // has no UOM row returns no rows, and the form is left unfilled.
            dt = oDBEngine.GetDataTable("Master_Commodity MC Left Outer Join Master_Assayer MA On MC.Commodity_AssayerID=MA.Assayer_ID Left Outer Join Master_Warehouse MW On MC.Commodity_WarehouseID=MW.Warehouse_ID Inner Join Master_UOM UM on UM.UOM_ID=MC.Commodity_TradingUnitID", "UM.UOM_ShortName as ShortName,MC.*,MA.Assayer_Name as AssayerName,MA.*,MW.WareHouse_Name,MW.*", "MC.Commodity_ProductSeriesID=" + SqlId(strIndexID) + " Order By MC.Commodity_ProductSeriesID Desc");
            if (dt.Rows.Count > 0)
            {
                // The query filters on one series id; if several rows came back, the values of the
                // last one would remain in the controls.
                foreach (DataRow dr in dt.Rows)
                {
                    // The product name is looked up separately in Master_Products by the row's
                    // product id, and the first returned value is trimmed.
                    if(dr["Commodity_ProductID"].ToString()!="")
                    {
                        strProductName= oDBEngine.GetFieldValue1("Master_Products", "Products_Name", "Products_ID="+dr["Commodity_ProductID"], 1);
                        txtProductName.Text = strProductName[0].Trim();
                    }
                    // Each column below is copied only when it is neither null nor empty;
                    // otherwise the control keeps whatever value it already had.
                    if  (dr["Commodity_TickerCode"].ToString()!="")
                    {
                        txtTickerCode.Text = dr["Commodity_TickerCode"].ToString();
                    }
                    if (dr["Commodity_TickerSymbol"].ToString() != "")
                    {
                        txtTickerSymbol.Text = dr["Commodity_TickerSymbol"].ToString();
                    }
                    if (dr["Commodity_EffectiveDate"].ToString() != "")
                    {
                        dtpEffectivedate.Value = Convert.ToDateTime(dr["Commodity_EffectiveDate"].ToString());
                    }
                    if (dr["Commodity_TradingLot"].ToString() != "")
                    {
                        // Lot values are shown with two decimals, so 10 becomes "10.00" and 2.5
                        // becomes "2.50".
                        txtTradingLot.Text = Convert.ToDecimal(dr["Commodity_TradingLot"].ToString()).ToString("0.00");
                    }
                    if (dr["Commodity_TradingUnitID"].ToString() != "")
                    {
                        // Unit drop-downs are chosen by setting Text to the stored unit id.
                        ddlTradingUnit.Text = dr["Commodity_TradingUnitID"].ToString().Trim();
                    }
                    if (dr["Commodity_StrikePrice"].ToString() != "")
                    {
                        txtStrikePrice.Text = dr["Commodity_StrikePrice"].ToString();
                    }
                    if (dr["Commodity_PriceTick"].ToString() != "")
                    {
                        txtPriceTick.Text = dr["Commodity_PriceTick"].ToString();
                    }
                    if (dr["Commodity_ContractStartDate"].ToString() != "")
                    {
                        dtpContractStartDate.Value = Convert.ToDateTime(dr["Commodity_ContractStartDate"].ToString());
                    }
                    if (dr["Commodity_ContractEndDate"].ToString() != "")
                    {
                        dtpContractEndDate.Value = Convert.ToDateTime(dr["Commodity_ContractEndDate"].ToString());
                    }
                    if (dr["Commodity_TenderStartDate"].ToString() != "")
                    {
                        dtpTenderStartDate.Value = Convert.ToDateTime(dr["Commodity_TenderStartDate"].ToString());
                    }
                    if (dr["Commodity_TenderEndDate"].ToString() != "")
                    {
                        dtpTenderEndDate.Value = Convert.ToDateTime(dr["Commodity_TenderEndDate"].ToString());
                    }
                    if (dr["Commodity_DeliveryStartDate"].ToString() != "")
                    {
                        dtpDeliveryStartDate.Value = Convert.ToDateTime(dr["Commodity_DeliveryStartDate"].ToString());
                    }
                    if (dr["Commodity_DeliveryEndDate"].ToString() != "")
                    {
                        dtpDeliveryEndDate.Value = Convert.ToDateTime(dr["Commodity_DeliveryEndDate"].ToString());
                    }
                    if (dr["Commodity_ExpiryDate"].ToString() != "")
                    {
                        dtpExpiryDate.Value = Convert.ToDateTime(dr["Commodity_ExpiryDate"].ToString());
                    }
                    // A missing conversion or price numerator or denominator is shown as "1.00",
                    // so a null pair reads as a 1/1 ratio.
                    if (dr["Commodity_ConvNumerator"].ToString() != "")
                    {
                        txtCommodityNumerator.Text = Convert.ToDecimal(dr["Commodity_ConvNumerator"].ToString()).ToString("0.00");
                    }
                    else
                    {
                        txtCommodityNumerator.Text = "1.00";
                    }
                    if (dr["Commodity_ConDenominator"].ToString() != "")
                    {
                        txtDenominator.Text = Convert.ToDecimal(dr["Commodity_ConDenominator"].ToString()).ToString("0.00");
                    }
                    else
                    {
                        txtDenominator.Text = "1.00";
                    }
                    if (dr["Commodity_PriceNumerator"].ToString() != "")
                    {
                        txtPriceNumerator.Text = Convert.ToDecimal(dr["Commodity_PriceNumerator"].ToString()).ToString("0.00");
                    }
                    else
                    {
                        txtPriceNumerator.Text = "1.00";
                    }
                    if (dr["Commodity_PriceDenominator"].ToString() != "")
                    {
                        txtPriceDenominator.Text = Convert.ToDecimal(dr["Commodity_PriceDenominator"].ToString()).ToString("0.00");
                    }
                    else
                    {
                        txtPriceDenominator.Text = "1.00";
                    }
                    if (dr["Commodity_DeliveryLot"].ToString() != "")
                    {
                        txtDeliveryLot.Text = Convert.ToDecimal(dr["Commodity_DeliveryLot"].ToString()).ToString("0.00");
                    }
                    if (dr["Commodity_DeliveryUnitID"].ToString() != "")
                    {
                        ddlDeliveryUnit.Text = dr["Commodity_DeliveryUnitID"].ToString();
                    }
                    if (dr["Commodity_QuoteLot"].ToString() != "")
                    {
                        txtQuoteLot.Text = Convert.ToDecimal(dr["Commodity_QuoteLot"].ToString()).ToString("0.00");
                    }
                    if (dr["Commodity_QuoteUnitID"].ToString() != "")
                    {
                        ddlQuoteUnit.Text = dr["Commodity_QuoteUnitID"].ToString();
                    }                    
                    // A null assayer is written as 0 into the in-memory row and then selects the
                    // "Select" entry added in Page_Load; the warehouse below is handled the same
                    // way.
                    if (dr["Commodity_AssayerID"] != DBNull.Value)
                    {
                        ddlAssayerName.Text = dr["Commodity_AssayerID"].ToString();
                    }
                    else
                    {
                        dr["Commodity_AssayerID"] = 0;
                        ddlAssayerName.Text = dr["Commodity_AssayerID"].ToString();
                    }
                    if (dr["Commodity_WareHouseID"] != DBNull.Value)
                    {
                        ddlWareHouse.Text = dr["Commodity_WareHouseID"].ToString();
                    }
                    else
                    {
                        dr["Commodity_WareHouseID"] = 0;
                        ddlWareHouse.Text = dr["Commodity_WareHouseID"].ToString();
                    }
                    // Clearing the selection first stops two items from being marked selected. The
                    // stored exchange must be one of the commodity exchanges bound in Page_Load,
                    // because FindByValue returns null otherwise and setting Selected then throws.
                    if (dr["Commodity_Exchange"].ToString() != "")
                    {
                        ddlExchange.SelectedIndex = -1;
                        ddlExchange.Items.FindByValue(dr["Commodity_Exchange"].ToString()).Selected = true; 
                    }
                    else
                    {
                        ddlExchange.SelectedIndex = 0;
                    }
                    // An expiry date of 9999-12-31 is the value Save and Add_Save write for a
                    // non-fixed expiry type. Here it selects the second expiry type and sets
                    // cpExpiryTypeRolling to "2" for the client script; any other date selects the
                    // first type.
                    if (dr["Commodity_ExpiryDate"] != DBNull.Value && Convert.ToDateTime(dr["Commodity_ExpiryDate"].ToString())== Convert.ToDateTime("9999-12-31"))
                    {
                        ddlExpiryType.SelectedIndex = 1;
                        ASPxCallbackPanel1.JSProperties["cpExpiryTypeRolling"] = "2";
                    }
                    else
                    {
                        ddlExpiryType.SelectedIndex = 0;
                    } 
                }
            }
        }
        else if (strSplitCommand[0] == "Save")
        {

            // Reads the series again with the same joins as Edit, and the update runs only if this
            // returns at least one row.
            dt = oDBEngine.GetDataTable("Master_Commodity MC Left Outer Join Master_Assayer MA On MC.Commodity_AssayerID=MA.Assayer_ID Left Outer Join Master_Warehouse MW On MC.Commodity_WarehouseID=MW.Warehouse_ID Inner Join Master_UOM UM on UM.UOM_ID=MC.Commodity_TradingUnitID", "UM.UOM_ShortName as ShortName,MC.*,MA.Assayer_Name as AssayerName,MA.*,MW.WareHouse_Name,MW.*", "MC.Commodity_ProductSeriesID=" + SqlId(hdnID.Value));
            if (dt.Rows.Count > 0)
            {
                // Builds the SET list. Text inputs have single quotes doubled and every id passes
                // through SqlId. When ddlExpiryType's value is "1", the seven contract, tender,
                // delivery and expiry dates come from the pickers; otherwise each is written as
                // '9999-12-31', and only the effective date keeps its picker value. Blank
                // conversion and price numerators or denominators become 1.00. Add_Save tests the
                // item text "Fixed" instead of the value "1", so both must keep referring to the
                // same entry.
                string Udt = "Commodity_TickerSymbol='" + txtTickerSymbol.Text.Replace("'", "''") + "',Commodity_TickerCode='" + txtTickerCode.Text.Replace("'", "''") + "',Commodity_EffectiveDate='" +
                dtpEffectivedate.Value + "',Commodity_AssayerID=" + SqlId(ddlAssayerName.SelectedValue) + ",Commodity_WareHouseID=" + SqlId(ddlWareHouse.SelectedValue) + ",Commodity_TradingLot='" +
                txtTradingLot.Text.Replace("'", "''") + "',Commodity_TradingUnitID=" + SqlId(ddlTradingUnit.SelectedValue) + ",Commodity_StrikePrice='" +
                txtStrikePrice.Text.Replace("'", "''") + "',Commodity_PriceTick='" + txtPriceTick.Text.Replace("'", "''") + "',Commodity_ContractStartDate='" +
                (ddlExpiryType.SelectedValue == "1" ? dtpContractStartDate.Value : "9999-12-31") + "',Commodity_ContractEndDate='" + (ddlExpiryType.SelectedValue == "1" ? dtpContractEndDate.Value : "9999-12-31") + "',Commodity_TenderStartDate='" +
                (ddlExpiryType.SelectedValue == "1" ? dtpTenderStartDate.Value : "9999-12-31") + "',Commodity_TenderEndDate='" + (ddlExpiryType.SelectedValue == "1" ? dtpTenderEndDate.Value : "9999-12-31") + "',Commodity_DeliveryStartDate='" +
                (ddlExpiryType.SelectedValue == "1" ? dtpDeliveryStartDate.Value : "9999-12-31") + "',Commodity_DeliveryEndDate='" + (ddlExpiryType.SelectedValue == "1" ? dtpDeliveryEndDate.Value : "9999-12-31") + "',Commodity_ExpiryDate='" +
                (ddlExpiryType.SelectedValue == "1" ? dtpExpiryDate.Value : "9999-12-31") + "',Commodity_ConvNumerator='" + (txtCommodityNumerator.Text.Trim() == string.Empty ? "1.00" : txtCommodityNumerator.Text.Replace("'", "''")) +
                "',Commodity_ConDenominator='" + (txtDenominator.Text.Trim() == string.Empty ? "1.00" : txtDenominator.Text.Replace("'", "''")) + "',Commodity_DeliveryLot='" + txtDeliveryLot.Text.Replace("'", "''") + "',Commodity_DeliveryUnitID=" + SqlId(ddlDeliveryUnit.SelectedValue) +
                ",Commodity_QuoteLot='" + txtQuoteLot.Text.Replace("'", "''") + "',Commodity_QuoteUnitID='" + SqlId(ddlQuoteUnit.SelectedValue) + "',Commodity_PriceNumerator='" + (txtPriceNumerator.Text.Trim() == string.Empty ? "1.00" : txtPriceNumerator.Text.Trim().Replace("'", "''")) +
                "',Commodity_PriceDenominator='" + (txtPriceDenominator.Text.Trim() == string.Empty ? "1.00" : txtPriceDenominator.Text.Trim().Replace("'", "''")) +
                "',Commodity_Exchange='" + SqlId(ddlExchange.SelectedValue) + "'";
                // Applies the SET list to the Master_Commodity row whose series id is in hdnID.
                oDBEngine.SetFieldValue("Master_Commodity", Udt, "Commodity_ProductSeriesID=" + SqlId(hdnID.Value) + "");
            }
        }        
        else if (strSplitCommand[0] == "Add")
        {
            // Prepares the form for a new series: the product name is filled, the text boxes and
            // drop-downs are reset, and the date pickers take the value returned by
            // oDBEngine.GetDate().
            string ProductID = Request.QueryString["id"].ToString();
            // Product type 11 with subtype 34 gives Identifier "FUTCOM" and Series "FF". Type 11
            // with subtype 35 gives "OPTCOM" and a two-letter series from option type and exercise
            // style, for example PUT with AMERICAN gives "PA". Any other combination gives NULL
            // for both. The same CASE text appears in Add_Save, so both copies must be changed
            // together.
            string FetchIdentifierSeries = @"Case 
	        When Products_ProductTypeID=11 and Products_ProductSubTypeID=34 Then 'FUTCOM' 
	        When Products_ProductTypeID=11 and Products_ProductSubTypeID=35 Then 'OPTCOM'
            End as Identifier,
            Case 
	            When Products_ProductTypeID=11 and Products_ProductSubTypeID=34 Then 'FF' 
	            When Products_ProductTypeID=11 and Products_ProductSubTypeID=35 Then
		            Case 
			            When Products_OptionType='CALL' and Products_ExerciseStyle='AMERICAN' Then  'CA'
			            When Products_OptionType='CALL' and Products_ExerciseStyle='EUROPIEAN' Then  'CE' 
			            When Products_OptionType='PUT' and Products_ExerciseStyle='AMERICAN' Then  'PA' 
			            When Products_OptionType='PUT' and Products_ExerciseStyle='EUROPIEAN' Then  'PE'
		            End
            End as Series";
            // Two fields are requested: element 0 is the identifier and element 1 the series.
            string[] IdentifierSeries = oDBEngine.GetFieldValue1("Master_Products", FetchIdentifierSeries, "Products_ID=" + SqlId(ProductID), 2);
            strProductName = oDBEngine.GetFieldValue1("Master_Products", "Products_Name", "Products_ID=" + SqlId(ProductID), 1);
            txtProductName.Text = strProductName[0];
            txtCommodityNumerator.Text = string.Empty;
            txtDeliveryLot.Text = string.Empty;
            txtDenominator.Text = string.Empty;
            txtPriceTick.Text = string.Empty;
            txtQuoteLot.Text = string.Empty;
            txtStrikePrice.Text = string.Empty;
            txtTickerCode.Text = string.Empty;
            txtTickerSymbol.Text = string.Empty;
            txtTradingLot.Text = string.Empty;
            
            // Index 0 is the "Select" or first entry of each drop-down.
            ddlAssayerName.SelectedIndex = 0;
            ddlDeliveryUnit.SelectedIndex = 0;
            ddlExchange.SelectedIndex = 0;
            ddlExchange.SelectedIndex=0;
            ddlExpiryType.SelectedIndex = 0;
            ddlQuoteUnit.SelectedIndex = 0;
            ddlTradingUnit.SelectedIndex = 0;
            ddlWareHouse.SelectedIndex = 0;

            // GetDate is called once for each of the eight pickers, and each call queries
            // oDBEngine separately.
            dtpContractEndDate.Date = oDBEngine.GetDate();
            dtpContractStartDate.Date = oDBEngine.GetDate();
            dtpDeliveryEndDate.Date = oDBEngine.GetDate();
            dtpDeliveryStartDate.Date = oDBEngine.GetDate();
            dtpEffectivedate.Date = oDBEngine.GetDate();
            dtpExpiryDate.Date = oDBEngine.GetDate();
            dtpTenderEndDate.Date = oDBEngine.GetDate();
            dtpTenderStartDate.Date = oDBEngine.GetDate();
            // Strike price is turned off for futures; options and any other identifier keep it
            // editable.
            if (IdentifierSeries[0] == "FUTCOM")
            {
                txtStrikePrice.Enabled = false;
            }
            else
            {
                txtStrikePrice.Enabled = true;
            }            
        }
        else if (strSplitCommand[0] == "Add_Save")
        {
            // A ticker symbol is required before anything is built or sent; without one, only the
            // "TickerSymbol is Required" message is returned.
            if (txtTickerSymbol.Text.Trim() != string.Empty)
            {
                string ProductID = Request.QueryString["id"].ToString();
                string FetchIdentifierSeries = @"Case 
	        When Products_ProductTypeID=11 and Products_ProductSubTypeID=34 Then 'FUTCOM' 
	        When Products_ProductTypeID=11 and Products_ProductSubTypeID=35 Then 'OPTCOM'
            End as Identifier,
            Case 
	            When Products_ProductTypeID=11 and Products_ProductSubTypeID=34 Then 'FF' 
	            When Products_ProductTypeID=11 and Products_ProductSubTypeID=35 Then
		            Case 
			            When Products_OptionType='CALL' and Products_ExerciseStyle='AMERICAN' Then  'CA'
			            When Products_OptionType='CALL' and Products_ExerciseStyle='EUROPIEAN' Then  'CE' 
			            When Products_OptionType='PUT' and Products_ExerciseStyle='AMERICAN' Then  'PA' 
			            When Products_OptionType='PUT' and Products_ExerciseStyle='EUROPIEAN' Then  'PE'
		            End
            End as Series";
                // Add_Save asks for the identifier and series again instead of relying on values
                // kept from the Add callback.
                string[] IdentifierSeries = oDBEngine.GetFieldValue1("Master_Products", FetchIdentifierSeries, "Products_ID=" + SqlId(ProductID), 2);
                
                #region Dataset Creation For Derivatives
                // A one-row table carries the new series to the stored procedure as XML. The
                // workRow assignments below use column positions, so these Columns.Add calls and
                // the indexes must stay in the same order.
                DataSet dsProductCommodityDerivatives = new DataSet();
                DataTable dtProductCommodityDerivatives = dsProductCommodityDerivatives.Tables.Add();

                dtProductCommodityDerivatives.Columns.Add(new DataColumn("ProductID", typeof(System.Int32)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("ExchangeSegmentID", typeof(System.Int32)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("TickerCode", typeof(System.String)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("ExpiryDate", typeof(DateTime)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("EffectiveDate", typeof(DateTime)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("TradingLot", typeof(decimal)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("TradingUnitID", typeof(int)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("DeliveryLot", typeof(decimal)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("DeliveryUnitID", typeof(int)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("QuoteLot", typeof(decimal)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("QuoteUnitID", typeof(int)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("StrikePrice", typeof(decimal)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("PriceTick", typeof(decimal)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("ContractStartDate", typeof(DateTime)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("ContractEndDate", typeof(DateTime)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("TenderStartDate", typeof(DateTime)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("TenderEndDate", typeof(DateTime)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("DeliveryStartDate", typeof(DateTime)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("DeliveryEndDate", typeof(DateTime)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("ConDenominator", typeof(decimal)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("ConvNumerator", typeof(decimal)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("WarehouseID", typeof(System.Int32)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("AssayerID", typeof(System.Int32)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("TickerSymbol",typeof(System.String)));

                dtProductCommodityDerivatives.Columns.Add(new DataColumn("Identifier", typeof(System.String)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("Series", typeof(System.String)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("SelectedExchange", typeof(System.String)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("PriceNumerator", typeof(System.String)));
                dtProductCommodityDerivatives.Columns.Add(new DataColumn("PriceDenominator", typeof(System.String)));
                DataRow workRow = dtProductCommodityDerivatives.NewRow();
                workRow[0] = Request.QueryString["id"].ToString();
                workRow[1] = Session["ExchangeSegmentID"].ToString();
                workRow[2] = txtTickerCode.Text.Trim();
                // A non-"Fixed" expiry type stores 9999-12-31, which Edit later shows as the
                // rolling type; the contract, tender and delivery dates follow the same rule.
                workRow[3] = ddlExpiryType.SelectedItem.Text == "Fixed" ? dtpExpiryDate.Value : "9999-12-31";
                workRow[4] = dtpEffectivedate.Value;
                // Blank lot, strike and tick inputs become "0.00", while blank ratio inputs become
                // "1.00"; each string is converted to the column's decimal type when it is
                // assigned.
                workRow[5] = txtTradingLot.Text.Trim() == string.Empty ? "0.00" : txtTradingLot.Text.Trim();
                workRow[6] = ddlTradingUnit.SelectedValue;
                workRow[7] = txtDeliveryLot.Text.Trim() == string.Empty ? "0.00" : txtDeliveryLot.Text.Trim();
                workRow[8] = ddlDeliveryUnit.SelectedValue;
                workRow[9] = txtQuoteLot.Text.Trim() == string.Empty ? "0.00" : txtQuoteLot.Text.Trim();
                workRow[10] = ddlQuoteUnit.SelectedValue;
                // Futures always get a strike price of 0.00, whatever the text box holds.
                workRow[11] = IdentifierSeries[0] == "FUTCOM" || txtStrikePrice.Text.Trim() == string.Empty ? "0.00" : txtStrikePrice.Text.Trim();
                workRow[12] = txtPriceTick.Text.Trim() == string.Empty ? "0.00" : txtPriceTick.Text.Trim();
                workRow[13] = ddlExpiryType.SelectedItem.Text == "Fixed" ? dtpContractStartDate.Value : "9999-12-31";
                workRow[14] = ddlExpiryType.SelectedItem.Text == "Fixed" ? dtpContractEndDate.Value : "9999-12-31";
                workRow[15] = ddlExpiryType.SelectedItem.Text == "Fixed" ? dtpTenderStartDate.Value : "9999-12-31";
                workRow[16] = ddlExpiryType.SelectedItem.Text == "Fixed" ? dtpTenderEndDate.Value : "9999-12-31";
                workRow[17] = ddlExpiryType.SelectedItem.Text == "Fixed" ? dtpDeliveryStartDate.Value : "9999-12-31";
                workRow[18] = ddlExpiryType.SelectedItem.Text == "Fixed" ? dtpDeliveryEndDate.Value : "9999-12-31";
                workRow[19] = txtDenominator.Text.Trim() == string.Empty ? "1.00" : txtDenominator.Text.Trim();
                workRow[20] = txtCommodityNumerator.Text.Trim() == string.Empty ? "1.00" : txtCommodityNumerator.Text.Trim();
                // Warehouse and assayer send their selected values, which are "0" when "Select" is
                // chosen.
                workRow[21] = ddlWareHouse.SelectedValue;
                workRow[22] = ddlAssayerName.SelectedValue;
                workRow[23] = txtTickerSymbol.Text.Trim();
                workRow[24] = IdentifierSeries[0];
                workRow[25] = IdentifierSeries[1];
                workRow[26] = ddlExchange.SelectedValue;
                workRow[27] = txtPriceNumerator.Text.Trim() == string.Empty ? "1.00" : txtPriceNumerator.Text.Trim();
                workRow[28] = txtPriceDenominator.Text.Trim() == string.Empty ? "1.00" : txtPriceDenominator.Text.Trim();
                dtProductCommodityDerivatives.Rows.Add(workRow);
                dtProductCommodityDerivatives.AcceptChanges();
                // Naming the table "Commodity" makes GetXml wrap each row in a Commodity element
                // inside the data set's root element, with one child element per column.
                dsProductCommodityDerivatives.Tables[0].TableName = "Commodity";
                #endregion

                #region Procedure Calling For Insert
                // ParaName, strType, ParaValue and ParaSize line up by position, nine entries
                // each. Only CommodityXML, CommOrDerive ("COMMODITYINSERT") and CreateUser carry
                // data for this insert; the other entries are sent as empty strings or "0".
                string[] ParaName = { "ProductName", "ProductShortName", "ProductSubTypeID", "ProductDerivedFromID", "ProductOptionType", "ProductExerciseStyle", "CommodityXML", "CommOrDerive", "CreateUser" };
                string[] strType ={  "V", "V", "I", "I", "I", "V", "V", "V", "I"};
                string[] ParaValue ={ string.Empty, string.Empty, "0", "0", "0", string.Empty, dsProductCommodityDerivatives.GetXml(), "COMMODITYINSERT", Session["UserID"].ToString() };
                string[] ParaSize = { "1000", "200", "", "", "", "100", "8000", "20", "" };
                // The procedure's return value selects the message sent to the client: 2 means
                // saved, 3 means the product already exists, and anything else is shown as a
                // failure.
                int recordAffected = SQLProcedures.Execute_Return_StoreProcedure("Insert_ProductCommodity_Derivative", ParaName, strType, ParaValue, ParaSize);
                if (recordAffected == 2)
                {
                    ASPxCallbackPanel1.JSProperties["cpIsInsert"] = "Successfully Saved";
                }
                else if (recordAffected == 3)
                {
                    ASPxCallbackPanel1.JSProperties["cpIsInsert"] = "Product Already Exists";
                }
                else
                {
                    ASPxCallbackPanel1.JSProperties["cpIsInsert"] = "Unable To Save!!!";
                }
                #endregion
                dsProductCommodityDerivatives.Dispose();
            }
            else
            {
                ASPxCallbackPanel1.JSProperties["cpIsInsert"] = "TickerSymbol is Required";
            }
        }
        else if (strSplitCommand[0] == "ValidationFailed")
        {
            // Only the product name is refilled here; the other controls keep the values posted
            // with this callback.
            string ProductID = Request.QueryString["id"].ToString();
            strProductName = oDBEngine.GetFieldValue1("Master_Products", "Products_Name", "Products_ID=" + SqlId(ProductID), 1);
            txtProductName.Text = strProductName[0];
        }
    }
}
