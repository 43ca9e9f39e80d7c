/*
 * Exercises the commodity trade pages: closing-rate CSV import, the trade-entry list with its
 * Excel export, delete and edit, a paged print grid, and expiry-trade generation for futures and
 * options. SignIn creates a company and a user with segId 1 and exchange segment 7; every trade is
 * written with segment 1 and every commodity with exchange segment 7. Client, Commodity, Trade and
 * Rate insert the rows that the pages read, and return ids that are later matched against the
 * markup or queried back. Most trades fall on Day, which the forms take as DayBox.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

public class TradesTests
{
    const string Icx = "/CSVFiles/ICXCOMM/management/management/", Etg = "/management/expirytradegenerationCOMM.aspx";
    /// <summary>
    /// The same day twice: once in the database date format and once in the day-month-year form the
    /// date boxes use.
    /// </summary>
    const string Day = "2026-03-27", DayBox = "27-03-2026";

    static async Task<(Site, string)> SignIn()
    {
        string cmp = Site.Unique("C");
        Site.Exec($"insert into tbl_master_company (cmp_internalid, cmp_Name) values ('{cmp}', 'Company {cmp}')");
        return (await Site.SignIn(Site.NewUser(cmp, "1", "7")), cmp);
    }

    static string Client(string name)
    {
        string id = Site.Unique("CL");
        Site.Exec($"insert into tbl_master_contact (cnt_internalid, cnt_firstName, cnt_lastName, cnt_ucc, cnt_branchid) values ('{id}', '{name}', '{id}', 'U{id}', 1)");
        return id;
    }

    /// <summary>
    /// A null series is interpolated as an empty string, so the column gets '' and not SQL null.
    /// </summary>
    static int Commodity(string sym, string expiry, string ident = "FUTCOM", string series = null, int strike = 0) =>
        (int)Site.Scalar($"insert into Master_Commodity (Commodity_TickerSymbol, Commodity_ExpiryDate, Commodity_Identifier, Commodity_Tickerseries, Commodity_StrikePrice, Commodity_ProductID, Commodity_ExchangeSegmentID) values ('{sym}', '{expiry}', '{ident}', '{series}', {strike}, 1, 7) returning Commodity_ProductSeriesID");

    /// <summary>
    /// Each trade has market rate 100 and settlement 2026001 of type F, which the Excel title shows
    /// as 2026001F. A null processed value leaves the transaction id as SQL null, while any other
    /// value marks the trade as processed.
    /// </summary>
    static int Trade(string cmp, string client, int pid, string bs, int lots, string date = Day, string processed = null) =>
        (int)Site.Scalar($"insert into Trans_ComExchangeTrades (ComExchangeTrades_CompanyID, ComExchangeTrades_Segment, ComExchangeTrades_SettlementNumber, ComExchangeTrades_SettlementType, ComExchangeTrades_TradeDate, ComExchangeTrades_CustomerID, ComExchangeTrades_ProductSeriesID, ComExchangeTrades_BuySell, ComExchangeTrades_Lots, ComExchangeTrades_MarketRate, ComExchangeTrades_TransactionType, ComExchangeTrades_CustTransactionID) values ('{cmp}', 1, '2026001', 'F', '{date}', '{client}', {pid}, '{bs}', {lots}, 100, 'ENTRD', {(processed == null ? "null" : $"'{processed}'")}) returning ComExchangeTrades_ID");

    static void Rate(int pid, string date, decimal rate) =>
        Site.Exec($"insert into Trans_ComClosingRates (ComClosingRates_Date, ComClosingRates_ProductSeriesID, ComClosingRates_Rate) values ('{date}', {pid}, {rate})");

    [Fact]
    public async Task ClosingRatesImportAndBlankFileRefused()
    {
        var (site, _) = await SignIn();
        string sym = Site.Unique("INMX"), file = sym + ".csv";
        int pid = Commodity(sym, "2026-04-30");
        string html = await site.Get(Icx + "frm_INMXClosingRates.aspx");
        // Builds the multipart post by hand, since PostBack only sends URL-encoded forms. It
        // copies the hidden inputs of the loaded page, names the Save button and attaches the CSV
        // as the file field. It posts to site.Url directly, so Url is left unchanged.
        async Task<string> Upload(string name, string text)
        {
            var form = new MultipartFormDataContent();
            // Only inputs written with type="hidden" before name, and with a value after it, are
            // matched.
            foreach (Match m in Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]*)\"[^>]*value=\"([^\"]*)\""))
                form.Add(new StringContent(WebUtility.HtmlDecode(m.Groups[2].Value)), m.Groups[1].Value);
            form.Add(new StringContent("Save"), "BtnSave");
            form.Add(new ByteArrayContent(Encoding.ASCII.GetBytes(text)), "MarketStatsSelectFile", name);
            return await (await site.Http.PostAsync(site.Url, form)).Content.ReadAsStringAsync();
        }
        string done = await Upload(file, $"TradeDate,Symbol,Expiry,Rate\n2026-04-10,{sym},2026-04-30,1234.5\n");
        Assert.Contains("alert('Import Successfully!')", done);
        Assert.Equal(1234.5m, Site.Scalar($"select ComClosingRates_Rate from Trans_ComClosingRates where ComClosingRates_ProductSeriesID={pid} and ComClosingRates_Date='2026-04-10'"));
        // After a successful import, the uploaded file must not be left in the temporary CSV
        // folder.
        Assert.False(File.Exists("/tmp/enterprise_csvsql/" + file));
        // Posting Save with no file must be refused. A bad row must fail the import and must not
        // leave the file reachable under /CSVFiles/Upload.
        Assert.Contains("alert('Selected File Cannot Be Blank!')", await site.PostBack(html, new() { ["BtnSave"] = "Save" }));
        Assert.Contains("alert('Import Failed", await Upload("bad" + file, "TradeDate,Symbol,Expiry,Rate\nnot a date,x,y,z\n"));
        Assert.Equal(HttpStatusCode.NotFound, (await site.Http.GetAsync("/CSVFiles/Upload/bad" + file)).StatusCode);
    }

    [Fact]
    public async Task TradeEntryShowExcelAndDelete()
    {
        var (site, cmp) = await SignIn();
        string sym = Site.Unique("TEC"), cl = Client("Asha");
        int pid = Commodity(sym, "2026-04-30");
        int t1 = Trade(cmp, cl, pid, "B", 3), t2 = Trade(cmp, cl, pid, "S", 2);
        string html = await site.Get(Icx + "tradeentrycomm.aspx");
        // Shows the trades of Day, so both seeded trades must be listed, each with its own Delete
        // link.
        html = await site.PostBack(html, new() { ["DtFor"] = DayBox, ["BtnShow"] = "Show" });
        Assert.Contains(sym, html);
        Assert.Equal(2, Regex.Matches(html, ">Delete</a>").Count);
        var xls = await (await site.PostBackRaw(html, new() { ["BtnExcel"] = "Excel" })).Content.ReadAsStringAsync();
        Assert.Contains($"Company {cmp}", xls);
        Assert.Contains("Trade Entry For Sett No. 2026001F For 27-Mar-2026", xls);
        // In GridView naming the first data row is ctl02, so this deletes the first listed trade.
        // The query checks that this is t1.
        html = await site.PostBack(html, null, "GrdTradeEntry$ctl02$lnkDelete");
        Assert.Contains("FnAlert('Trade Deleted Successfully')", html);
        Assert.Equal(0L, Site.Scalar($"select count(*) from Trans_ComExchangeTrades where ComExchangeTrades_ID={t1}"));
        Assert.Equal(1, Regex.Matches(html, ">Delete</a>").Count);
    }

    [Fact]
    public async Task TradeEntryEditRefusedForProcessedTrade()
    {
        var (site, cmp) = await SignIn();
        string cl = Client("Ravi");
        int pid = Commodity(Site.Unique("TEC"), "2026-04-30");
        int open = Trade(cmp, cl, pid, "B", 1), done = Trade(cmp, cl, pid, "S", 1, processed: "CN1");
        string html = await site.PostBack(await site.Get(Icx + "tradeentrycomm.aspx"), new() { ["DtFor"] = DayBox, ["BtnShow"] = "Show" });
        // The open trade in row ctl02 must open its edit popup. The processed trade in row ctl03
        // must get the alert and no popup.
        Assert.Contains($"FnPopUp('{open}','Edit')", await site.PostBack(html, null, "GrdTradeEntry$ctl02$lnkEdit"));
        string refused = await site.PostBack(html, null, "GrdTradeEntry$ctl03$lnkEdit");
        Assert.Contains("FnAlert('Trade Already Processed For This Record. You Can Only Delete This Trade.')", refused);
        Assert.DoesNotContain("FnPopUp('", refused);
    }

    [Fact]
    public async Task PrintGridPagesFiveRowsToLastPage()
    {
        var (site, cmp) = await SignIn();
        string cl = Client("Mira");
        int pid = Commodity(Site.Unique("TICX"), "2026-04-30");
        // Ten trades with lots 1 to 10. Shows matches a trade's id and client in adjacent cells.
        // Five rows per page means ids[0] to ids[4] are on the first page and ids[5] to ids[9] on
        // the second.
        var ids = Enumerable.Range(1, 10).Select(i => Trade(cmp, cl, pid, "B", i)).ToArray();
        bool Shows(string h, int i) => h.Contains($"<td>{ids[i]}</td><td>{cl}</td>");
        string html = await site.Get(Icx + $"TradeICEXCOMM.aspx?fromdate={Day}");
        Assert.True(Shows(html, 0) && Shows(html, 4) && !Shows(html, 5));
        // The row-colour script is expected with row4 and the total of 10, its quotes
        // HTML-encoded.
        Assert.Contains("ChangeRowColorgrid(&#39;row4&#39;,&#39;10&#39;)", html);
        html = await site.PostBack(html, null, "lnkLast");
        Assert.True(Shows(html, 5) && Shows(html, 9) && !Shows(html, 4));
        html = await site.PostBack(html, null, "lnkPrev");
        Assert.True(Shows(html, 0) && !Shows(html, 5));
        // Repeater items start at ctl00, so ctl01 is the link to the second page.
        html = await site.PostBack(html, null, "rptPages$ctl01$lnkPage");
        Assert.True(Shows(html, 5) && !Shows(html, 4));
    }

    [Fact]
    public async Task ExpiryFuturesGenerateAndMissingRates()
    {
        var (site, cmp) = await SignIn();
        string cl = Client("Dev");
        // fut expires on Day and has a closing rate. bare expires on another day and gets no rate.
        int fut = Commodity(Site.Unique("FUT"), Day), bare = Commodity(Site.Unique("FUT"), "2026-03-30");
        Trade(cmp, cl, fut, "B", 5, "2026-03-20");
        Trade(cmp, cl, bare, "S", 2, "2026-03-20");
        Rate(fut, Day, 250);
        string html = await site.Get(Etg);
        var fields = new Dictionary<string, string> { ["dtFor"] = DayBox, ["ddlInstruType"] = "0", ["btnGenerate"] = "Generate" };
        Assert.Contains("futalert('Generate Successfully !')", await site.PostBack(html, fields));
        // Five lots bought and open at expiry must produce one EXP sell of the same five lots at
        // the closing rate of 250.
        Assert.Equal(1L, Site.Scalar($"select count(*) from Trans_ComExchangeTrades where ComExchangeTrades_CompanyID='{cmp}' and ComExchangeTrades_TransactionType='EXP' and ComExchangeTrades_BuySell='S' and ComExchangeTrades_Lots=5 and ComExchangeTrades_MarketRate=250"));
        fields["dtFor"] = "30-03-2026";
        // Moving the date to bare's expiry, where no rate exists, must produce the missing-rates
        // alert.
        Assert.Contains("futalert('Rates for this date does not exists !')", await site.PostBack(html, fields));
    }

    [Fact]
    public async Task ExpiryOptionsShowRefuseExcessExerciseAndInsert()
    {
        var (site, cmp) = await SignIn();
        string buyer = Client("Anil"), seller = Client("Bina"), sym = Site.Unique("OPT");
        // opt is a call with strike 100 and other a put with strike 150. The buyer holds 4 lots
        // and the seller is short 3 on opt, while the seller's 2 lots of other must stay out of a
        // search limited to opt.
        int opt = Commodity(sym, Day, "OPTFUT", "CE", 100), other = Commodity(Site.Unique("OPT"), Day, "OPTFUT", "PE", 150);
        Trade(cmp, buyer, opt, "B", 4, "2026-03-20");
        Trade(cmp, seller, opt, "S", 3, "2026-03-20");
        Trade(cmp, seller, other, "B", 2, "2026-03-20");
        Rate(opt, Day, 120);
        Rate(other, Day, 120);
        string html = await site.Get(Etg);
        // The generate button must be in the page, inside the hidden spnLoaded span.
        Assert.Matches("<span id=\"spnLoaded\" style=\"display:none\">\\s*<input[^>]*btngeneratetrade", html);
        // The scrip search must answer with one line: the id, a pipe, then the symbol, expiry,
        // option type and strike.
        Assert.Equal($"{opt}|{sym} 27 Mar 2026 CE 100\n", await site.Get("/management/SearchAjax.aspx?search=OptScrip&q=" + sym));
        // Show for the single scrip opt must list two rows, one for the buyer and one for the
        // seller. The buyer's row has its assign box disabled and the seller's row has its
        // exercise box disabled.
        html = await site.PostBack(html, new() { ["dtFor"] = DayBox, ["ddlInstruType"] = "1", ["ddlgeneratetype"] = "2", ["s"] = "rdbScripSel", ["txtScrip_hidden"] = opt.ToString(), ["btnShow"] = "Show" });
        Assert.Equal(2, Regex.Matches(html, "name=\"grdtrade\\$ctl\\d+\\$txtEXCQTY\"").Count);
        Assert.Contains("display(3)", html);
        Assert.Matches("name=\"grdtrade\\$ctl02\\$txtASNQTY\"[^>]*disabled", html);
        Assert.Matches("name=\"grdtrade\\$ctl03\\$txtEXCQTY\"[^>]*disabled", html);
        Assert.Contains("<b>Total :</b>", html);
        // Each edit posts from the same shown page, so every check starts from the original grid.
        // An exercise of 9 must be refused because the buyer holds only 4, and text must be
        // refused as not a number. Blank entries must leave the grid shown.
        string refused = await site.PostBack(html, new() { ["grdtrade$ctl02$txtEXCQTY"] = "9" }, "grdtrade$ctl02$txtEXCQTY");
        Assert.Contains("EXC Quantity Can Not Be Greater Than Open Buy Qty!!", refused);
        Assert.Contains("EXC Quantity Must Be A Number!!", await site.PostBack(html, new() { ["grdtrade$ctl02$txtEXCQTY"] = "abc" }, "grdtrade$ctl02$txtEXCQTY"));
        Assert.Contains("display(3)", await site.PostBack(html, new() { ["grdtrade$ctl02$txtEXCQTY"] = "" }, "grdtrade$ctl02$txtEXCQTY"));
        Assert.Contains("display(3)", await site.PostBack(html, new() { ["grdtrade$ctl03$txtASNQTY"] = "" }, "grdtrade$ctl03$txtASNQTY"));
        // A day with no expiring options must show the no-record state. Showing Day again from
        // that page must restore both rows.
        string none = await site.PostBack(html, new() { ["dtFor"] = "28-03-2026", ["btnShow"] = "Show" });
        Assert.Contains("NORECORD(4)", none);
        html = await site.PostBack(none, new() { ["dtFor"] = DayBox, ["btnShow"] = "Show" });
        Assert.Equal(2, Regex.Matches(html, "name=\"grdtrade\\$ctl\\d+\\$txtEXCQTY\"").Count);
        // Inserting must write one EXC trade and one ASN trade for the company.
        Assert.Contains("display(2)", await site.PostBack(html, new() { ["btntradeinsert1"] = "Insert Trades" }));
        Assert.Equal(2L, Site.Scalar($"select count(*) from Trans_ComExchangeTrades where ComExchangeTrades_CompanyID='{cmp}' and ComExchangeTrades_TransactionType in ('EXC','ASN')"));
    }
}
