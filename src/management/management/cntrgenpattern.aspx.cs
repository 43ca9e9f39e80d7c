/*
 * Manages contract-number generation patterns for the company and segment held in session. A grid
 * lists the patterns, and its callback handles delete and filter commands. A callback panel loads,
 * clears, inserts or updates a pattern from the form, using "~"-separated commands such as
 * "Edit~<id>". fillGrid runs on every load and after each grid callback, so the list reflects the
 * latest change. Session "KeyVal" is reset on every request and sent to the client as cpLast.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class management_cntrgenpattern : System.Web.UI.Page
{
    #region Global_Variables_Block
    Converter OConvert = new Converter();
    DBEngine oDBEngine = new DBEngine(string.Empty);

    #endregion

    protected void Page_PreInit(object sender, EventArgs e)
    {
        // Both keys are reset on every request, including callbacks. Within this page the only
        // other assignment to "KeyVal" also writes "n".
        Session["KeyVal_InternalID"] = "";
        Session["KeyVal"] = "n";
        if (!IsPostBack)
        {
            string strUrl = System.Web.HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(strUrl);
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // The edit format is set before the session check, so it applies even on a sign-off
        // response.
        txtTranDate.EditFormatString = OConvert.GetDateFormat("Date");

        if (System.Web.HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
            return;
        }
        // The date defaults to today only on first load; postbacks keep the posted value.
        if (!IsPostBack)
        {
            txtTranDate.Value = DateTime.Today;
        }
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");
        fillGrid();
    }

    /// <summary>
    /// "Delete~&lt;id&gt;" deletes that pattern, doubling single quotes in the ID, and needs the ID
    /// after the tilde or the split index fails. "s" shows the filter row and "All" clears the
    /// filter.
    /// </summary>
    protected void gridStatus_CustomCallback(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCustomCallbackEventArgs e)
    {
        string[] strSplitCommand;
        if (e.Parameters != null)
        {
            strSplitCommand = e.Parameters.Split('~');

            if (strSplitCommand[0] == "Delete")
            {
                oDBEngine.DeleteValue(" config_cntrgenpattern", " CntrGenPattern_ID='" + strSplitCommand[1].Replace("'", "''") + "'");
            }
            else if (strSplitCommand[0].ToString() == "s")
            {
                gridContract.Settings.ShowFilterRow = true;
            }
            else if (strSplitCommand[0].ToString() == "All")
            {
                gridContract.FilterExpression = string.Empty;
            }

        }

        // Rebinding after every command makes a deleted row disappear in the same callback.
        fillGrid();
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "Jscript", "<script language='JavaScript'>height();</script>");
    }

    /// <summary>
    /// The same query runs twice: once through GetDataTable to count the rows, and once as the data
    /// source command that the grid binds to.
    /// </summary>
    public void fillGrid()
    {
        System.Data.DataTable dt = oDBEngine.GetDataTable("config_cntrgenpattern ", "CntrGenPattern_ID, case when CntrGenPattern_Type=1 then 'Branch + UCC' when CntrGenPattern_Type=2 then 'Branch + Client'  end as PatternType, convert(varchar,CntrGenPattern_StartDate,106)as StartDate , CntrGenPattern_StartNumber,case when CntrGenPattern_Reset='F' then 'Financial Year' when CntrGenPattern_Reset='C' then 'Calender Year'  end as ReasetPatern", "CntrGenPattern_CompanyID='" + HttpContext.Current.Session["LastCompany"] + "' and  CntrGenPattern_Segment='" + HttpContext.Current.Session["usersegid"].ToString() + "'");
        gridStatusDataSource.SelectCommand = "select CntrGenPattern_ID, case when CntrGenPattern_Type=1 then 'Branch + UCC' when CntrGenPattern_Type=2 then 'Branch + Client'  end as PatternType, convert(varchar,CntrGenPattern_StartDate,106)as StartDate , CntrGenPattern_StartNumber,case when CntrGenPattern_Reset='F' then 'Financial Year' when CntrGenPattern_Reset='C' then 'Calender Year'  end as ReasetPatern from config_cntrgenpattern "
                                             + " where  CntrGenPattern_CompanyID='" + HttpContext.Current.Session["LastCompany"] + "' and  CntrGenPattern_Segment='" + HttpContext.Current.Session["usersegid"].ToString() + "'";
        gridContract.DataBind();

        // When the company and segment already have at least one pattern, the column at index 6 is
        // hidden.
        if (dt.Rows.Count > 0)
        {
            gridContract.Columns[6].Visible = false;
        }
    }



    protected void ASPxCallbackPanel1_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpLast"] = Session["KeyVal"].ToString();
    }


    /// <summary>
    /// "Edit~&lt;id&gt;" fills the form from the stored row, "AddNew" clears it, "SaveNew" inserts
    /// a row with the session company, segment, user and current time, and "SaveOld~&lt;id&gt;"
    /// updates that row with the modifying user and time. Unrecognised commands do nothing.
    /// </summary>
    protected void ASPxCallbackPanel1_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        System.Data.DataTable dt = new System.Data.DataTable();
        string[] strSplitCommand = e.Parameter.Split('~');

        if (strSplitCommand[0] == "Edit")
        {
            dt = oDBEngine.GetDataTable("config_cntrgenpattern", "CntrGenPattern_ID, CntrGenPattern_Type,CntrGenPattern_StartDate,CntrGenPattern_StartNumber,CntrGenPattern_CreateUser,CntrGenPattern_CreateDateTime,CntrGenPattern_Reset ", "CntrGenPattern_ID='" + strSplitCommand[1].Replace("'", "''") + "'");

            // If the ID matches no row, the form keeps its current values.
            if (dt.Rows.Count > 0)
            {
                cmbType.SelectedValue = dt.Rows[0]["CntrGenPattern_Type"].ToString();
                txtContent.Text = dt.Rows[0]["CntrGenPattern_StartNumber"].ToString();
                // The stored date is turned into a string and parsed back with Convert.ToDateTime,
                // which uses the current culture.
                txtTranDate.Value = Convert.ToDateTime(dt.Rows[0]["CntrGenPattern_StartDate"].ToString());
                cmbReset.SelectedValue = dt.Rows[0]["CntrGenPattern_Reset"].ToString();
            }
        }
        else if (strSplitCommand[0] == "AddNew")
        {
            clearField();
            Session["KeyVal"] = "n";
        }

        else if (strSplitCommand[0] == "SaveNew")
        {
            // The start number is trimmed here, while SaveOld stores it untrimmed.
            oDBEngine.InsurtFieldValue("config_cntrgenpattern", " CntrGenPattern_CompanyID,CntrGenPattern_Segment,CntrGenPattern_Type,CntrGenPattern_StartDate,CntrGenPattern_StartNumber,CntrGenPattern_CreateUser,CntrGenPattern_CreateDateTime,CntrGenPattern_Reset ",
              " '" + HttpContext.Current.Session["LastCompany"] + "','" + HttpContext.Current.Session["usersegid"].ToString() + "','" + cmbType.SelectedItem.Value + "','" + txtTranDate.Value + "','" + txtContent.Text.ToString().Trim().Replace("'", "''") + "','" + Session["userid"].ToString() + "','" + DateTime.Now.ToString() + "','" + cmbReset.SelectedItem.Value + "'");

        }

        else if (strSplitCommand[0] == "SaveOld")
        {
            oDBEngine.SetFieldValue("config_cntrgenpattern", "CntrGenPattern_Type='" + cmbType.SelectedItem.Value + "',CntrGenPattern_StartDate='" + txtTranDate.Value + "',CntrGenPattern_StartNumber='" + txtContent.Text.ToString().Replace("'", "''") + "',CntrGenPattern_Reset='" + cmbReset.SelectedItem.Value + "',CntrGenPattern_ModifyUser='" + Session["userid"].ToString() + "',CntrGenPattern_ModifyDateTime='" + DateTime.Now.ToString() + "'", " CntrGenPattern_ID='" + strSplitCommand[1].Replace("'", "''") + "' ");


        }
    }

    /// <summary>
    /// Resets both combos to their first item and clears the start number. The transaction date is
    /// left unchanged.
    /// </summary>
    private void clearField()
    {
        cmbType.SelectedIndex = 0;
        txtContent.Text = "";
        cmbReset.SelectedIndex = 0;
    }
}
