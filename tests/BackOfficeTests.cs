/*
 * Runs end-to-end checks of back-office pages through a signed-in test site. Each test inserts its
 * own rows straight into the database, using names from Site.Unique, then loads a page and posts
 * back form fields or control events. It then checks both the returned HTML, or a property written
 * into a client script, and the rows the page stored. The helpers pull one table row out of the
 * HTML by text it contains, read a quoted script property, sign in a fresh user for an exchange
 * segment, and seed slips, depository memberships, products and insurance commission entries. The
 * SQL uses PostgreSQL's || concatenation and :: casts.
 */
using System.Text.RegularExpressions;
using Xunit;

public class BackOfficeTests
{
    const string DP = "/management/frm_cdslIssuedSlipStock.aspx?type=", PCD = "/management/frmProductComDerivativeDetails.aspx?id=",
        INS = "/Reports/ASPxGridView/management/frm_insurancecommission_ReceivableSetup_AddEdit.aspx?id=";

    /// <summary>
    /// Used with "insert ... returning" to get a new row's key as text, ready to drop into URLs and
    /// later SQL.
    /// </summary>
    static string Id(string sql) => Site.Scalar(sql).ToString();

    /// <summary>
    /// The match starts at a &lt;tr and may not pass a &lt;/tr&gt; before it reaches the text, then
    /// extends lazily to the next &lt;/tr&gt;, so it is the one row holding the text. Singleline
    /// lets "." cross newlines. With no such row the result is "", so a Contains check on it fails.
    /// </summary>
    static string Row(string html, string text) => Regex.Match(html, "<tr[^>]*>(?:(?!</tr>).)*" + Regex.Escape(text) + ".*?</tr>", RegexOptions.Singleline).Value;

    /// <summary>
    /// Captures the single-quoted value of prop inside window['obj']={...}. The [^&lt;] keeps the
    /// search inside one script block. For example, window['g']={cpReturnMsg:'Done'} gives "Done",
    /// and no match gives "".
    /// </summary>
    static string Js(string html, string obj, string prop) => Regex.Match(html, "window\\['" + obj + "'\\]=\\{[^<]*?" + prop + ":'([^']*)'").Groups[1].Value;

    /// <summary>
    /// Every test signs in a new user of company COM0000001. The derivative tests pass segment "7",
    /// and that value is expected back in the stored Commodity_ExchangeSegmentID.
    /// </summary>
    static async Task<Site> User(string exchangeSegmentId) => await Site.SignIn(Site.NewUser("COM0000001", "1", exchangeSegmentId));

    static (string ben, string holder) Slip(string dp, string date)
    {
        // ben is left-padded with zeros to eight characters. The client BOID is a fixed prefix
        // followed by those same eight characters, which the slip row stores as its BenID.
        string ben = Site.Unique("B").PadLeft(8, '0'), holder = Site.Unique("Holder");
        Site.Exec($"insert into Master_CdslClients (CdslClients_BOID, CdslClients_FirstHolderName) values ('12034500{ben}','{holder}')");
        // Slip type 7, range 101 to 150 and POA 'Y' are the values the first test expects to see
        // shown as "On Market", 101, 150 and "Yes".
        Site.Exec($"insert into Trans_DpSlipsIssued (DpSlipsIssued_DPID, DpSlipsIssued_BenID, DpSlipsIssued_SlipType, DpSlipsIssued_SlipFrom, DpSlipsIssued_SlipTo, DpSlipsIssued_ForPOA, DpSlipsUsage_IssueDate, DpSlipsIssued_TotalBooks) values ('{dp}','{ben}',7,'101','150','Y','{date}',3)");
        return (ben, holder);
    }

    static string CdslDp()
    {
        string dp = Site.Unique("DP");
        // Registers a CDSL membership for the company under a fresh trading-member code, which the
        // slips then use as their DPID.
        Site.Exec($"insert into tbl_master_companyExchange (exch_compId, exch_segmentId, exch_membershipType, exch_tmcode) values ('COM0000001','DP','CDSL','{dp}')");
        return dp;
    }

