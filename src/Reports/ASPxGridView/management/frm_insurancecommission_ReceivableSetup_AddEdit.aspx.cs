/*
 * Backs a page that adds or edits one commission receivable setup row in Config_InsCommissionMain
 * and manages its detail rows in Config_InsCommissionDetail. The query-string id carries a mode,
 * an insurer ID and label, and in edit mode the main row ID. Page_Load stores that ID in
 * Session["KeyVal"], and btnsave_Click sets the same key after inserting a new main row; bindGrid,
 * addDetails and the callback handlers all read it. Detail add, load, update and delete run
 * through ASPxCallbackPanel1_Callback, whose '~'-separated parameter picks the action, and the
 * outcome reaches the browser through returnVal as the cpLast property.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class management_frm_insurancecommission_ReceivableSetup_AddEdit : System.Web.UI.Page
{
    DBEngine oDBEngine = new DBEngine(string.Empty);
    Converter objConverter = new Converter();
    /// <summary>
    /// Result code for the current callback: "Y", "No", or "N~message". It is set by
    /// ASPxCallbackPanel1_Callback or addDetails and read back in
    /// ASPxCallbackPanel1_CustomJSProperties. It is an instance field, so it starts empty on every
    /// request.
    /// </summary>
    string returnVal = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Setup and record loading run only on the first GET. On postbacks the grid is rebound so
        // it still has a data source.
        if (IsPostBack == false)
        {
            Effectivefrom.EditFormatString = objConverter.GetDateFormat("date");
            deivefrom.EditFormatString = objConverter.GetDateFormat("date");
            deriveto.EditFormatString = objConverter.GetDateFormat("date");
            txtORCcompany.Attributes.Add("onkeyup", "CallTdsAccount(" + txtORCcompany.ClientID + ",'Company',event)");
            txtApplicableTDS.Attributes.Add("onkeyup", "CallTdsAccount(" + txtApplicableTDS.ClientID + ",'SearchTdsTcsCode',event)");
            txtproduct.Attributes.Add("onkeyup", "show_Scheme(this,'SearchTransInsuranceWithAll',event)");
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "pageload", "<script>Pahe_Load();</script>");
            // Shows the name of the company held in Session["LastCompany"]. That session key must
            // already be set, or ToString throws.
            lblCompany.Text = oDBEngine.GetFieldValue(" tbl_master_company ", " cmp_Name ", " cmp_internalid='" + HttpContext.Current.Session["LastCompany"].ToString() + "'", 1)[0, 0];
            // The id parameter is '~'-separated: segment 0 is the mode, 1 the insurer ID, 2 the
            // insurer label and 3 the main row ID (edit only). For example "EDIT~X~Y~42" selects
            // edit mode with KeyVal "42".
            lblInsurerComp.Text = Request.QueryString["id"].Split('~')[2];
            InsurenceComp.Value = Request.QueryString["id"].Split('~')[1];
            // Clearing the key here keeps bindGrid from showing detail rows of an earlier setup in
            // add mode until a main row is saved.
            Session["KeyVal"] = "";

            // Any mode other than the exact text "ADD" is treated as edit.
            if (Request.QueryString["id"].Split('~')[0] == "ADD")
            {
                GridAdd.Value = "Add";
            }
            else
            {
                GridAdd.Value = "Edit";
                // In edit mode the main row cannot be saved again; btnsave_Click would only raise
                // an alert.
                btnsave.Enabled = false;
                // SqlNumber turns a non-numeric segment into "0", so a bad id loads no detail rows
                // instead of breaking the query.
                Session["KeyVal"] = SqlNumber(Request.QueryString["id"].Split('~')[3]);
                // The six returned columns are, in order: ORC company name, ORC company ID, TDS
                // code, TDS label, date-from and service-tax flag. The indexes below read them by
                // that position.
                string[,] ReceivableSetup = oDBEngine.GetFieldValue(" Config_InsCommissionMain ", " (select cmp_Name from tbl_master_company where cmp_internalid=InsCommissionMain_ORCCompanyID) as ORCcompany, InsCommissionMain_ORCCompanyID,InsCommissionMain_TDSType,(select ltrim(rtrim(tdstcs_description))+' ['+ltrim(rtrim(tdstcs_code))+']' from master_tdstcs where tdstcs_code=InsCommissionMain_TDSType) as TDStype,InsCommissionMain_DateFrom ,InsCommissionMain_STAX", " InsCommissionMain_ID=" + SqlNumber(Request.QueryString["id"].Split('~')[3]), 6);
                txtORCcompany.Text = ReceivableSetup[0, 0];
                txtORCcompany_hidden.Text = ReceivableSetup[0, 1];
                txtApplicableTDS.Text = ReceivableSetup[0, 3];
                txtApplicableTDS_hidden.Text = ReceivableSetup[0, 2];
                Effectivefrom.Value = Convert.ToDateTime(ReceivableSetup[0, 4]);
                DropDownTax.SelectedValue = ReceivableSetup[0, 5];

                bindGrid();
                
                // The header fields are locked because the main entry of an existing setup is not
                // editable here; only its detail rows change.
                txtApplicableTDS.Enabled = false;
                txtORCcompany.Enabled = false;
                Effectivefrom.Enabled = false;
                DropDownTax.Enabled = false;
            }
            Session["KeyVal_InternalID"] = "";
        }
        else
        {
            bindGrid();
        }
    }
    protected void btnsave_Click(object sender, EventArgs e)
    {
        // GridAdd is "Add" only until the first successful save, after which it becomes "AddNew".
        // Both "Edit" and "AddNew" fall to the alert branch.
        if (GridAdd.Value == "Add")
        {
            string[,] dpnId;
            // Looks for the still-open main entry (DateTo null) with the same company, insurer,
            // ORC company and TDS type, taking the one with the latest DateFrom. The code treats a
            // first cell of "n" as no match.
            dpnId = oDBEngine.GetFieldValue(" Config_InsCommissionMain ", " top 1 InsCommissionMain_ID ", " InsCommissionMain_CompanyID='" + HttpContext.Current.Session["LastCompany"].ToString() + "' and InsCommissionMain_InsurerID='" + SqlText(Request.QueryString["id"].Split('~')[1]) + "' and InsCommissionMain_ORCCompanyID='" + SqlText(txtORCcompany_hidden.Text) + "' and InsCommissionMain_TDSType='" + SqlText(txtApplicableTDS_hidden.Text) + "' and InsCommissionMain_DateTo is NULL ", 1, " InsCommissionMain_DateFrom desc ");
            if (dpnId[0, 0] != "n")
            {
                // Closes the open entry on the day before the new effective date, so the two
                // ranges do not overlap. An effective day 10 closes the old entry on day 9.
                oDBEngine.SetFieldValue(" Config_InsCommissionMain ", " InsCommissionMain_DateTo='" + Convert.ToDateTime(Effectivefrom.Value.ToString()).AddDays(-1).ToString() + "'", " InsCommissionMain_ID=" + dpnId[0, 0]);
            }

            // The new main entry is inserted with no DateTo, which makes it the open entry that
            // the next save for the same combination will close.
            oDBEngine.InsurtFieldValue(" Config_InsCommissionMain ", " InsCommissionMain_CompanyID,InsCommissionMain_InsurerID,InsCommissionMain_ORCCompanyID,InsCommissionMain_TDSType,InsCommissionMain_DateFrom,InsCommissionMain_CreateUser,InsCommissionMain_CreateDateTime,InsCommissionMain_STAX ", "'" + HttpContext.Current.Session["LastCompany"].ToString() + "','" + SqlText(Request.QueryString["id"].Split('~')[1]) + "','" + SqlText(txtORCcompany_hidden.Text) + "','" + SqlText(txtApplicableTDS_hidden.Text) + "','" + Effectivefrom.Value + "','" + HttpContext.Current.Session["userid"].ToString() + "',getdate(),'" + SqlText(DropDownTax.SelectedItem.Value) + "'");  

            GridAdd.Value = "AddNew";
            btnsave.Enabled = false;

            string[,] keyVal;
            // Reads the new row's key back as the highest matching ID. The filter repeats the
            // insert's values but not the DateTo condition.
            keyVal = oDBEngine.GetFieldValue(" Config_InsCommissionMain ", " top 1 InsCommissionMain_ID ", " InsCommissionMain_CompanyID='" + HttpContext.Current.Session["LastCompany"].ToString() + "' and InsCommissionMain_InsurerID='" + SqlText(Request.QueryString["id"].Split('~')[1]) + "' and InsCommissionMain_ORCCompanyID='" + SqlText(txtORCcompany_hidden.Text) + "' and InsCommissionMain_TDSType='" + SqlText(txtApplicableTDS_hidden.Text) + "'", 1, " InsCommissionMain_ID desc");
           
            // From here on addDetails and bindGrid attach and list detail rows under this main
            // entry.
            Session["KeyVal"] = keyVal[0, 0].ToString();
            
        }
        else
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "CantAdd", "<script language='javascript'>alert('You can not edit this main entry. Rather make a new entry!')</script>");
        }
    }
    protected void ASPxCallbackPanel1_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {

        DataTable myDT = new DataTable();
        // Parameter layouts: "AddNew~upfrontSlab~orcSlab", "Edit~detailId",
        // "UpdateOld~detailId~upfrontSlab~orcSlab", "Delete~detailId" and "blnkForm". Any other
        // action leaves returnVal empty.
        string[] data = e.Parameter.Split('~');
        if (data[0] == "AddNew")
        {
            string[,] getDate;
            // Duplicate check: looks for a detail row under the current main entry with the same
            // product, premium mode and business type. Only the first returned row is compared
            // below.
            getDate = oDBEngine.GetFieldValue(" Config_InsCommissionDetail ", " InsCommissionDetail_SpecialDateFrom,InsCommissionDetail_SpecialDateTo ", " InsCommissionDetail_ProductID='" + SqlText(txtproduct_hidden.Text) + "' and InsCommissionDetail_MainID='" + SqlText(Session["KeyVal"].ToString()) + "' and InsCommissionDetail_PremiumMode='" + SqlText(cmbPremiumMode.Value) + "' and InsCommissionDetail_BusinessType='" + SqlText(cmbBusinessType.Value) + "'", 1);
            if (getDate[0, 0] == "n")
            {
                addDetails(data);
            }
            else
            {
                // An existing row without special dates does not block the add.
                if (getDate[0, 0].ToString() == "" && getDate[0, 1].ToString() == "")
                {
                    addDetails(data);
                }
                else
                {
                    // Adds when either special-date editor is empty. Otherwise it adds when the
                    // entered from-date differs from the existing row's from-date and the entered
                    // to-date falls after it. All other cases are reported as a duplicate.
                    if (deivefrom.Value == null || deriveto.Value == null || ((Convert.ToDateTime(getDate[0, 0].ToString()) != Convert.ToDateTime(deivefrom.Value.ToString())) && (Convert.ToDateTime(deriveto.Value.ToString())) > (Convert.ToDateTime(getDate[0, 0].ToString()))))
                    {
                        addDetails(data);
                    }
                    else
                    {
                        returnVal = "N~This product has been already added.";
                    }
                }
            }
        }
        else if (data[0] == "blnkForm")
        {
            BlankForm();
            returnVal = "No";
        }
        else if (data[0] == "Edit")
        {
            myDT = oDBEngine.GetDataTable(" Config_InsCommissionDetail ", " (select prds_description from tbl_master_products where prds_internalId=InsCommissionDetail_ProductID) as Product, InsCommissionDetail_ProductID,InsCommissionDetail_PremiumMode,InsCommissionDetail_BusinessType,InsCommissionDetail_UpfrontRate,InsCommissionDetail_UpfrontSlab,InsCommissionDetail_STaxUpfront,InsCommissionDetail_TopUpRate,InsCommissionDetail_ORCRate,InsCommissionDetail_ORCSlab,InsCommissionDetail_STaxORC,InsCommissionDetail_SpecialDateFrom,InsCommissionDetail_SpecialDateTo ", " InsCommissionDetail_ID= " + SqlNumber(data[1]));
            if (myDT.Rows.Count > 0)
            {
                // For the product value "All" there is no product record to name, so the stored
                // code itself is shown.
                if (myDT.Rows[0]["InsCommissionDetail_ProductID"].ToString().Trim() != "All")
                {
                    txtproduct_hidden.Text = myDT.Rows[0]["InsCommissionDetail_ProductID"].ToString();
                    txtproduct.Text = myDT.Rows[0]["Product"].ToString();
                }
                else
                {
                    txtproduct_hidden.Text = myDT.Rows[0]["InsCommissionDetail_ProductID"].ToString();
                    txtproduct.Text = myDT.Rows[0]["InsCommissionDetail_ProductID"].ToString();
                }


                cmbPremiumMode.Value = myDT.Rows[0]["InsCommissionDetail_PremiumMode"].ToString();
                cmbBusinessType.Value = myDT.Rows[0]["InsCommissionDetail_BusinessType"].ToString();
                txtCommissionRate.Text = myDT.Rows[0]["InsCommissionDetail_UpfrontRate"].ToString();
                if (myDT.Rows[0]["InsCommissionDetail_UpfrontSlab"] != null || myDT.Rows[0]["InsCommissionDetail_UpfrontSlab"].ToString()!="")
                {
                    TextBox1.Text = myDT.Rows[0]["InsCommissionDetail_UpfrontSlab"].ToString();
                }
                else
                {
                    TextBox1.Text = "";
                }
                txtStaxCommission.Text = myDT.Rows[0]["InsCommissionDetail_STaxUpfront"].ToString();
                txtTopUpCommRate.Text = myDT.Rows[0]["InsCommissionDetail_TopUpRate"].ToString();
                txtORCrate.Text = myDT.Rows[0]["InsCommissionDetail_ORCRate"].ToString();
                if (myDT.Rows[0]["InsCommissionDetail_ORCSlab"].ToString() != "")
                {
                    TextBox2.Text = myDT.Rows[0]["InsCommissionDetail_ORCSlab"].ToString();
                }
                else
                {
                    TextBox2.Text ="";
                }
                
                txtServieceTax.Text = myDT.Rows[0]["InsCommissionDetail_STaxORC"].ToString();
                // An empty value or the exact text "1/1/1900 12:00:00 AM" leaves the editor
                // untouched, so it keeps any value it already holds.
                if (myDT.Rows[0]["InsCommissionDetail_SpecialDateFrom"].ToString() != "" && myDT.Rows[0]["InsCommissionDetail_SpecialDateFrom"].ToString() != "1/1/1900 12:00:00 AM")
                {
                    deivefrom.Value = Convert.ToDateTime(myDT.Rows[0]["InsCommissionDetail_SpecialDateFrom"].ToString());
                }
                if (myDT.Rows[0]["InsCommissionDetail_SpecialDateTo"].ToString() != "" && myDT.Rows[0]["InsCommissionDetail_SpecialDateTo"].ToString() != "1/1/1900 12:00:00 AM")
                {
                    deriveto.Value = Convert.ToDateTime(myDT.Rows[0]["InsCommissionDetail_SpecialDateTo"].ToString());
                }
                
            }
            // "Y" is returned even when no row matched the ID.
            returnVal = "Y";
        }
        else if (data[0] == "UpdateOld")
        {
            // The update rewrites every detail column, setting NULL where a field is blank, so
            // cleared fields are erased rather than left as they were.
            string valueToSave = "InsCommissionDetail_ProductID='" + SqlText(txtproduct_hidden.Text) + "',InsCommissionDetail_PremiumMode='" + SqlText(cmbPremiumMode.Value) + "',InsCommissionDetail_BusinessType='" + SqlText(cmbBusinessType.Value) + "'";
            // A rate and its slab are exclusive: a typed rate nulls the slab, and a blank rate
            // nulls the rate and takes the slab from data[2]. With a blank rate and an empty slab
            // parameter, the slab column is not changed.
            if (txtCommissionRate.Text != "")
            {
                valueToSave = valueToSave + ",InsCommissionDetail_UpfrontRate='" + SqlText(txtCommissionRate.Text) + "',InsCommissionDetail_UpfrontSlab=null";
            }
            else
            {
                valueToSave = valueToSave + ",InsCommissionDetail_UpfrontRate=null";
                if (data[2] != "")
                {
                    valueToSave = valueToSave + ",InsCommissionDetail_UpfrontSlab='" + SqlText(data[2]) + "'";
                }
               
            }
            if (txtStaxCommission.Text.Trim()!="")
            {
                valueToSave = valueToSave + ",InsCommissionDetail_STaxUpfront='" + SqlText(txtStaxCommission.Text) + "'";
            }
            else
            {
                valueToSave = valueToSave + ",InsCommissionDetail_STaxUpfront=null";
            }
            if (txtTopUpCommRate.Text.Trim() != "")
            {
                valueToSave = valueToSave + ",InsCommissionDetail_TopUpRate='" + SqlText(txtTopUpCommRate.Text) + "'";
            }
            else
            {
                valueToSave = valueToSave + ",InsCommissionDetail_TopUpRate=null";
            }
            // The ORC rate and ORC slab follow the same either/or rule, with the slab taken from
            // data[3].
            if (txtORCrate.Text.Trim() != "")
            {
                valueToSave = valueToSave + ",InsCommissionDetail_ORCRate='" + SqlText(txtORCrate.Text) + "',InsCommissionDetail_ORCSlab=null";
            }
            else
            {
                valueToSave = valueToSave + ",InsCommissionDetail_ORCRate=null"; 
                if (data[3] != "")
                {
                  valueToSave = valueToSave + ",InsCommissionDetail_ORCSlab='" + SqlText(data[3]) + "'";

                }
             }
            if (txtServieceTax.Text.Trim() != "")
            {
                valueToSave = valueToSave + ",InsCommissionDetail_STaxORC='" + SqlText(txtServieceTax.Text) + "'";
            }
            else
            {
                valueToSave = valueToSave + ",InsCommissionDetail_STaxORC=null";
            }

            if (deivefrom.Value != null)
            {
                valueToSave = valueToSave + ",InsCommissionDetail_SpecialDateFrom='" + deivefrom.Value + "'";
            }
            else
            {
                valueToSave = valueToSave + ",InsCommissionDetail_SpecialDateFrom=null";
            }
            if (deriveto.Value != null)
            {
                valueToSave = valueToSave + ",InsCommissionDetail_SpecialDateTo='" + deriveto.Value + "'";
            }
            else
            {
                valueToSave = valueToSave + ",InsCommissionDetail_SpecialDateTo=null";
            }
            // Records who modified the row and stamps the database server's current time.
            valueToSave = valueToSave + ",InsCommissionDetail_ModifyUser='" + HttpContext.Current.Session["userid"].ToString() + "',InsCommissionDetail_ModifyDateTime=getdate() ";
            oDBEngine.SetFieldValue(" Config_InsCommissionDetail ", valueToSave, " InsCommissionDetail_ID=" + SqlNumber(data[1]));

            returnVal = "Y";
        }
        else if (data[0] == "Delete")
        {
             // The condition string also carries a delete of the Config_InsCommissionTrail rows
             // for the same detail ID, so the detail row and its trail rows are removed in one
             // call.
             oDBEngine.DeleteValue(" Config_InsCommissionDetail ", " InsCommissionDetail_ID=" + SqlNumber(data[1]) + "; delete from Config_InsCommissionTrail where InsCommissionTrail_DetailID=" + SqlNumber(data[1]));
            returnVal = "Y";
        }


    }
    /// <summary>
    /// Inserts one detail row under Session["KeyVal"] and sets returnVal from the affected-row
    /// count. Here data[1] is the upfront slab and data[2] the ORC slab, one position earlier than
    /// in UpdateOld. Blank optional fields are left out of the column list, so they take the
    /// table's defaults.
    /// </summary>
    private void addDetails(string[] data)
    {
        string cols=" InsCommissionDetail_MainID,InsCommissionDetail_ProductID,InsCommissionDetail_PremiumMode,InsCommissionDetail_BusinessType";
        // The main ID is spliced in unquoted, so Session["KeyVal"] must hold a number;
        // btnsave_Click or Page_Load sets it before any detail can be added.
        string vals = Session["KeyVal"].ToString() + ",'" + SqlText(txtproduct_hidden.Text) + "','" + SqlText(cmbPremiumMode.Value) + "','" + SqlText(cmbBusinessType.Value) + "'";
        if (txtCommissionRate.Text != "")
        {
            cols = cols + ",InsCommissionDetail_UpfrontRate";
            vals = vals + ",'" + SqlText(txtCommissionRate.Text) + "'";
        }
        else
        {
            // With no upfront rate, the slab from the callback parameter is stored, even when it
            // is empty.
            cols = cols + ",InsCommissionDetail_UpfrontSlab";
            vals = vals + ",'" + SqlText(data[1]) + "'";
        }
        if (txtStaxCommission.Text.Trim() != "")
        {
            cols = cols + ",InsCommissionDetail_STaxUpfront";
            vals = vals + ",'" + SqlText(txtStaxCommission.Text) + "'";
        }
        if (txtTopUpCommRate.Text.Trim() != "")
        {
            cols = cols + ",InsCommissionDetail_TopUpRate";
            vals = vals + ",'" + SqlText(txtTopUpCommRate.Text) + "'";
        }

        if (txtORCrate.Text != "")
        {
            cols = cols + ",InsCommissionDetail_ORCRate";
            vals = vals + ",'" + SqlText(txtORCrate.Text) + "'";
        }
        else
        {
            cols = cols + ",InsCommissionDetail_ORCSlab";
            vals = vals + ",'" + SqlText(data[2]) + "'";
        }
        if (txtServieceTax.Text != "")
        {
            cols = cols + ",InsCommissionDetail_STaxORC";
            vals = vals + ",'" + SqlText(txtServieceTax.Text) + "'";
        }
        if (deivefrom.Value != null)
        {
            cols = cols + ",InsCommissionDetail_SpecialDateFrom";
            vals = vals + ",'" + deivefrom.Value + "'";
        }
        if (deriveto.Value!=null)
            {
                cols = cols + ",InsCommissionDetail_SpecialDateTo";
                vals = vals + ",'" + deriveto.Value + "'";
            }
        cols = cols + ",InsCommissionDetail_CreateUser,InsCommissionDetail_CreateDateTime";
        vals = vals + ",'" + HttpContext.Current.Session["userid"].ToString() + "',getdate()";
        // Any count above zero is reported as success. Zero sends "N~Not Updated!" to the client.
        int rowAffected = oDBEngine.InsurtFieldValue(" Config_InsCommissionDetail ", cols, vals);
        if (rowAffected > 0)
        {
            returnVal = "Y";
        }
        else
        {
            returnVal = "N~Not Updated!";
        }
    }
    /// <summary>
    /// Resets the detail-entry controls after a "blnkForm" callback. It does not touch the main
    /// entry or Session["KeyVal"].
    /// </summary>
    private void BlankForm()
    {
        txtproduct_hidden.Text = "";
        txtproduct.Text = "";
        cmbPremiumMode.SelectedIndex = -1;
        cmbBusinessType.SelectedIndex = -1;
        txtCommissionRate.Text = "";
        TextBox1.Text = "";
        txtStaxCommission.Text = "";
        txtTopUpCommRate.Text = "";
        txtORCrate.Text = "";
        TextBox2.Text ="";
        txtServieceTax.Text = "";
        // The date editors get the literal string below rather than null.
        deivefrom.Value = "01-01-0100";
        deriveto.Value = "01-01-0100";
    }
    private void ShowBlankTrailForm()
    {
  
    }
    protected void ASPxCallbackPanel1_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        // Sends the last callback's result code to the client as cpLast.
        e.Properties["cpLast"] = returnVal;
    }
    protected void cmbTrailCommissionClab_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        // No lookup is done for "All", so the session flag keeps its previous value, which is the
        // empty string set on first load.
        if (txtproduct_hidden.Text != "All")
        {
            string[,] InternalID = oDBEngine.GetFieldValue("  tbl_master_products ", " prds_productType ", "  prds_internalId='" + SqlText(txtproduct_hidden.Text) + "'", 1);

            // The flag becomes "T" only when the product type is exactly "IG" and "F" for any
            // other type or no match. cmbTrailCommissionClab_CustomJSProperties passes it to the
            // client as cpCmbCall.
            if (InternalID[0, 0] == "IG")
            {
                Session["KeyVal_InternalID"] = "T";
            }
            else
            {
                Session["KeyVal_InternalID"] = "F";
            }

        }
    }
    protected void cmbTrailCommissionClab_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpCmbCall"] = Session["KeyVal_InternalID"].ToString();
    }
    protected void BrokerageDetailGrid_CustomCallback(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCustomCallbackEventArgs e)
    {
        bindGrid();
    }

    /// <summary>
    /// Lists the detail rows of the main entry in Session["KeyVal"] and does nothing while that key
    /// is empty. Single-letter codes are turned into labels in SQL, for example PremiumMode "Q"
    /// shows as Quarterly and BusinessType "N" as Individual-Non Resident; unknown codes show N/A.
    /// </summary>
    void bindGrid()
    {
        if (Convert.ToString(Session["KeyVal"]) != "")
        {
            DataTable listDT = oDBEngine.GetDataTable(" [Config_InsCommissionDetail] ", " [InsCommissionDetail_ID],(case InsCommissionDetail_ProductID when 'All' then 'All' else (select prds_description from tbl_master_products where prds_internalId=[InsCommissionDetail_ProductID]) end) as product, (case [InsCommissionDetail_PremiumMode] when 'M' then 'Monthly' when 'Q' then 'Quarterly' when 'H' then 'Half-Yearly' when 'Y' then 'Yearly' when 'A' then 'Any' else 'N/A' end) as mode, (case [InsCommissionDetail_BusinessType] when 'I' then 'Individual-Resident' when 'C' then 'Corporate' when 'T' then 'Trust' when 'N' then 'Individual-Non Resident' when 'A' then 'Any' else 'N/A' end) as Type, [InsCommissionDetail_UpfrontRate],[InsCommissionDetail_UpfrontSlab],[InsCommissionDetail_ORCRate],[InsCommissionDetail_ORCSlab]", " [InsCommissionDetail_MainID]=" + Session["KeyVal"].ToString());
            BrokerageDetailGrid.DataSource = listDT.DefaultView;
            BrokerageDetailGrid.DataBind();
        }
    }
    /// <summary>
    /// Doubles single quotes so the value can sit inside a quoted SQL literal: O'Neil becomes
    /// O''Neil. Null becomes an empty string.
    /// </summary>
    private static string SqlText(object value)
    {
        return (Convert.ToString(value) ?? string.Empty).Replace("'", "''");
    }
    /// <summary>
    /// Passes only text that parses as a long. "42" stays "42", while "abc", an empty string or an
    /// out-of-range number becomes "0", which matches no row.
    /// </summary>
    private static string SqlNumber(string value)
    {
        long number;
        return long.TryParse(value, out number) ? number.ToString() : "0";
    }
}
