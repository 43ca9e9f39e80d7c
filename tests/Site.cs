/*
 * Helpers shared by the tests: a cookie-keeping HTTP client that posts ASP.NET WebForms pages the
 * way a browser would, and static PostgreSQL helpers that seed and read the database directly. Get
 * and PostBackRaw both store the path and query of the final request in Url, and PostBackRaw
 * resolves the page's form action against Url. Each post must therefore be given the HTML of the
 * page that Url points at. Form rebuilds, from that HTML, the fields a browser would submit, so
 * hidden state and current control values carry into the next post.
 */
using System.Net;
using System.Text.RegularExpressions;
using Npgsql;

public class Site
{
    /// <summary>
    /// WEB_URL and PG_CONN override the site and database defaults.
    /// </summary>
    public static readonly string Root = Environment.GetEnvironmentVariable("WEB_URL") ?? "http://127.0.0.1:58080";
    static readonly string PgConn = Environment.GetEnvironmentVariable("PG_CONN") ?? "Host=127.0.0.1;Port=55432;Username=postgres;Database=enterprise";
    /// <summary>
    /// Shared by every Site and thread, and only changed through Interlocked.Increment in Unique.
    /// </summary>
    static int counter;
    public HttpClient Http;
    public string Url;

    public Site()
    {
        // Each Site gets its own cookie jar, so its sign-in session belongs to that object alone.
        // Redirects are followed by default.
        Http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Root), Timeout = TimeSpan.FromMinutes(5) };
    }

    /// <summary>
    /// Loads the login page first, so its form fields and Url are in place before the credentials
    /// are posted.
    /// </summary>
    public static async Task<Site> SignIn(string login, string password = "pass")
    {
        var site = new Site();
        string html = await site.Get("/Login.aspx");
        await site.PostBack(html, new() { ["txtUserId"] = login, ["txtPassword"] = password, ["btnLogin"] = "Login" });
        return site;
    }

    public async Task<string> Get(string path)
    {
        var r = await Http.GetAsync(path);
        // After redirects, RequestMessage holds the last request, so Url is the page that was
        // actually served.
        Url = r.RequestMessage.RequestUri.PathAndQuery;
        return await r.Content.ReadAsStringAsync();
    }

    public async Task<string> PostBack(string html, Dictionary<string, string> fields = null, string target = "", string argument = "")
    {
        var r = await PostBackRaw(html, fields, target, argument);
        return await r.Content.ReadAsStringAsync();
    }

    public async Task<HttpResponseMessage> PostBackRaw(string html, Dictionary<string, string> fields = null, string target = "", string argument = "")
    {
        var form = Form(html);
        // The event target and argument are set before the caller's fields, so a caller can still
        // override them. A null fields dictionary adds nothing.
        form["__EVENTTARGET"] = target;
        form["__EVENTARGUMENT"] = argument;
        foreach (var f in fields ?? new()) form[f.Key] = f.Value;
        // The action is HTML-decoded because its query string renders with &amp;. An empty action,
        // or a page with no form, resolves to Url itself.
        string action = WebUtility.HtmlDecode(Regex.Match(html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
        // A relative action is resolved against the current page. For example, ./Page.aspx posted
        // from /a/b/Old.aspx goes to /a/b/Page.aspx.
        var uri = new Uri(new Uri(Root + Url), action);
        var r = await Http.PostAsync(uri, new FormUrlEncodedContent(form));
        Url = r.RequestMessage.RequestUri.PathAndQuery;
        return r;
    }

    /// <summary>
    /// Buttons, images and file inputs are skipped, so only a button that the caller names is
    /// posted. Unchecked checkboxes and radios are skipped as well, and a checked checkbox with no
    /// value posts on. A later field with the same name replaces an earlier one.
    /// </summary>
    static Dictionary<string, string> Form(string html)
    {
        var form = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(html, "<input[^>]*>", RegexOptions.IgnoreCase))
        {
            string type = Attr(m.Value, "type") ?? "text", name = Attr(m.Value, "name");
            if (name == null || type == "submit" || type == "button" || type == "image" || type == "file") continue;
            if ((type == "checkbox" || type == "radio") && !m.Value.Contains("checked")) continue;
            form[name] = Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : "");
        }
        foreach (Match m in Regex.Matches(html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
        {
            // Uses the selected option, or the first option if none is selected. An option with no
            // value attribute posts an empty string.
            var option = Regex.Match(m.Groups[2].Value, "<option[^>]*selected[^>]*>", RegexOptions.IgnoreCase);
            if (!option.Success) option = Regex.Match(m.Groups[2].Value, "<option[^>]*>", RegexOptions.IgnoreCase);
            if (option.Success) form[WebUtility.HtmlDecode(m.Groups[1].Value)] = Attr(option.Value, "value") ?? "";
        }
        foreach (Match m in Regex.Matches(html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            form[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(m.Groups[2].Value);
        return form;
    }

    /// <summary>
    /// Needs whitespace before the attribute name and a double-quoted value, so data-name never
    /// matches name. Single-quoted or unquoted attributes give null.
    /// </summary>
    static string Attr(string tag, string name)
    {
        var m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    /// <summary>
    /// Opens a new connection for each call and disposes it at the end of the method. The SQL is
    /// sent as written, so callers quote and escape the values themselves.
    /// </summary>
    public static int Exec(string sql)
    {
        using var c = new NpgsqlConnection(PgConn);
        c.Open();
        return new NpgsqlCommand(sql, c).ExecuteNonQuery();
    }

    /// <summary>
    /// Returns the first column of the first row, or null when the query returns no rows.
    /// </summary>
    public static object Scalar(string sql)
    {
        using var c = new NpgsqlConnection(PgConn);
        c.Open();
        return new NpgsqlCommand(sql, c).ExecuteScalar();
    }

    /// <summary>
    /// Combines the prefix, the last three digits of the process id and the shared counter. With
    /// prefix C, process 41234 and counter 7, the result is C234_7.
    /// </summary>
    public static string Unique(string prefix) => prefix + Environment.ProcessId % 1000 + "_" + Interlocked.Increment(ref counter);

    // "pass", as Login.aspx reads user_password: iterations:salt:PBKDF2-SHA256 hash, base64
    const string PassHash = "10000:Rfme/YQfSVQFSj8KQU+d+g==:Ylh5HoRHFnlqHQKmOCNBEbqxeh1doGhm6j5aD/g57dE=";

    /// <summary>
    /// Creates a user whose password is "pass" and whose login doubles as the user name. The
    /// company, segments, settlement, financial year and branch list are the session defaults that
    /// the pages are expected to read.
    /// </summary>
    public static string NewUser(string company, string segId, string exchangeSegmentId, string lastSegment = "1", string settNo = "2026001F", string finYear = "2026-2027", string branches = "1")
    {
        string login = Unique("u");
        Exec($"insert into tbl_master_user (user_loginId,user_password,user_name,user_lastCompany,user_lastSegment,user_segId,user_exchangeSegmentId,user_lastSettNo,user_lastFinYear,user_branchHierarchy) values ('{login}','{PassHash}','{login}','{company}','{lastSegment}','{segId}','{exchangeSegmentId}','{settNo}','{finYear}','{branches}')");
        return login;
    }
}