    [Fact]
    public async Task DpSlipsListTheSegmentSlipsWithHolderNames()
    {
        var (ben, holder) = Slip(CdslDp(), "2026-03-05");
        var site = await User("1");
        string row = Row(await site.Get(DP + "CDSL"), ben);
        // The stored date 2026-03-05 is expected to be shown as "05 Mar 2026".
        foreach (var s in new[] { holder, "On Market", "101", "150", "Yes", "05 Mar 2026" }) Assert.Contains(s, row);
        // The same slip must not appear in the NSDL listing, because it belongs to a CDSL
        // membership.
        Assert.DoesNotContain(ben, await site.Get(DP + "NSDL"));
    }

    [Fact]
    public async Task DpSlipsFilterByAccountAndDeleteTellsTheProcMessage()
    {
        string dp = CdslDp();
        var (ben1, _) = Slip(dp, "2099-12-30");
        var (ben2, _) = Slip(dp, "2099-12-31");
        var site = await User("1");
        // After the grid receives argument "s", the test expects the filter row to be rendered.
        string html = await site.PostBack(await site.Get(DP + "CDSL"), target: "gridStcokIssue", argument: "s");
        Assert.Contains("dxgvFilterRow", html);
        // Sends the same DXFILTER|field|text argument that the grid's filter inputs post, keeping
        // only the slip whose BenID matches ben1.
        html = await site.PostBack(html, target: "gridStcokIssue", argument: "DXFILTER|DpSlipsIssued_BenID|" + ben1);
        Assert.Contains(ben1, html);
        Assert.DoesNotContain(ben2, html);
        // Switches ben2 to slip type 4, which the next filter expects to see shown as
        // "[CM-Payin]".
        Site.Exec($"update Trans_DpSlipsIssued set DpSlipsIssued_SlipType=4 where DpSlipsIssued_BenID='{ben2}'");
        foreach (var (field, text) in new[] { ("strDpSlipsIssued_SlipType", "[CM-Payin]"), ("DpSlipsUsage_IssueDate", "31 Dec 2099") })
        {
            html = await site.PostBack(html, target: "gridStcokIssue", argument: $"DXFILTER|{field}|{text}");
            // Whole cells are matched because the filter row's inputs keep earlier filter texts as
            // their values. For example, ben1 stays in the BenID input after the first filter, so
            // a bare Contains would find it.
            Assert.Contains($"<td>{ben2}</td>", html);
            Assert.DoesNotContain($"<td>{ben1}</td>", html);
        }
        // "31 Dex" is not a date. The page is still expected to render its filter row and to show
        // no ben2 row.
        html = await site.PostBack(html, target: "gridStcokIssue", argument: "DXFILTER|DpSlipsUsage_IssueDate|31 Dex");
        Assert.Contains("dxgvFilterRow", html);
        Assert.DoesNotContain($"<td>{ben2}</td>", html);
        // A fresh GET carries no view state, so the grid is unfiltered and the DXDELETE index read
        // below is ben2's position in the full list.
        html = await site.Get(DP + "CDSL");
        string index = Regex.Match(Row(html, ben2), @"DXDELETE\|(\d+)").Groups[1].Value;
        html = await site.PostBack(html, target: "gridStcokIssue", argument: "DXDELETE|" + index);
        // The outcome of the delete reaches the client as the grid's cpReturnMsg script property.
        Assert.Equal("Record Deleted Successfully", Js(html, "gridStcokIssue", "cpReturnMsg"));
        Assert.DoesNotContain(ben2, html);
        Assert.Contains(ben1, html);
        // count(*) comes back as a long, hence 0L.
        Assert.Equal(0L, Site.Scalar($"select count(*) from Trans_DpSlipsIssued where DpSlipsIssued_BenID='{ben2}'"));
    }

    /// <summary>
    /// The query string carries the client, the main brokerage id under test, Add mode and a
    /// commission basis of 1.
    /// </summary>
    static string SubUrl(string main) => $"/CRMPORT/management/subbrkgsetup4.aspx?clientid=C1&clientname=Client+One&brkgmainid={main}&mode=Add&Addurl=ADD&comcalbasis=1";

