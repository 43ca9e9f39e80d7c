/*
 * Drives the trade-incentive, charge-group and contract-note-pattern management pages over HTTP
 * and checks both the returned HTML and the database rows behind it. Each test seeds its own rows
 * through Site.Exec or Site.Scalar, using Site.Unique codes so its rows can be told apart from
 * others, and then signs in a fresh user whose company and segment fit those rows. Pages are
 * driven through Site.PostBack, which replays the form of the HTML it is given, so each step is
 * fed the page returned by the step before. Row and Grid cut a single table row or the contract
 * grid out of the markup, so each assertion applies to one record only.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

public class ChargesTests
{
    /// <summary>
    /// Page paths under test. They are also set as Url on signed-out Site objects, because PostBack
    /// resolves the form action against Url.
    /// </summary>
    const string TI = "/management/management/TradeIncentive.aspx", MCG = "/management/management/MasterChargeGroup.aspx", CGP = "/management/management/cntrgenpattern.aspx";

    /// <summary>
    /// ExecuteScalar yields the first column of the first row, so an insert with returning gives
    /// the new id as text. A query with no rows gives null, and ToString then throws instead of
    /// returning an empty id.
    /// </summary>
    static string Id(string sql) => Site.Scalar(sql).ToString();

    /// <summary>
    /// Seeds an exchange, a company-exchange row, a segment, a type-2 charge group and two
    /// incentive rows that share one company, segment and group. It then signs in a matching user
    /// and returns the loaded page together with the values the assertions look for.
    /// </summary>
    static async Task<(Site site, string html, string seg, string grp)> TradeIncentives()
    {
        string cmp = Site.Unique("C"), exch = Site.Unique("X"), grp = Site.Unique("G");
        Site.Exec($"insert into tbl_master_exchange (exh_cntId, exh_shortName) values ('{exch}','{exch}')");
        // seg is both the segment id on each incentive and the whole-number part of its rate. With
        // seg 12 the rates are 12.25 and 12.75, so each grid row can be found by a number that
        // only its own record carries.
        string seg = Id($"insert into tbl_master_companyExchange (exch_compId, exch_exchId, exch_segmentId) values ('{cmp}','{exch}','CM') returning exch_internalId");
        string segId = Id($"insert into tbl_master_segment (seg_name) values ('{exch}-CM') returning seg_id");
        Site.Exec($"insert into Master_ChargeGroup (ChargeGroup_Type, ChargeGroup_Name, ChargeGroup_Code) values (2,'{grp}name','{grp}')");
        string ins = "insert into Config_TradeIncentive (TradeIncentive_CompanyID, TradeIncentive_SegmentID, TradeIncentive_DateFrom, TradeIncentive_DateTo, TradeIncentive_ProductType, TradeIncentive_TradeType, TradeIncentive_TranType, TradeIncentive_Rate, TradeIncentive_GroupCode) values ";
        // The first row has no end date. The second has both ends set, and the test expects the
        // page to treat it as ended.
        Id(ins + $"('{cmp}',{seg},'2026-04-01',null,'1','2','1',{seg}.25,'{grp}') returning TradeIncentive_ID");
        Id(ins + $"('{cmp}',{seg},'2025-04-01','2026-03-31','2','3','2',{seg}.75,'{grp}') returning TradeIncentive_ID");
        // The user's segId is the company-exchange id and its last segment is the new segment row,
        // which are the values the incentives were written with.
        var site = await Site.SignIn(Site.NewUser(cmp, seg, "1", segId));
        return (site, await site.Get(TI), seg, grp);
    }

    /// <summary>
    /// Matches from a &lt;tr&gt; tag up to the given text, without crossing a &lt;/tr&gt;, and then
    /// lazily to the next &lt;/tr&gt;. The match therefore cannot start in an earlier row.
    /// Regex.Escape makes the dot in 12.25 literal. When nothing matches, the result is an empty
    /// string and every Contains assertion on it fails.
    /// </summary>
    static string Row(string html, string text) => Regex.Match(html, "<tr[^>]*>(?:(?!</tr>).)*" + Regex.Escape(text) + ".*?</tr>", RegexOptions.Singleline).Value;

    [Fact]
    public async Task TradeIncentivesListSegmentRowsAndDisableCommandOfEndedOnes()
    {
        var (site, html, seg, grp) = await TradeIncentives();
        string open = Row(html, seg + ".25"), closed = Row(html, seg + ".75");
        // The open row must show its formatted start date, text labels in place of the stored type
        // codes, the group's name, and a delete command.
        Assert.Contains("01 Apr 2026", open);
        Assert.Contains("All", open);
        Assert.Contains("Futures", open);
        Assert.Contains("Passive", open);
        Assert.Contains("Buy", open);
        Assert.Contains(grp + "name", open);
        Assert.Contains("DXDELETE|", open);
        // The ended row must show its end date and a disabled command, and it must have no delete
        // command.
        Assert.Contains("31 Mar 2026", closed);
        Assert.Contains("OpenPos", closed);
        Assert.Contains("dxDisabled", closed);
        Assert.DoesNotContain("DXDELETE|", closed);
        // The grid callback with argument r must re-render both rows.
        html = await site.PostBack(html, target: "ServiceTaxGrid", argument: "r");
        Assert.Contains(seg + ".75", html);
        // A new Site has an empty cookie jar, so this posts the page's form as a visitor who is
        // not signed in. The page is expected to answer with a sign-off script.
        Assert.Contains("<script>SignOff();</script>", await new Site { Url = TI }.PostBack(html));
    }

    [Fact]
    public async Task ExportFilesCarryTheGridRows()
    {
        var (site, html, seg, _) = await TradeIncentives();
        // Each export choice must produce a body that contains both seeded rates, whatever the
        // file format.
        foreach (var f in new[] { "1", "2", "3", "4" })
        {
            // PostBackRaw returns the response as it is, because an export answer is a file and
            // not a page.
            var r = await site.PostBackRaw(html, new() { ["cmbExport"] = f }, "cmbExport");
            string body = await r.Content.ReadAsStringAsync();
            Assert.Contains(seg + ".25", body);
            Assert.Contains(seg + ".75", body);
        }
    }

    /// <summary>
    /// Apostrophes are doubled so that a code such as the one in ChargeGroupInUseIsKept stays
    /// inside its SQL literal. The group's name is the code followed by "name".
    /// </summary>
    static string Group(int type, string code) =>
        Id($"insert into Master_ChargeGroup (ChargeGroup_Type, ChargeGroup_Name, ChargeGroup_Code) values ({type},'{code.Replace("'", "''")}name','{code.Replace("'", "''")}') returning ChargeGroup_ID");

    /// <summary>
    /// Looks up the group's row by its HTML-encoded name, because an apostrophe renders as an
    /// entity. It takes the DXDELETE|id command from that row and sends it as the grid callback
    /// argument. If the row or the command is missing, the argument is empty.
    /// </summary>
    static Task<string> Delete(Site site, string html, string code) =>
        site.PostBack(html, target: "ChargeGroupGrid", argument: Regex.Match(Row(html, WebUtility.HtmlEncode(code + "name")), @"DXDELETE\|\d+").Value);

    [Fact]
    public async Task ChargeGroupsListedPerRequestTypeAndFreeOneDeleted()
    {
        string br = Site.Unique("B"), ch = Site.Unique("H"), dp = Site.Unique("D");
        string brId = Group(1, br);
        Group(2, ch);
        Group(3, dp);
        var site = await Site.SignIn(Site.NewUser("C1", "1", "1"));
        // Each request type must list only the groups of its own type (BR 1, CH 2, DP 3) and show
        // that type's header. DP is expected to have no header label at all.
        foreach (var (type, header, mine, other) in new[] { ("BR", "Brokerage", br, ch), ("CH", "Charges", ch, dp), ("DP", "", dp, br) })
        {
            string page = await site.Get(MCG + "?requesttype=" + type);
            // Contains("") always passes, so the DP case is checked by the DoesNotContain on the
            // next line instead.
            Assert.Contains(header == "" ? "" : $"<span id=\"lblhdr\">{header}</span>", page);
            if (header == "") Assert.DoesNotContain("id=\"lblhdr\"", page);
            Assert.Contains(mine + "name", page);
            Assert.DoesNotContain(other + "name", page);
        }
        string br2 = Site.Unique("B"), html = "";
        Group(1, br2);
        // Opens the filter row in two ways: first with the Search button, then with the grid
        // callback s when show is null. The page from the second pass is kept for the filter
        // steps.
        foreach (var show in new[] { new Dictionary<string, string> { ["btnFilter"] = "Search" }, null })
        {
            html = await site.Get(MCG + "?requesttype=BR");
            html = await site.PostBack(html, show, show == null ? "ChargeGroupGrid" : "", show == null ? "s" : "");
            Assert.Contains("dxgvFilterRow", html);
        }
        // Filtering on br's name must hide br2, even though both were seeded with type 1 and the
        // same prefix.
        html = await site.PostBack(html, target: "ChargeGroupGrid", argument: "DXFILTER|ChargeGroup_Name|" + br);
        Assert.Contains(br + "name", html);
        Assert.DoesNotContain(br2 + "name", html);
        // The All argument must bring back the unfiltered list.
        html = await site.PostBack(html, target: "ChargeGroupGrid", argument: "All");
        Assert.Contains(br2 + "name", html);
        html = await Delete(site, html, br);
        Assert.Contains("Succesfully Deleted", html);
        Assert.Contains("ChargeGroupGrid.cpDelmsg", html);
        Assert.DoesNotContain(br + "name", html);
        // count(*) is a bigint in PostgreSQL and comes back as long, hence 0L.
        Assert.Equal(0L, Site.Scalar($"select count(*) from Master_ChargeGroup where ChargeGroup_ID={brId}"));
    }

    [Theory]
    [InlineData("BR", 1, "insert into Config_BrokerageMain (BrokerageMain_CustomerID) values ('{0}')")]
    [InlineData("CH", 2, "insert into Config_ServTax (ServTax_ChargeGroupID) values ('{0}')")]
    public async Task ChargeGroupInUseIsKept(string request, int type, string use)
    {
        // The trailing apostrophe tests both the SQL quoting and the HTML encoding that Delete
        // relies on. The use template then records the code as a brokerage customer or a
        // service-tax group, depending on the case.
        string code = Site.Unique("U") + "'", id = Group(type, code);
        Site.Exec(string.Format(use, code.Replace("'", "''")));
        var site = await Site.SignIn(Site.NewUser("C1", "1", "1"));
        string html = await Delete(site, await site.Get(MCG + "?requesttype=" + request), code);
        // The referenced group must get the in-use message and remain both in the grid and in the
        // table.
        Assert.Contains("Cannot Delete. This ProfileTrade Code Is In Use", html);
        Assert.Contains(WebUtility.HtmlEncode(code + "name"), html);
        Assert.Equal(1L, Site.Scalar($"select count(*) from Master_ChargeGroup where ChargeGroup_ID={id}"));
    }

    /// <summary>
    /// Takes the gridContract table up to the first closing table tag after it, so a nested table
    /// would cut the grid short.
    /// </summary>
    static string Grid(string html) => Regex.Match(html, "<table id=\"gridContract\".*?</table>", RegexOptions.Singleline).Value;

    [Fact]
    public async Task ContractNotePatternAddedEditedDeleted()
    {
        string cmp = Site.Unique("P");
        // The user's segId 77 is the segment value that the saved pattern is looked up by below.
        var site = await Site.SignIn(Site.NewUser(cmp, "77", "1"));
        string html = await site.Get(CGP);
        // addNew is the Add New link in the grid header, and noMode is the hdSave input with
        // nothing after its name. Both must show on a fresh page, and noMode must show again after
        // the save.
        const string addNew = "onclick=\"AddNew()\">Add New</a></th>", noMode = "id=\"hdSave\" name=\"hdSave\" />";
        Assert.Single(Regex.Matches(html, Regex.Escape("onclick=\"AddNew()\"")));
        Assert.Contains(addNew, html);
        Assert.Contains(noMode, html);
        const string panel = "ASPxCallbackPanel1";
        // The AddNew callback opens the editor with hdSave set to SaveNew. The SaveNew callback
        // then sends the fields in the page's day-month-year date format, which the query checks
        // in its stored form.
        html = await site.PostBack(html, new() { ["hdSave"] = "SaveNew" }, panel, "AddNew");
        html = await site.PostBack(html, new() { ["cmbType"] = "2", ["txtTranDate"] = "01-04-2026", ["txtContent"] = "100", ["cmbReset"] = "C", ["hdSave"] = "", ["hdRefresh"] = "1" }, panel, "SaveNew");
        string id = Id($"select CntrGenPattern_ID from config_cntrgenpattern where CntrGenPattern_CompanyID='{cmp}' and CntrGenPattern_Segment=77 and CntrGenPattern_Type=2 and CntrGenPattern_StartDate='2026-04-01' and CntrGenPattern_StartNumber='100' and CntrGenPattern_Reset='C'");
        // hdRefresh is cleared so that the refresh callback r re-renders the grid with the new
        // pattern.
        html = await site.PostBack(html, new() { ["hdRefresh"] = "" }, "gridContract", "r");
        string grid = Grid(html);
        Assert.Contains("Branch + Client", grid);
        Assert.Contains("01 Apr 2026", grid);
        Assert.Contains("Calender Year", grid);
        // Once a pattern exists, the Add New link must be gone, and the pattern id must not appear
        // as a plain cell.
        Assert.DoesNotContain("AddNew()\">", html);
        Assert.DoesNotContain($"<td>{id}</td>", grid);
        Assert.Contains(noMode, html);
        // The Edit~id callback must fill the editor with the saved start number, date and reset
        // choice.
        html = await site.PostBack(html, target: panel, argument: "Edit~" + id);
        Assert.Contains("value=\"100\"", html);
        Assert.Contains("value=\"01-04-2026\"", html);
        Assert.Contains("<option selected=\"selected\" value=\"C\"", html);
        // cmbReset is not sent here, but Form carries over its selected option C from the edit
        // page, so the update must keep reset C while changing the type and start number.
        html = await site.PostBack(html, new() { ["cmbType"] = "1", ["txtContent"] = "200" }, panel, "SaveOld~" + id);
        Assert.Equal(1L, Site.Scalar($"select count(*) from config_cntrgenpattern where CntrGenPattern_ID={id} and CntrGenPattern_Type=1 and CntrGenPattern_StartNumber='200' and CntrGenPattern_Reset='C'"));
        // Only checks that callback s opens the filter row. Its page is not kept.
        Assert.Contains("dxgvFilterRow", await site.PostBack(html, target: "gridContract", argument: "s"));
        // Deleting must empty the grid, and the next refresh must bring back the Add New link.
        html = await site.PostBack(html, new() { ["hdRefresh"] = "1" }, "gridContract", "Delete~" + id);
        Assert.DoesNotContain("Calender Year", Grid(html));
        Assert.Contains(addNew, await site.PostBack(html, new() { ["hdRefresh"] = "" }, "gridContract", "r"));
        Assert.Equal(0L, Site.Scalar($"select count(*) from config_cntrgenpattern where CntrGenPattern_ID={id}"));
        // A visitor who is not signed in, posting this page, must get the sign-off script.
        Assert.Contains("<script>SignOff();</script>", await new Site { Url = CGP }.PostBack(html));
    }
}
