using Xunit;

public class SignInTests
{
    [Fact]
    public async Task PageSendsVisitorToLoginAndBackAfterRightPassword()
    {
        string login = Site.NewUser("COM0000001", "2", "7", "7");
        var site = new Site();
        string html = await site.Get("/management/management/TradeIncentive.aspx");
        Assert.StartsWith("/Login.aspx?ReturnUrl=", site.Url);

        html = await site.PostBack(html, new() { ["txtUserId"] = login, ["txtPassword"] = "wrong", ["btnLogin"] = "Login" });
        Assert.StartsWith("/Login.aspx", site.Url);
        Assert.Contains("Invalid user ID or password", html);

        html = await site.PostBack(html, new() { ["txtUserId"] = login, ["txtPassword"] = "pass", ["btnLogin"] = "Login" });
        Assert.Equal("/management/management/TradeIncentive.aspx", site.Url);
        Assert.Contains("ServiceTaxGrid", html);
    }
}