    [Fact]
    public async Task SubBrokerageAddSavesForAllClients()
    {
        string main = Site.Unique("M");
        var site = await User("1");
        string html = await site.Get(SubUrl(main));
        Assert.Contains("Client One", html);
        Assert.Contains(">Square-Off<", html);
        html = await site.PostBack(html, new() { ["ddlbrokeragetype"] = "2", ["ddlinstrumenttype"] = "3", ["txtrate"] = "0.05", ["btnSave"] = "Save" });
        Assert.Contains("Inserted Successfully!!!", html);
        // Brokerage type 2, instrument 3 and rate 0.05 come from the form, while market segment 1
        // and transaction type 3 were not posted. "true" means both client and group are null, so
        // the entry covers all clients.
        Assert.Equal("2|3|0.05|1|3|true", Site.Scalar($"select SUBBrokerageDetail_BrkgType||'|'||SUBBrokerageDetail_InstrType||'|'||SUBBrokerageDetail_Rate||'|'||SUBBrokerageDetail_MktSegment||'|'||SUBBrokerageDetail_TranType||'|'||(SUBBrokerageDetail_brkgclient is null and SUBBrokerageDetail_brkggroup is null) from Config_SUBBrokerageDetail where SUBBrokerageDetail_MainID='{main}'"));
    }

    [Fact]
    public async Task SubBrokerageForASpecificClientNeedsTheAppEntity()
    {
        string main = Site.Unique("M"), client = Site.Unique("CL"), name = Site.Unique("Name");
        Site.Exec($"insert into tbl_master_contact (cnt_internalid, cnt_firstName, cnt_middleName, cnt_lastName, cnt_ucc) values ('{client}','{name}','K','Shah','U1')");
        var site = await User("7");
        // The search result lists the client as "internalid|first middle last[ucc]".
        Assert.Contains($"{client}|{name} K Shah[U1]", await site.Get($"/management/SearchAjax.aspx?search=SearchSUBBRKGSETUP_BRKGCLIENTGROUP&type=2&q={name}"));
        // Applies-for 2 with no entity must be refused, and no detail row may be written.
        string html = await site.PostBack(await site.Get(SubUrl(main)), new() { ["ddlapplfor"] = "2", ["btnSave"] = "Save" });
        Assert.Contains("Please Enter App. Entity!!", html);
        Assert.Equal(0L, Site.Scalar($"select count(*) from Config_SUBBrokerageDetail where SUBBrokerageDetail_MainID='{main}'"));
        // The chosen client travels in the hidden field txtappentity_hidden and is stored as
        // brkgclient, with the group left null.
        html = await site.PostBack(html, new() { ["ddlapplfor"] = "2", ["txtappentity_hidden"] = client, ["btnSave"] = "Save" });
        Assert.Contains("Inserted Successfully!!!", html);
        Assert.Equal(client, Site.Scalar($"select SUBBrokerageDetail_brkgclient from Config_SUBBrokerageDetail where SUBBrokerageDetail_MainID='{main}' and SUBBrokerageDetail_brkggroup is null"));
    }

    /// <summary>
    /// Creates a product of type 11, subtype 34 and a new unit of measure, and returns both keys
    /// along with the product name.
    /// </summary>
    static (string product, string name, string uom) Product()
    {
        string name = Site.Unique("Gold");
        return (Id($"insert into Master_Products (Products_Name, Products_ProductTypeID, Products_ProductSubTypeID) values ('{name}',11,34) returning Products_ID"), name,
            Id($"insert into Master_UOM (UOM_ShortName) values ('{Site.Unique("KG")}') returning UOM_ID"));
    }

