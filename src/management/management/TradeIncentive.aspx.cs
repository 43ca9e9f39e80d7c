/*
 * Shows trade incentive settings for one exchange segment in a DevExpress grid, with export and a
 * rebind callback. Page_Load resolves the segment from the session values "LastCompany" and
 * "userlastsegment", builds the grid's select command for it and binds. Command buttons are
 * disabled on rows that already have an end date.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class management_TradeIncentive : System.Web.UI.Page
{
    /// <summary>
    /// Built with an empty string and used only by Page_PreInit. Page_Load declares its own local
    /// DBEngine on the configured connection, which hides this field inside that method.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(string.Empty);
    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string strUrl = System.Web.HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(strUrl);
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // A session without "userid" returns before any query runs, so the grid is not bound.
        if (System.Web.HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
            return;
        }
        DBEngine oDBEngine = new DBEngine(ConfigurationSettings.AppSettings["DBConnectionDefault"]);
        string segmentid = "0";
        // Builds the company's segment names as exchange short name plus "-" plus segment ID,
        // falling back to the membership type when that is null. It then matches the trimmed name
        // against the seg_name of the session's segment and returns exch_internalId. Both session
        // values must be present, because ToString on a missing one throws.
        string[,] userlastsegment = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS exch_internalId ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS segment_name from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + Session["LastCompany"].ToString() + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as K", "exch_internalId", " ltrim(rtrim(segment_name)) in(select ltrim(rtrim(seg_name)) from tbl_master_segment where seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString() + "')", 1);
        // When no segment matches, segmentid stays "0" and the grid shows only incentives stored
        // with segment 0.
        if (userlastsegment[0, 0] != "n")
        {
            segmentid = userlastsegment[0, 0];
        }
        // Dates come back as varchar in style 106. Type codes become labels, a missing product
        // shows 'All', and 'ddd' is the exchange short name joined to the segment ID with "_".
        ServiceTaxDataSource.SelectCommand = "SELECT b.*,c.ddd FROM (SELECT a.*,MC.cmp_Name  FROM (SELECT ST.TradeIncentive_CompanyID,ST.TradeIncentive_ID,Convert(varchar(12),TradeIncentive_DateTo,106) as TradeIncentive_DateTo,Convert(varchar(12),TradeIncentive_DateFrom,106) as TradeIncentive_DateFrom,isnull((select Products_Name from Master_Products as prd where prd.Products_ID=ST.TradeIncentive_ProductID),'All')as Product,case when ST.TradeIncentive_ProductType='1' then 'Futures' when ST.TradeIncentive_ProductType='2' then 'Options' Else 'Any' End As PrdType,case when ST.TradeIncentive_TradeType='1' then 'Active' when ST.TradeIncentive_TradeType='2' then 'Passive' when ST.TradeIncentive_TradeType='3' then 'OpenPos' Else 'Any' End As TrdType,cast(st.TradeIncentive_Rate as varchar) As Amount,case when ST.TradeIncentive_TranType='1' then 'Buy' when ST.TradeIncentive_TranType='2' then 'Sell' Else 'Both' End As TranType,isnull((select Exchange_Name from Master_Exchange as exc where exc.Exchange_ID=ST.TradeIncentive_ExchangeID),'')as Exchange,isnull((select Currency_Name from Master_Currency as cur where cur.Currency_ID=ST.TradeIncentive_ChargeCurrency),'')as currency,  st.TradeIncentive_STApplicable as STApplicable, st.TradeIncentive_SegmentID as TradeIncentive_SegmentID,(select ChargeGroup_Name from Master_ChargeGroup as mcg where mcg.ChargeGroup_Code=ST.TradeIncentive_GroupCode and mcg.ChargeGroup_Type='2')as r FROM Config_TradeIncentive AS ST) AS a LEFT OUTER JOIN tbl_master_company as MC ON a.TradeIncentive_CompanyID=MC.cmp_internalid)as b LEFT OUTER JOIN(SELECT TMCE.exch_internalID,convert(varchar,TME.exh_shortName)+'_' +convert(varchar,TMCE.exch_segmentId) as 'ddd' FROM tbl_master_companyExchange AS TMCE LEFT OUTER JOIN  tbl_master_exchange AS TME ON TME.exh_cntId=TMCE.exch_exchId) AS C ON b.TradeIncentive_SegmentID=c.exch_internalID where  TradeIncentive_SegmentID=" + segmentid;
        ServiceTaxGrid.DataBind();
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");
    }
    protected void cmbExport_SelectedIndexChanged(object sender, EventArgs e)
    {
        int val = int.Parse(cmbExport.SelectedItem.Value.ToString());

        switch (val)
        {
            case 1:
                exporter.WritePdfToResponse();
                break;

            case 2:
                exporter.WriteXlsToResponse();
                break;

            case 3:
                exporter.WriteRtfToResponse();
                break;

            case 4:
                exporter.WriteCsvToResponse();
                break;
        }

    }
    /// <summary>
    /// The callback parameter is ignored. Page_Load has already rebuilt the select command, so this
    /// only clears the sort and rebinds.
    /// </summary>
    protected void ServiceTaxGrid_CustomCallback(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCustomCallbackEventArgs e)
    {
        ServiceTaxGrid.ClearSort();
        ServiceTaxGrid.DataBind();
    }
    protected void ServiceTaxGrid_CustomJSProperties(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewClientJSPropertiesEventArgs e)
    {
        e.Properties["cpEND"] = "2";
    }
    protected void ServiceTaxGrid_CommandButtonInitialize(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCommandButtonEventArgs e)
    {
        int visibleindex = e.VisibleIndex;
        // Because the query returns the date as text, a row with no end date yields an empty
        // string and keeps its buttons enabled. Any other value disables them.
        object objvalues = ServiceTaxGrid.GetRowValues(visibleindex, "TradeIncentive_DateTo");
        string date = objvalues.ToString();
        if (date != "")
        {
            e.Enabled = false;
        }
    }
}
