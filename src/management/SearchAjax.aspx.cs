/*
 * Answers autocomplete lookups. The q query-string value is wrapped as a LIKE pattern, and the
 * search key picks a table, an id column, a display expression and a filter, which are passed to
 * DBEngine.GetDataTable. Each returned row is written as an "id|name" line of plain text, and then
 * the response is ended. Several searches are limited to the exchange segment kept in session.
 */
using System;
using System.Data;
using System.Web;

public partial class management_SearchAjax : System.Web.UI.Page
{
    DBEngine oDBEngine = new DBEngine(string.Empty);

    protected void Page_Load(object sender, EventArgs e)
    {
        // Single quotes are doubled and the text is wrapped in % wildcards and quotes, so q=ab'c
        // gives '%ab''c%'; a missing q gives '%%'.
        string q = "'%" + (Request.QueryString["q"] ?? "").Replace("'", "''") + "%'";
        string table, columns, where;
        string seg = Convert.ToString(Session["ExchangeSegmentID"]);
        // Shared by the option searches: it keeps commodities whose identifier starts with OPT in
        // the session's segment, or segment 0 when the session holds none.
        string options = " Commodity_Identifier like 'OPT%' and Commodity_ExchangeSegmentID=" + (seg == "" ? "0" : seg.Replace("'", ""));
        switch (Request.QueryString["search"])
        {
            case "ProductHrchy":
                // Segments 1, 2 and 4 are searched in the equity master; any other segment,
                // including none, is searched in the commodity master.
                if (seg == "1" || seg == "2" || seg == "4")
                {
                    table = "Master_Equity";
                    columns = "Equity_SeriesID,rtrim(Equity_TickerSymbol)+' ['+coalesce(rtrim(Equity_Series),'')+']' as Name";
                    where = "Equity_TickerSymbol like " + q;
                }
                else
                {
                    table = "Master_Commodity";
                    columns = "Commodity_ProductSeriesID,rtrim(Commodity_TickerSymbol)+' '+coalesce(rtrim(Commodity_TickerCode),'') as Name";
                    where = "Commodity_TickerSymbol like " + q + " and Commodity_ExchangeSegmentID=" + (seg == "" ? "0" : seg.Replace("'", ""));
                }
                break;
            case "SearchSUBBRKGSETUP_BRKGCLIENTGROUP":
                // Type 3 searches family groups by description; any other value searches contacts
                // by name and client code.
                if (Request.QueryString["type"] == "3")
                {
                    table = "tbl_master_groupmaster";
                    columns = "GPM_ID,rtrim(GPM_DESCRIPTION)+'['+GPM_CODE+']' as Name";
                    where = "gpm_type='Family' and GPM_DESCRIPTION like " + q;
                }
                else
                {
                    table = "tbl_master_contact";
                    columns = "cnt_internalid,rtrim(ltrim(coalesce(cnt_firstName,'')+' '+coalesce(cnt_middleName,'')+' '+coalesce(cnt_lastName,'')))+'['+coalesce(rtrim(cnt_ucc),'')+']' as Name";
                    where = "coalesce(cnt_firstName,'')+' '+coalesce(cnt_lastName,'')+' '+coalesce(cnt_ucc,'') like " + q;
                }
                break;
            case "OptUnderlying":
                table = "Master_Products";
                columns = "Products_ID,Products_Name";
                where = "Products_Name like " + q + " and Products_ID in (select Commodity_ProductID from Master_Commodity where" + options + ")";
                break;
            case "OptExpiry":
                table = "Master_Commodity";
                // Expiry dates are listed once each, as style-106 text, and that same text serves
                // as both id and name.
                columns = "distinct convert(varchar,Commodity_ExpiryDate,106) as id,convert(varchar,Commodity_ExpiryDate,106) as Name";
                where = "convert(varchar,Commodity_ExpiryDate,106) like " + q + " and" + options;
                break;
            case "OptScrip":
                table = "Master_Commodity";
                columns = "Commodity_ProductSeriesID,rtrim(Commodity_TickerSymbol)+' '+convert(varchar,Commodity_ExpiryDate,106)+' '+coalesce(rtrim(Commodity_Tickerseries),'')+' '+convert(varchar,Commodity_StrikePrice) as Name";
                where = "Commodity_TickerSymbol like " + q + " and" + options;
                break;
            case "Company":
                table = "tbl_master_company";
                columns = "cmp_internalid,cmp_Name";
                where = "cmp_Name like " + q;
                break;
            case "SearchTdsTcsCode":
                table = "master_tdstcs";
                columns = "tdstcs_code,ltrim(rtrim(tdstcs_description))+' ['+ltrim(rtrim(tdstcs_code))+']' as Name";
                where = "tdstcs_description+' '+tdstcs_code like " + q;
                break;
            default:
                // A missing or unknown search value lists products from a derived table, with an
                // extra All row added by the union.
                table = "(select 'All' as id,'All' as Name union all select prds_internalId,prds_description from tbl_master_products) as p";
                columns = "id,Name";
                where = "Name like " + q;
                break;
        }
        DataTable dt = oDBEngine.GetDataTable(table, columns, where, "2");
        Response.ContentType = "text/plain";
        foreach (DataRow dr in dt.Rows)
        {
            // Only the first two columns are written, trimmed, which is why each case puts its id
            // column first and its display name second.
            Response.Write(dr[0].ToString().Trim() + "|" + dr[1].ToString().Trim() + "\n");
        }
        Response.End();
    }
}