    [Fact]
    public async Task DerivativeAddSaveStoresTheContract()
    {
        var (product, name, uom) = Product();
        string assayer = Site.Unique("Assayer"), ticker = Site.Unique("GOLDM");
        string exch = Id($"insert into Master_Exchange (Exchange_ShortName, Exchange_Name, Exchange_IsCommodity) values ('MCX','{Site.Unique("Multi")}','Y') returning Exchange_ID");
        string assayerId = Id($"insert into Master_Assayer (Assayer_Name) values ('{assayer}') returning Assayer_ID");
        var site = await User("7");
        string html = await site.Get(PCD + product);
        Assert.Contains(assayer, html);
        Assert.Contains($"<option value=\"{uom}\">", html);
        html = await site.PostBack(html, target: "ASPxCallbackPanel1", argument: "Add");
        // Either attribute order is accepted for the prefilled product name.
        Assert.Matches("name=\"txtProductName\"[^>]*value=\"" + name + "\"|value=\"" + name + "\"[^>]*name=\"txtProductName\"", html);
        Assert.Matches("name=\"ddlAssayerName\"[^>]*>\\s*<option selected=\"selected\" value=\"0\">Select</option>", html);
        // Dates are posted as dd-MM-yyyy, so "31-12-2026" is expected to be stored as 2026-12-31.
        html = await site.PostBack(html, new() { ["txtTickerSymbol"] = ticker, ["txtTradingLot"] = "10", ["ddlTradingUnit"] = uom, ["ddlExchange"] = exch, ["ddlAssayerName"] = assayerId, ["dtpExpiryDate"] = "31-12-2026" },
            "ASPxCallbackPanel1", "Add_Save");
        Assert.Equal("Successfully Saved", Js(html, "ASPxCallbackPanel1", "cpIsInsert"));
        // The expected row is FUTCOM, series FF, segment 7 from the signed-in user, lot 10, and
        // the posted unit, exchange and assayer.
        Assert.Equal($"FUTCOM|FF|7|10|{uom}|{exch}|{assayerId}|2026-12-31", Site.Scalar($"select Commodity_Identifier||'|'||Commodity_Tickerseries||'|'||Commodity_ExchangeSegmentID||'|'||Commodity_TradingLot||'|'||Commodity_TradingUnitID||'|'||Commodity_Exchange||'|'||Commodity_AssayerID||'|'||Commodity_ExpiryDate::date from Master_Commodity where Commodity_ProductID={product} and Commodity_TickerSymbol='{ticker}'"));
        // A grid post-back refreshes the list, and the new ticker must appear in the row that
        // shows the assayer.
        Assert.Contains(ticker, Row(await site.PostBack(html, target: "gridDerivativesDetails"), assayer));
        // A contract with no expiry date must open in edit mode with expiry type "Fixed" (value 1)
        // selected.
        string noExpiry = Id($"insert into Master_Commodity (Commodity_ProductID, Commodity_ExchangeSegmentID, Commodity_TickerSymbol, Commodity_TradingUnitID) values ({product},7,'{Site.Unique("NOEXP")}',{uom}) returning Commodity_ProductSeriesID");
        Assert.Contains("<option selected=\"selected\" value=\"1\">Fixed</option>", await site.PostBack(html, target: "ASPxCallbackPanel1", argument: "Edit~" + noExpiry));
        string option = Id($"insert into Master_Products (Products_Name, Products_ProductTypeID, Products_ProductSubTypeID, Products_OptionType, Products_ExerciseStyle) values ('{Site.Unique("GoldCall")}',11,35,'CALL','EUROPIEAN') returning Products_ID");
        html = await site.PostBack(await site.Get(PCD + option), target: "ASPxCallbackPanel1", argument: "Add");
        // An option product with expiry type 2 and a blank strike is expected to store OPTCOM, CE,
        // strike 0, effective date 2026-04-01 from "01-04-2026", and expiry 9999-12-31.
        html = await site.PostBack(html, new() { ["txtTickerSymbol"] = ticker, ["ddlTradingUnit"] = uom, ["ddlExpiryType"] = "2", ["dtpEffectivedate"] = "01-04-2026", ["txtStrikePrice"] = "" }, "ASPxCallbackPanel1", "Add_Save");
        Assert.Equal("Successfully Saved", Js(html, "ASPxCallbackPanel1", "cpIsInsert"));
        Assert.Equal("OPTCOM|CE|0|2026-04-01|9999-12-31", Site.Scalar($"select Commodity_Identifier||'|'||Commodity_Tickerseries||'|'||Commodity_StrikePrice::int||'|'||Commodity_EffectiveDate::date||'|'||Commodity_ExpiryDate::date from Master_Commodity where Commodity_ProductID={option}"));
    }

