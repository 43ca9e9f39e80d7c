using System;
using System.Web;
using System.Web.UI;

public partial class Login : System.Web.UI.Page
{
    DBEngine oDBEngine = new DBEngine(string.Empty);

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        string[,] user = oDBEngine.GetFieldValue("tbl_master_user", "user_id,user_lastCompany,user_lastSegment,user_segId,user_exchangeSegmentId,user_lastSettNo,user_lastFinYear,user_branchHierarchy", "user_loginId='" + txtUserId.Text.Trim().Replace("'", "''") + "' and user_password='" + txtPassword.Text.Replace("'", "''") + "'", 8);
        if (user[0, 0] == "n")
        {
            lblMessage.Text = "Invalid user ID or password";
            return;
        }
        HttpContext.Current.Session["userid"] = user[0, 0];
        HttpContext.Current.Session["LastCompany"] = user[0, 1];
        HttpContext.Current.Session["userlastsegment"] = user[0, 2];
        HttpContext.Current.Session["usersegid"] = user[0, 3];
        HttpContext.Current.Session["ExchangeSegmentID"] = user[0, 4];
        HttpContext.Current.Session["LastSettNo"] = user[0, 5];
        HttpContext.Current.Session["LastFinYear"] = user[0, 6];
        HttpContext.Current.Session["userbranchHierarchy"] = user[0, 7];
        string returnUrl = Request.QueryString["ReturnUrl"];
        Response.Redirect(string.IsNullOrEmpty(returnUrl) ? "~/management/management/TradeIncentive.aspx" : returnUrl);
    }
}
