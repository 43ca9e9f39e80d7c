/*
 * Signs a user in. It looks up the user row for the typed login ID, checks the typed password
 * against the stored PBKDF2 hash, and copies the row's company, segment, settlement,
 * financial-year and branch fields into session state. It then redirects to ReturnUrl only when
 * that URL resolves to this site's own scheme and host, and otherwise to a fixed start page.
 */
using System;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI;

public partial class Login : System.Web.UI.Page
{
    DBEngine oDBEngine = new DBEngine(string.Empty);

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        // The login ID is put into the SQL text with each single quote doubled. The session code
        // below reads the nine columns by position, so their order matters, with the password in
        // column 8.
        string[,] user = oDBEngine.GetFieldValue("tbl_master_user", "user_id,user_lastCompany,user_lastSegment,user_segId,user_exchangeSegmentId,user_lastSettNo,user_lastFinYear,user_branchHierarchy,user_password", "user_loginId='" + txtUserId.Text.Trim().Replace("'", "''") + "'", 9);
        if (user[0, 0] == "n" || !PasswordMatches(txtPassword.Text, user[0, 8]))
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
        Uri target = null;
        bool local = !string.IsNullOrEmpty(returnUrl) && Uri.TryCreate(Request.Url, returnUrl, out target) && target.Scheme == Request.Url.Scheme && target.Authority == Request.Url.Authority;
        Response.Redirect(local ? target.PathAndQuery : "~/management/management/TradeIncentive.aspx");
    }

    // user_password holds "iterations:salt:hash", salt and hash in base64, the hash being PBKDF2 (HMAC-SHA256) of the password
    private static bool PasswordMatches(string password, string stored)
    {
        string[] part = stored.Split(':');
        if (part.Length != 3)
        {
            return false;
        }
        // A stored value whose salt, hash or iteration count is malformed throws here instead of
        // returning false.
        byte[] hash = Convert.FromBase64String(part[2]);
        byte[] typed = new Rfc2898DeriveBytes(password, Convert.FromBase64String(part[1]), Convert.ToInt32(part[0]), HashAlgorithmName.SHA256).GetBytes(hash.Length);
        // Every byte is compared and the differences are ORed together, so the loop runs the full
        // length whether the first mismatch comes early or late.
        int diff = 0;
        for (int i = 0; i < hash.Length; i++)
        {
            diff |= hash[i] ^ typed[i];
        }
        return diff == 0;
    }
}