    [Fact]
    public async Task DerivativeAddSaveNeedsTheTickerAndRefusesAnExistingContract()
    {
        var (product, _, uom) = Product();
        string ticker = Site.Unique("SILVER");
        // Seeds a contract with the same ticker and expiry that the form posts later, so the
        // second save meets an existing contract.
        Site.Exec($"insert into Master_Commodity (Commodity_ProductID, Commodity_ExchangeSegmentID, Commodity_TickerSymbol, Commodity_ExpiryDate, Commodity_TradingUnitID) values ({product},7,'{ticker}','2026-12-31',{uom})");
        var site = await User("7");
        string html = await site.PostBack(await site.Get(PCD + product), target: "ASPxCallbackPanel1", argument: "Add");
        var fields = new Dictionary<string, string> { ["txtTickerSymbol"] = "", ["ddlTradingUnit"] = uom, ["dtpExpiryDate"] = "31-12-2026" };
        // The blank ticker is checked first, and the existing contract only after the ticker is
        // filled in.
        Assert.Equal("TickerSymbol is Required", Js(await site.PostBack(html, fields, "ASPxCallbackPanel1", "Add_Save"), "ASPxCallbackPanel1", "cpIsInsert"));
        fields["txtTickerSymbol"] = ticker;
        Assert.Equal("Product Already Exists", Js(await site.PostBack(html, fields, "ASPxCallbackPanel1", "Add_Save"), "ASPxCallbackPanel1", "cpIsInsert"));
        // Neither refused save may add a row.
        Assert.Equal(1L, Site.Scalar($"select count(*) from Master_Commodity where Commodity_ProductID={product} and Commodity_TickerSymbol='{ticker}'"));
    }

    static (string insurer, string orc, string tds, string product, string prodName) Insurance()
    {
        // The ORC company is named "<orc> Agency". The insurer id is only a fresh string and is
        // not inserted into any table here.
        string orc = Site.Unique("ORC"), tds = Site.Unique("T"), product = Site.Unique("P"), prodName = Site.Unique("Term Plan");
        Site.Exec($"insert into tbl_master_company (cmp_internalid, cmp_Name) values ('{orc}','{orc} Agency')");
        Site.Exec($"insert into master_tdstcs (tdstcs_code, tdstcs_description) values ('{tds}','Commission')");
        Site.Exec($"insert into tbl_master_products (prds_internalId, prds_description, prds_productType) values ('{product}','{prodName}','LI')");
        return (Site.Unique("INS"), orc, tds, product, prodName);
    }

    /// <summary>
    /// Inserts an open entry with no DateTo and service tax 'Y' for the company, and returns its
    /// id.
    /// </summary>
    static string Main(string insurer, string orc, string tds, string from) => Id($"insert into Config_InsCommissionMain (InsCommissionMain_CompanyID, InsCommissionMain_InsurerID, InsCommissionMain_ORCCompanyID, InsCommissionMain_TDSType, InsCommissionMain_DateFrom, InsCommissionMain_STAX) values ('COM0000001','{insurer}','{orc}','{tds}','{from}','Y') returning InsCommissionMain_ID");

    /// <summary>
    /// The field names deivefrom and deriveto are posted exactly as the page expects them, with
    /// dates in dd-MM-yyyy form.
    /// </summary>
    static Dictionary<string, string> Detail(string product) => new() { ["txtproduct_hidden"] = product, ["cmbPremiumMode"] = "Y", ["cmbBusinessType"] = "I", ["txtCommissionRate"] = "2.5", ["deivefrom"] = "01-05-2026", ["deriveto"] = "31-05-2026" };

