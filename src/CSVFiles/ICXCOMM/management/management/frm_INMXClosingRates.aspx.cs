/*
 * Imports closing rates from an uploaded CSV. The upload is saved under a new GUID name and copied
 * to a second folder, and that copy's path is passed to the Import_INMXClosingRates_CSV procedure.
 * Both copies are deleted after the call returns or when any step fails. The outcome is shown in a
 * JavaScript alert. Page access is checked on the first request, and a sign-off script is
 * registered when the session has no user id.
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
using System.Data.SqlClient;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxGridView.Export;
using System.IO;
using System.Data.OleDb;

public partial class management_frm_INMXClosingRates : System.Web.UI.Page
{
    private FileInfo FIICXCSV;
    private string TableName;
    private string t1;
    private FileInfo securitytxt;
    string[] lineSplit;
    private string BenAccountNumber;
    private string dpId;
    private string date;
    private string isin;
    private string settlementId;
    private string path;
    private string path1;
    private string FileName;
    private static string s;
    private static string pathHolding;
    private static string pathRemat;
    private static string time;
    private static string cannotParse;

    DataTable dt1 = new DataTable();
    /// <summary>
    /// Parameter arrays for SQLProcedures, filled in step: the name, type code and value of one
    /// procedure parameter share an index.
    /// </summary>
    public string[] InputName = new string[20];
    public string[] InputType = new string[20];
    public string[] InputValue = new string[20];

    public string[] InputName1 = new string[20];
    public string[] InputType1 = new string[20];
    public string[] InputValue1 = new string[20];

    private string FilePath = "";
    DBEngine oDBEngine = new DBEngine(string.Empty);
    /// <summary>
    /// Runs on the first request only and passes the full request URL to the access check.
    /// </summary>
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



        // A missing user id only registers the SignOff script; the request carries on, and a later
        // read of Session["userid"] in BtnSave_Click throws into its catch block.
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");


    }

    protected void BtnSave_Click(object sender, EventArgs e)
    {

        try
        {
            // An empty upload goes to the else branch, which only shows an alert and writes
            // nothing to disk.
            if (MarketStatsSelectFile.FileContent.Length != 0)
            {
                path = string.Empty;
                path1 = string.Empty;
                FileName = string.Empty;
                s = string.Empty;
                time = string.Empty;
                cannotParse = string.Empty;

                TransctionDescription objTransctionDescription = new TransctionDescription();

                // Only the bare file name is kept, for hdfname; GetFileName strips any folder part
                // the browser sent with it.
                FilePath = System.IO.Path.GetFullPath(MarketStatsSelectFile.PostedFile.FileName);
                FileName = System.IO.Path.GetFileName(FilePath);


                hdfname.Value = FileName;
                //SAVED UNDER A NAME OF OUR OWN, NOT THE CLIENT'S: THE UPLOAD FOLDER IS SERVED BY THE SITE
                FileName = Guid.NewGuid().ToString() + ".csv";
                string uploadedFileName = Server.MapPath(ConfigurationManager.AppSettings["SaveCSV"].ToString() + FileName);
                MarketStatsSelectFile.PostedFile.SaveAs(uploadedFileName);
                FileInfo info = new System.IO.FileInfo(uploadedFileName);
                // The procedure is given this second path in the SaveCSVsql folder, not the
                // web-folder one. Copy overwrites a file of the same name there.
                path = System.IO.Path.Combine(ConfigurationManager.AppSettings["SaveCSVsql"], FileName);
                FIICXCSV = new System.IO.FileInfo(uploadedFileName);
                System.IO.File.Copy(uploadedFileName, path, true);

                  //import inmx closing rates



                ClearArray();
                DBEngine oDBEngine = new DBEngine(ConfigurationSettings.AppSettings["DBConnectionDefault"]);

                // Slot 0 names the module, slot 1 the file for the procedure to read, and slot 2
                // the user recorded as modifier.
                InputName[0] = "Module";
                InputName[1] = "FilePath";
                InputName[2] = "ModifyUser";

                InputType[0] = "V";
                InputType[1] = "V";
                InputType[2] = "I";

                InputValue[0] = "INMXClosingRates";
                InputValue[1] = path.ToString().Trim();
                InputValue[2] = Session["userid"].ToString();


                SQLProcedures.SelectProcedureArr("Import_INMXClosingRates_CSV", InputName, InputType, InputValue);


                //import end



                if (System.IO.File.Exists(uploadedFileName))
                {
                    // Both copies are removed once the import call returns, so neither folder
                    // keeps the uploaded rates.
                    System.IO.File.Delete(uploadedFileName);
                }

                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }

                Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('Import Successfully!');</script>");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('Selected File Cannot Be Blank!');</script>");
            }
        }
        catch (Exception ex)
        {
            // Removes whichever copies exist. File.Exists returns false for a null or empty path,
            // so a failure before the copy skips the second delete.
            if (FIICXCSV != null && FIICXCSV.Exists)
            {
                FIICXCSV.Delete();
            }
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }
            // The message is JavaScript-encoded so quotes or line breaks in it cannot end the
            // alert string early.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('Import Failed: " + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>");
        }
    }


    public void ClearArray()
    {
        // Clears the leading slots of each array before BtnSave_Click fills slots 0 to 2.
        System.Array.Clear(InputName, 0, InputName.Length - 1);
        System.Array.Clear(InputType, 0, InputType.Length - 1);
        System.Array.Clear(InputValue, 0, InputValue.Length - 1);
    }





}
