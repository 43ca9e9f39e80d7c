/*
 * Checks the sign-in round trip. A visitor who is not signed in is sent to Login.aspx with a
 * return address, a wrong password keeps them there with an error, and the right password brings
 * them back to the page they asked for. A return address is followed only when it points at this
 * site; an outside one falls back to a page of the site.
 */
using System.Net;
using Xunit;

public class SignInTests
{
    [Fact]
    public async Task PageSendsVisitorToLoginAndBackAfterRightPassword()
    {
        string login = Site.NewUser("COM0000001", "2", "7", "7");
        var site = new Site();
        string html = await site.Get("/management/management/TradeIncentive.aspx");
        // Redirects are followed, so Url holds the path of the final login request.
        Assert.StartsWith("/Login.aspx?ReturnUrl=", site.Url);

        html = await site.PostBack(html, new() { ["txtUserId"] = login, ["txtPassword"] = "wrong", ["btnLogin"] = "Login" });
        Assert.StartsWith("/Login.aspx", site.Url);
        Assert.Contains("Invalid user ID or password", html);

        html = await site.PostBack(html, new() { ["txtUserId"] = login, ["txtPassword"] = "pass", ["btnLogin"] = "Login" });
        Assert.Equal("/management/management/TradeIncentive.aspx", site.Url);
        Assert.Contains("ServiceTaxGrid", html);
    }

    [Fact]
    public async Task SignInReturnsOnlyToAPageOfTheSite()
    {
        string login = Site.NewUser("COM0000001", "2", "7", "7");
        // An outside return address must end on the trade-incentive page, while an absolute
        // address on this site must be kept as given.
        foreach (var (returnUrl, page) in new[] { ("http://example.com/x", "/management/management/TradeIncentive.aspx"), (Site.Root + "/management/management/cntrgenpattern.aspx", "/management/management/cntrgenpattern.aspx") })
        {
            var site = new Site();
            // Automatic redirects are turned off so the Location header can be read from the login
            // answer itself. The cookie jar is still kept for the form's session.
            site.Http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false }) { BaseAddress = new Uri(Site.Root) };
            string html = await site.Get("/Login.aspx?ReturnUrl=" + Uri.EscapeDataString(returnUrl));
            var r = await site.PostBackRaw(html, new() { ["txtUserId"] = login, ["txtPassword"] = "pass", ["btnLogin"] = "Login" });
            // Location may be relative, so it is resolved against Root before its host and path
            // are compared.
            var to = new Uri(new Uri(Site.Root), r.Headers.Location);
            Assert.Equal(new Uri(Site.Root).Authority, to.Authority);
            Assert.Equal(page, to.AbsolutePath);
        }
    }
}
