/*
 * Shows a user's trades for one date in a paged grid with First, Prev, Next, Last and numbered
 * links. Each bind runs ICEXCOMM_TRADE_PROCESS_Print with values from session and the fromdate
 * query string, and refills the session DataSet. It then counts pages and clamps the requested
 * page into range. The pageindex field starts at zero on every request, so the current and total
 * page numbers travel between requests in the CurrentPage and TotalPages hidden fields.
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

public partial class management_TradeICEXCOMM : System.Web.UI.Page
{
    Converter oconverter = new Converter();
    DBEngine oDBEngine = new DBEngine(ConfigurationSettings.AppSettings["DBConnectionDefault"]);
    // each user's own trades, kept in that user's session
    private DataSet ds
    {
        get
        {
            if (Session["TradeICEXCOMM_ds"] == null)
            {
                Session["TradeICEXCOMM_ds"] = new DataSet();
            }
            return (DataSet)Session["TradeICEXCOMM_ds"];
        }
    }
    private int pageindex;
    private int pagecount;
    private int pageSize;
    private int rowcount;
    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            bind();


        }
    }

    /// <summary>
    /// Turns a command into a zero-based target page read against the hidden fields. Any other
    /// command name is parsed as a page number, and int.Parse throws on non-numeric text. bind
    /// clamps the result, so Last, which asks for page TotalPages, lands on TotalPages - 1.
    /// </summary>
    protected void NavigationLink_Click(Object sender, CommandEventArgs e)
    {
        switch (e.CommandName)
        {
            case "First":

                pageindex = 0;
                break;
            case "Next":
                pageindex = int.Parse(CurrentPage.Value) + 1;
                break;
            case "Prev":
                if (int.Parse(CurrentPage.Value) == 0)
                {
                    pageindex = 0;
                }
                else
                {
                    pageindex = int.Parse(CurrentPage.Value) - 1;
                }
                break;
            case "Last":
                pageindex = int.Parse(TotalPages.Value);
                break;
            default:
                pageindex = int.Parse(e.CommandName.ToString());
                break;
        }
        bind();
    }
    private void bind()
    {

        string strConnection;
        strConnection = ConfigurationSettings.AppSettings["DBConnectionDefault"];

        using (SqlConnection ConnObj = new SqlConnection(strConnection))
        using (SqlCommand objCmd = new SqlCommand("ICEXCOMM_TRADE_PROCESS_Print", ConnObj))
        {
            objCmd.CommandType = CommandType.StoredProcedure;

            try
            {
                objCmd.Parameters.AddWithValue("@trades_segment", Convert.ToInt32(Session["usersegid"].ToString()));
                objCmd.Parameters.AddWithValue("@trades_settlementno", Session["LastSettNo"].ToString());
                objCmd.Parameters.AddWithValue("@tradedate", Convert.ToDateTime(Request.QueryString["fromdate"]));
                objCmd.Parameters.AddWithValue("@CreateUser", HttpContext.Current.Session["userid"]);
                objCmd.Parameters.AddWithValue("@Companyid", Session["LastCompany"].ToString());
                objCmd.Parameters.AddWithValue("@ClientsID", HttpContext.Current.Session["KeyVal"]);
                objCmd.Parameters.AddWithValue("@Instrument", HttpContext.Current.Session["KeyVal_InternalID"]);
                using (SqlDataAdapter objAdap = new SqlDataAdapter(objCmd))
                {
                    // Reset drops the tables from the previous fill; without it Fill would add the
                    // new rows to the old ones.
                    ds.Reset();
                    objAdap.Fill(ds);
                }


                pageSize = 5;
                // The page count assumes five rows per page and rounds up. 12 rows give 11/5 + 1 =
                // 3 pages. 0 rows give -1/5 + 1 = 1, because C# truncates toward zero, so there is
                // always at least one page.
                pagecount = (ds.Tables[0].Rows.Count - 1) / pageSize + 1;
                TotalPages.Value = pagecount.ToString();

                // Page zero disables Prev on the client. The next two checks pull a too-large
                // index back to the last page and disable Next there, so with one page both links
                // are disabled.
                if (pageindex <= 0)
                {
                    pageindex = 0;
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "hide1", "Disable('P');", true);
                }

                if (pageindex >= int.Parse(TotalPages.Value.ToString()))
                {
                    pageindex = int.Parse(TotalPages.Value.ToString()) - 1;
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "hide2", "Disable('N');", true);
                }

                if (pageindex >= int.Parse(TotalPages.Value.ToString()) - 1)
                {
                    pageindex = int.Parse(TotalPages.Value.ToString()) - 1;
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "hide3", "Disable('N');", true);
                }
                grdTradeProcess.PageIndex = pageindex;
                CurrentPage.Value = pageindex.ToString();
                grdTradeProcess.DataSource = ds;
                grdTradeProcess.DataBind();
            }



            catch (Exception x)
            {
                // A failure here, such as a missing session value or an unparsable date, only
                // writes its message to the response; the grid is not rebound.
                Response.Write(x.Message);
            }
        }

    }



    protected void btncancel_Click(object sender, EventArgs e)
    {

        // The three buttons do the same thing: they put the table from the most recent bind, read
        // from the session DataSet, under the KeyVal1 session key.
        Session["KeyVal1"] = ds.Tables[0];
    }
    protected void btnremaining_Click(object sender, EventArgs e)
    {
        Session["KeyVal1"] = ds.Tables[0];
    }
    protected void btndefault_Click(object sender, EventArgs e)
    {
        Session["KeyVal1"] = ds.Tables[0];
    }
    protected void grdTradeProcess_RowCreated(object sender, GridViewRowEventArgs e)
    {
        string clickargs = string.Empty;

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            clickargs = "row" + e.Row.RowIndex;

            e.Row.Attributes.Add("id", "row" + e.Row.RowIndex);
            // Tags each data row with an id such as row2 and a click handler that also receives
            // the row count of the whole result, not of the page. For 12 trades the third row
            // calls ChangeRowColorgrid('row2','12').
            e.Row.Attributes.Add("onclick", "ChangeRowColorgrid('" + clickargs + "','" + ds.Tables[0].Rows.Count + "')");

        }
    }



}