    [Fact]
    public async Task InsuranceAddSavesTheMainEntryClosingThePreviousThenAddsADetail()
    {
        var (insurer, orc, tds, product, prodName) = Insurance();
        // previous is open from 1 January, and later covers 1 September to 31 December once the
        // next line closes it.
        string previous = Main(insurer, orc, tds, "2026-01-01"), later = Main(insurer, orc, tds, "2026-09-01");
        Site.Exec($"update Config_InsCommissionMain set InsCommissionMain_DateTo='2026-12-31' where InsCommissionMain_ID={later}");
        var site = await User("1");
        string html = await site.Get(INS + $"ADD~{insurer}~Life Insurer");
        Assert.Contains("Demo Brokers Ltd", html);
        html = await site.PostBack(html, new() { ["txtORCcompany_hidden"] = orc, ["txtApplicableTDS_hidden"] = tds, ["Effectivefrom"] = "01-04-2026", ["DropDownTax"] = "N", ["btnsave"] = "Save" });
        // Saving a main entry effective 01-04-2026 must close the open entry on the day before,
        // 2026-03-31.
        Assert.Equal("2026-03-31", Site.Scalar($"select InsCommissionMain_DateTo::date::text from Config_InsCommissionMain where InsCommissionMain_ID={previous}"));
        // The new entry must be open and carry 'N' from DropDownTax. This lookup fails if it was
        // not stored that way.
        string main = Id($"select InsCommissionMain_ID from Config_InsCommissionMain where InsCommissionMain_InsurerID='{insurer}' and InsCommissionMain_DateFrom='2026-04-01' and InsCommissionMain_DateTo is null and InsCommissionMain_STAX='N'");
        Assert.Matches("name=\"btnsave\"[^>]*disabled", html);
        html = await site.PostBack(html, Detail(product), "ASPxCallbackPanel1", "AddNew~~");
        // cpLast "Y" means the detail was accepted.
        Assert.Equal("Y", Js(html, "ASPxCallbackPanel1", "cpLast"));
        Assert.Equal("2.5|2026-05-01", Site.Scalar($"select InsCommissionDetail_UpfrontRate||'|'||InsCommissionDetail_SpecialDateFrom::date from Config_InsCommissionDetail where InsCommissionDetail_MainID={main} and InsCommissionDetail_ProductID='{product}'"));
        Assert.Contains("Individual-Resident", Row(await site.PostBack(html, target: "BrokerageDetailGrid"), prodName));
        string other = Insurance().product;
        // blnkForm clears the detail form, so the next save posts no premium mode and no business
        // type.
        html = await site.PostBack(html, target: "ASPxCallbackPanel1", argument: "blnkForm");
        html = await site.PostBack(html, new() { ["txtproduct_hidden"] = other, ["txtCommissionRate"] = "1", ["deivefrom"] = "01-05-2026", ["deriveto"] = "31-05-2026" }, "ASPxCallbackPanel1", "AddNew~~");
        // In PostgreSQL a null operand makes the whole || result null, so "|" shows both columns
        // were stored as empty strings.
        Assert.Equal("|", Site.Scalar($"select InsCommissionDetail_PremiumMode||'|'||InsCommissionDetail_BusinessType from Config_InsCommissionDetail where InsCommissionDetail_MainID={main} and InsCommissionDetail_ProductID='{other}'"));
    }

    [Fact]
    public async Task InsuranceRefusesTheSameProductAgainOnAnOpenedEntry()
    {
        var (insurer, orc, tds, product, prodName) = Insurance();
        string main = Main(insurer, orc, tds, "2026-04-01");
        string detail = Id($"insert into Config_InsCommissionDetail (InsCommissionDetail_MainID, InsCommissionDetail_ProductID, InsCommissionDetail_PremiumMode, InsCommissionDetail_BusinessType, InsCommissionDetail_UpfrontRate, InsCommissionDetail_STaxORC, InsCommissionDetail_SpecialDateFrom, InsCommissionDetail_SpecialDateTo) values ({main},'{product}','Y','I',2,'18','2026-05-01','2026-05-31') returning InsCommissionDetail_ID");
        var site = await User("1");
        string html = await site.Get(INS + $"EDIT~{insurer}~Life Insurer~{main}");
        Assert.Contains($"{orc} Agency", html);
        // Premium mode Y is expected to be shown as "Yearly".
        Assert.Contains("Yearly", Row(html, prodName));
        html = await site.PostBack(html, Detail(product), "ASPxCallbackPanel1", "AddNew~~");
        // A refusal comes back as "N~" followed by the message.
        Assert.Equal("N~This product has been already added.", Js(html, "ASPxCallbackPanel1", "cpLast"));
        Assert.Equal(1L, Site.Scalar($"select count(*) from Config_InsCommissionDetail where InsCommissionDetail_MainID={main}"));
        var noSpecialDates = Detail(product);
        noSpecialDates["deivefrom"] = noSpecialDates["deriveto"] = "";
        // The same product without special dates is accepted, so only an entry with matching
        // special dates counts as already added.
        Assert.Equal("Y", Js(await site.PostBack(html, noSpecialDates, "ASPxCallbackPanel1", "AddNew~~"), "ASPxCallbackPanel1", "cpLast"));
        Assert.Equal(2L, Site.Scalar($"select count(*) from Config_InsCommissionDetail where InsCommissionDetail_MainID={main}"));
        var cleared = Detail(product);
        cleared["txtServieceTax"] = "";
        // UpdateOld~id~~ edits the seeded detail, whose STaxORC was '18'. Posting an empty service
        // tax must store NULL.
        await site.PostBack(html, cleared, "ASPxCallbackPanel1", $"UpdateOld~{detail}~~");
        Assert.Equal(DBNull.Value, Site.Scalar($"select InsCommissionDetail_STaxORC from Config_InsCommissionDetail where InsCommissionDetail_ID={detail}"));
    }
}
