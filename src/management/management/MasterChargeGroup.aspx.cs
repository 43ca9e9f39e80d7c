/*
 * Lists charge groups of one type, picked from the "requesttype" query string, in a DevExpress
 * grid. It also exports the grid, toggles filtering through callbacks, and deletes a group only
 * when no configuration table still refers to its code. Page_Load sets the grid's select command
 * and rebinds on every request, including callbacks, so later handlers always work against the
 * type chosen in the URL. The delete handler keeps the latest lookup in the m2 field and reports
 * its outcome to the client through the cpDelmsg grid property.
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
public partial class management_MasterChargeGroup : System.Web.UI.Page
{
    #region Variables

    DataTable myTable = new DataTable();
    DataTable dtgroup = new DataTable();

    System.Data.DataSet newDataSet = new System.Data.DataSet();
    /// <summary>
    /// The connection string is read from the app settings key "DBConnectionDefault".
    /// </summary>
    DBEngine oDBEngine = new DBEngine(ConfigurationSettings.AppSettings["DBConnectionDefault"]);
    int i;
    System.Data.DataRow myRow;
    /// <summary>
    /// Holds the latest lookup from ChargeGroupGrid_RowDeleting; the code treats a first cell of
    /// "n" as "no referencing row found".
    /// </summary>
    string[,] m2;
    #endregion Variables
    /// <summary>
    /// The page-access check runs only on the first request, using the full request URL; postbacks
    /// and callbacks skip it.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string strUrl = System.Web.HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(strUrl);
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // With no "userid" in session the SignOff script is registered, but the method does not
        // return, so the grid below still binds.
        if (System.Web.HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");

        // "BR" selects type 1 and "CH" selects type 2. Any other value, including a missing
        // parameter, falls to the last branch and lists type 3, leaving hdType and lblhdr as the
        // markup sets them.
        string gettype = Convert.ToString(Request.QueryString["requesttype"]);

        if (gettype == "BR")
        {
            hdType.Value = "BR";
            // The query turns the numeric type into a label and shows ChargeGroup_IsDefault 'yes'
            // as 'Y' and anything else as blank.
            chargegroupDataSource.SelectCommand = "SELECT case when ChargeGroup_Type=1 then 'Brokerage' when ChargeGroup_Type=2 then 'Charges' else 'DP Charges' end as ChargeGroup_Type,ChargeGroup_ID,ChargeGroup_Name,ChargeGroup_Code,case when ChargeGroup_IsDefault='yes' then 'Y' else '' end  as ChargeGroup_IsDefault from Master_ChargeGroup where ChargeGroup_Type='1'";
            lblhdr.Text = "Brokerage";
            lblhdr.Visible = true;
        }
        else if (gettype == "CH")
        {
            hdType.Value = "CH";
            chargegroupDataSource.SelectCommand = "SELECT case when ChargeGroup_Type=1 then 'Brokerage' when ChargeGroup_Type=2 then 'Charges' else 'DP Charges' end as ChargeGroup_Type,ChargeGroup_ID,ChargeGroup_Name,ChargeGroup_Code,case when ChargeGroup_IsDefault='yes' then 'Y' else '' end  as ChargeGroup_IsDefault from Master_ChargeGroup where ChargeGroup_Type='2' ";
            lblhdr.Text = "Charges";
            lblhdr.Visible = true;
        }
        else
        {
            chargegroupDataSource.SelectCommand = "SELECT case when ChargeGroup_Type=1 then 'Brokerage' when ChargeGroup_Type=2 then 'Charges' else 'DP Charges' end as ChargeGroup_Type,ChargeGroup_ID,ChargeGroup_Name,ChargeGroup_Code,case when ChargeGroup_IsDefault='yes' then 'Y' else '' end  as ChargeGroup_IsDefault from Master_ChargeGroup where ChargeGroup_Type='3'";
        }
        // cpDelmsg is cleared here because Page_Load runs before RowDeleting, so a delete message
        // reaches the client only on the request that set it.
        ChargeGroupGrid.DataBind();
        ChargeGroupGrid.JSProperties["cpDelmsg"] = null;

    }
    protected void cmbExport_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Values 1 to 4 map to PDF, XLS, RTF and CSV. Other numbers do nothing, and a non-numeric
        // value makes int.Parse throw.
        int val = int.Parse(cmbExport.SelectedItem.Value.ToString());

        switch (val)
        {
            case 1:
            exporter.WritePdfToResponse();
            break;

            case 2:
            exporter.WriteXlsToResponse();
            break;

            case 3:
            exporter.WriteRtfToResponse();
            break;

            case 4:
            exporter.WriteCsvToResponse();
            break;
        }

    }
    protected void btnSearch(object sender, EventArgs e)
    {
        ChargeGroupGrid.Settings.ShowFilterRow = true;
    }
    /// <summary>
    /// "s" shows the filter row and "All" clears the filter. Every parameter, known or not, then
    /// clears the sort and rebinds.
    /// </summary>
    protected void ChargeGroupGrid_CustomCallback(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCustomCallbackEventArgs e)
    {
        if (e.Parameters == "s")
        {
            ChargeGroupGrid.Settings.ShowFilterRow = true;
        }
        else if (e.Parameters == "All")
        {
            ChargeGroupGrid.FilterExpression = string.Empty;
        }
        ChargeGroupGrid.ClearSort();
        ChargeGroupGrid.DataBind();
    }
    /// <summary>
    /// A missing or blank ChargeGroup_ID key skips the whole handler. Otherwise the group's type
    /// and code are read, and the tables that can use that code are checked in order, stopping at
    /// the first hit. For example, a type 2 group whose code appears in Config_TranCharge gets a
    /// non-"n" m2, so every later check is skipped and the "Cannot Delete" message is sent.
    /// </summary>
    public void ChargeGroupGrid_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        if (e.Keys["ChargeGroup_ID"] != null && e.Keys["ChargeGroup_ID"].ToString().Trim() != "")
        {
            string getid = e.Keys["ChargeGroup_ID"].ToString();
            SqlParameter[] ID = { new SqlParameter("@ID", getid) };
            // Two columns are requested, so [0,0] is ChargeGroup_Type and [0,1] is
            // ChargeGroup_Code. The code is what the reference tables store, not the ID.
            string[,] CheckGropDetails = oDBEngine.GetFieldValue("Master_ChargeGroup", "ChargeGroup_Type,ChargeGroup_Code", "ChargeGroup_ID=@ID", 2, ID);
            SqlParameter[] Code = { new SqlParameter("@Code", Convert.ToString(CheckGropDetails[0, 1])) };
            if (CheckGropDetails[0, 0] == "1")
            {
                // Type 1 (brokerage) groups are looked for first in Config_BrokerageMain and then
                // in trans_chargegroupmembers.
                m2 = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_ID", "BrokerageMain_CustomerID=@Code", 1, Code);
                if (m2[0, 0] == "n")
                {
                    m2 = oDBEngine.GetFieldValue("trans_chargegroupmembers", "Chargegroupmembers_ID", "Chargegroupmembers_GroupCode=@Code", 1, Code);
                }
            }
            else if (CheckGropDetails[0, 0] == "2")
            {
                // Type 2 (charges) groups are checked against eight charge configuration tables.
                // Each check runs only while every earlier one returned "n".
                m2 = oDBEngine.GetFieldValue("Config_ServTax", "ServTax_ID", "ServTax_ChargeGroupID=@Code", 1, Code);
                if (m2[0, 0] == "n")
                {
                    m2 = oDBEngine.GetFieldValue("Config_TranCharge", "TranCharge_ID", "TranCharge_ChargeGroupID=@Code", 1, Code);
                }
                if (m2[0, 0] == "n")
                {
                    m2 = oDBEngine.GetFieldValue("config_sttrates", "sttrates_Id", "sttrates_chargegroupId=@Code", 1, Code);
                }
                if (m2[0, 0] == "n")
                {
                    m2 = oDBEngine.GetFieldValue("config_stampduty", "stampduty_ID", "stampduty_Chargegroupid=@Code", 1, Code);
                }
                if (m2[0, 0] == "n")
                {
                    m2 = oDBEngine.GetFieldValue("config_dematcharges", "dematcharges_ID", "dematcharges_ChargegroupId=@Code", 1, Code);
                }
                if (m2[0, 0] == "n")
                {
                    m2 = oDBEngine.GetFieldValue("config_sebifee", "sebifee_ID", "sebifee_ChargegroupId=@Code", 1, Code);
                }
                if (m2[0, 0] == "n")
                {
                    m2 = oDBEngine.GetFieldValue("config_otherchargerates", "othercharge_ID", "othercharge_ChargegroupId=@Code", 1, Code);
                }
                if (m2[0, 0] == "n")
                {
                    m2 = oDBEngine.GetFieldValue("config_clearingcharge", "clearingcharge_ID", "clearingcharge_ChargegroupId=@Code", 1, Code);
                }
            }
            else
            {
                // Any other type, including 3, is checked only against Config_DPChargeMain.
                m2 = oDBEngine.GetFieldValue("Config_DPChargeMain", "DPChargeMain_ID", "DPChargeMain_BenAcGrpID=@Code", 1, Code);
            }
            // The delete runs only when the last lookup found nothing. DeleteValue's return value
            // is taken as the number of rows removed, and zero is reported as a failure.
            if (m2[0, 0] == "n")
            {
                int count = oDBEngine.DeleteValue("Master_ChargeGroup", " ChargeGroup_ID=@ID ", ID);
                if (count > 0)
                {
                    ChargeGroupGrid.JSProperties["cpDelmsg"] = "Succesfully Deleted";
                    // Every branch cancels the grid's own delete, so the row is removed only by
                    // the DeleteValue call above, and the result is shown through cpDelmsg.
                    e.Cancel = true;
                }
                else
                {
                    ChargeGroupGrid.JSProperties["cpDelmsg"] = "Not Deleted, Some Problem Are There";
                    e.Cancel = true;
                }
            }
            else
            {
                ChargeGroupGrid.JSProperties["cpDelmsg"] = "Cannot Delete. This ProfileTrade Code Is In Use";
                e.Cancel = true;
            }
        }
    }
    protected void ChargeGroupGrid_CustomJSProperties(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewClientJSPropertiesEventArgs e)
    {
        // cpEND is sent as "2" on every render and callback.
        e.Properties["cpEND"] = "2";
    }
}
