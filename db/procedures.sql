-- Procedures the pages call; INMX closing-rates CSV: one header line, then rows "trade date (yyyy-mm-dd),ticker symbol,expiry date (yyyy-mm-dd),closing rate"
create function sp_idlist(text) returns text[] language sql immutable as $$select array(select trim(x) from unnest(string_to_array(replace(coalesce($1,''),'''',''),',')) x where trim(x)<>'')$$;
create function sp_xv(xml, text) returns text language sql immutable as $$select nullif(trim((xpath('/*/'||$2||'/text()',$1))[1]::text),'')$$;
create function sp_name(varchar) returns text language sql stable as $$select concat_ws(' ',c.cnt_firstname,nullif(c.cnt_middlename,''),c.cnt_lastname) from tbl_master_contact c where c.cnt_internalid=$1$$;
create function sp_scrip(int) returns text language sql stable as $$select concat_ws(' ',m.commodity_tickersymbol,to_char(m.commodity_expirydate,'DD-Mon-YYYY'),case when coalesce(m.commodity_strikeprice,0)<>0 then round(m.commodity_strikeprice,2)||' '||coalesce(m.commodity_tickerseries,'') end) from master_commodity m where m.commodity_productseriesid=$1$$;
create function sp_openpos(int, varchar, date, boolean) returns table(cid varchar, pid int, q numeric) language sql stable as $$
select t.comexchangetrades_customerid, t.comexchangetrades_productseriesid, sum(case when t.comexchangetrades_buysell='B' then t.comexchangetrades_lots else -t.comexchangetrades_lots end)
from trans_comexchangetrades t join master_commodity m on m.commodity_productseriesid=t.comexchangetrades_productseriesid
where t.comexchangetrades_segment=$1 and t.comexchangetrades_companyid=$2 and m.commodity_expirydate::date=$3 and t.comexchangetrades_tradedate::date<=$3
 and (coalesce(m.commodity_identifier,'') ilike 'OPT%')=$4 and not (t.comexchangetrades_tradedate::date=$3 and coalesce(t.comexchangetrades_transactiontype,'') in ('EXP','EXC','ASN'))
group by 1,2 having sum(case when t.comexchangetrades_buysell='B' then t.comexchangetrades_lots else -t.comexchangetrades_lots end)<>0$$;
create function sp_rate(int, date) returns numeric language sql stable as $$select r.comclosingrates_rate from trans_comclosingrates r where r.comclosingrates_productseriesid=$1 and r.comclosingrates_date::date=$2 order by r.comclosingrates_id desc limit 1$$;
create function sp_optpos(int, varchar, date, text, text, text, text) returns table(cid varchar, pid int, q numeric, ser varchar, k numeric, rate numeric) language sql stable as $$
select p.cid, p.pid, p.q, m.commodity_tickerseries, m.commodity_strikeprice, sp_rate(p.pid,$3) from sp_openpos($1,$2,$3,true) p join master_commodity m on m.commodity_productseriesid=p.pid
where (upper(coalesce($4,'ALL'))='ALL' or m.commodity_productid::text=any(sp_idlist($4))) and (upper(coalesce($6,'ALL'))='ALL' or to_char(m.commodity_expirydate,'DD Mon YYYY')=any(sp_idlist($6)))
 and (upper(coalesce($7,'ALL'))='ALL' or p.pid::text=any(sp_idlist($7))) and (upper(coalesce($5,'BOTH')) not in ('CALL','PUT') or upper(left(m.commodity_tickerseries,1))=left(upper($5),1))$$;

create function DpStockUsageFetch(Dp text) returns table("DpSlipsIssued_ID" int, "DpSlipsIssued_DPID" varchar, "DpSlipsIssued_BenID" varchar, "benName" text, "DpSlipsIssued_SlipType" int, "strDpSlipsIssued_SlipType" text,
  "DpSlipsIssued_SlipFrom" varchar, "DpSlipsIssued_SlipTo" varchar, "DpSlipsIssued_ForPOA" text, "DpSlipsUsage_IssueDate" text, "DpSlipsIssued_TotalBooks" int) language sql stable as $$
select s.dpslipsissued_id, s.dpslipsissued_dpid, s.dpslipsissued_benid,
 case when $1='CDSL' then (select cdslclients_firstholdername from master_cdslclients where right(cdslclients_boid,8)=s.dpslipsissued_benid limit 1)
  when $1='NSDL' then (select nsdlclients_benfirstholdername from master_nsdlclients where nsdlclients_benaccountid=s.dpslipsissued_benid and nsdlclients_dpid=s.dpslipsissued_dpid limit 1) end,
 s.dpslipsissued_sliptype,
 case s.dpslipsissued_sliptype when 1 then 'Combined Instruction Slips' when 2 then 'Combined Instruction Slips (CM)' when 3 then 'Inter-Settlement' when 4 then 'Delivery out [CM-Payin]'
  when 5 then 'Delivery Out [CM Payout]' when 6 then 'Pool-To-Pool Transfers' when 7 then 'On Market' when 8 then 'Off Market' when 9 then 'Inter-Depository' when 10 then 'Pledge & Hypothecation'
  when 11 then 'SLB Instructions' when 12 then 'Demat Request Forms' when 13 then 'Remat Request Forms' when 100 then 'Delivery Instruction [On/Off Mkt]' end,
 s.dpslipsissued_slipfrom, s.dpslipsissued_slipto, case when s.dpslipsissued_forpoa='Y' then 'Yes' else 'No' end, to_char(s.dpslipsusage_issuedate,'DD Mon YYYY'), s.dpslipsissued_totalbooks
from trans_dpslipsissued s where s.dpslipsissued_dpid in (select exch_tmcode from tbl_master_companyexchange where exch_membershiptype=$1)
order by s.dpslipsusage_issuedate desc, s.dpslipsissued_id desc$$;

create function DpStockUsageDelete(DpSlipsIssued_ID int) returns table("Message" text) language sql as $$
with d as (delete from trans_dpslipsissued t where t.dpslipsissued_id=$1 returning 1)
select case when exists(select 1 from d) then 'Record Deleted Successfully' else 'Record Not Found' end$$;

create function Sp_SubBrokerageDetailInsert(SubBrokerageDetail_MainID text, SubBrokerageDetail_MktSegment text, SubBrokerageDetail_BrkgFor text, SubBrokerageDetail_InstrType text,
  SubBrokerageDetail_ProductID text, SubBrokerageDetail_BrkgType text, SubBrokerageDetail_TranType text, SubBrokerageDetail_CalculateOn text, SubBrokerageDetail_FlateRate text,
  SubBrokerageDetail_FlatPer text, SubBrokerageDetail_Rate text, SubBrokerageDetail_MinAmount text, SubBrokerageDetail_MinPer text, SubBrokerageDetail_MaxAmount text, SubBrokerageDetail_MaxPer text,
  SubBrokerageDetail_CreateUser text, SubBrokerageDetail_CreateDateTime timestamp, SubBrokerageDetail_BrkgGroup text default null, SubBrokerageDetail_BrkgClient text default null) returns void language sql as $$
insert into config_subbrokeragedetail(subbrokeragedetail_mainid, subbrokeragedetail_mktsegment, subbrokeragedetail_brkgfor, subbrokeragedetail_instrtype, subbrokeragedetail_productid,
 subbrokeragedetail_brkgtype, subbrokeragedetail_trantype, subbrokeragedetail_calculateon, subbrokeragedetail_flaterate, subbrokeragedetail_flatper, subbrokeragedetail_rate,
 subbrokeragedetail_minamount, subbrokeragedetail_minper, subbrokeragedetail_maxamount, subbrokeragedetail_maxper, subbrokeragedetail_createuser, subbrokeragedetail_createdatetime,
 subbrokeragedetail_brkggroup, subbrokeragedetail_brkgclient)
values ($1, $2, $3, $4, nullif($5,''), $6, $7, $8, nullif($9,''), $10, $11, $12, $13, $14, $15, $16, $17, nullif(nullif($18,'NA'),''), nullif(nullif($19,'NA'),''))$$;

create function Insert_ProductCommodity_Derivative(ProductName text, ProductShortName text, ProductSubTypeID int, ProductDerivedFromID int, ProductOptionType int, ProductExerciseStyle text,
  CommodityXML text, CommOrDerive text, CreateUser int default null) returns int language plpgsql set client_min_messages = warning as $$
declare x xml := (xpath('/NewDataSet/Commodity', $7::xml))[1];
begin
 if upper(coalesce($8,''))<>'COMMODITYINSERT' or x is null then return 0; end if;
 if exists(select 1 from master_commodity m where m.commodity_productid=sp_xv(x,'ProductID')::int and m.commodity_exchangesegmentid=sp_xv(x,'ExchangeSegmentID')::int
   and upper(m.commodity_tickersymbol)=upper(sp_xv(x,'TickerSymbol')) and m.commodity_expirydate=sp_xv(x,'ExpiryDate')::timestamp
   and coalesce(m.commodity_strikeprice,0)=coalesce(sp_xv(x,'StrikePrice')::numeric,0)) then return 3; end if;
 insert into master_commodity(commodity_productid, commodity_exchangesegmentid, commodity_tickercode, commodity_expirydate, commodity_effectivedate, commodity_tradinglot, commodity_tradingunitid,
  commodity_deliverylot, commodity_deliveryunitid, commodity_quotelot, commodity_quoteunitid, commodity_strikeprice, commodity_pricetick, commodity_contractstartdate, commodity_contractenddate,
  commodity_tenderstartdate, commodity_tenderenddate, commodity_deliverystartdate, commodity_deliveryenddate, commodity_condenominator, commodity_convnumerator, commodity_warehouseid,
  commodity_assayerid, commodity_tickersymbol, commodity_identifier, commodity_tickerseries, commodity_exchange, commodity_pricenumerator, commodity_pricedenominator, commodity_createuser, commodity_createdatetime)
 values (sp_xv(x,'ProductID')::int, sp_xv(x,'ExchangeSegmentID')::int, sp_xv(x,'TickerCode'), sp_xv(x,'ExpiryDate')::timestamp, sp_xv(x,'EffectiveDate')::timestamp,
  sp_xv(x,'TradingLot')::numeric, sp_xv(x,'TradingUnitID')::int, sp_xv(x,'DeliveryLot')::numeric, sp_xv(x,'DeliveryUnitID')::int, sp_xv(x,'QuoteLot')::numeric, sp_xv(x,'QuoteUnitID')::int,
  sp_xv(x,'StrikePrice')::numeric, sp_xv(x,'PriceTick')::numeric, sp_xv(x,'ContractStartDate')::timestamp, sp_xv(x,'ContractEndDate')::timestamp, sp_xv(x,'TenderStartDate')::timestamp,
  sp_xv(x,'TenderEndDate')::timestamp, sp_xv(x,'DeliveryStartDate')::timestamp, sp_xv(x,'DeliveryEndDate')::timestamp, sp_xv(x,'ConDenominator')::numeric, sp_xv(x,'ConvNumerator')::numeric,
  sp_xv(x,'WarehouseID')::int, sp_xv(x,'AssayerID')::int, sp_xv(x,'TickerSymbol'), sp_xv(x,'Identifier'), sp_xv(x,'Series'), sp_xv(x,'SelectedExchange')::int,
  sp_xv(x,'PriceNumerator')::numeric, sp_xv(x,'PriceDenominator')::numeric, $9, localtimestamp);
 return 2;
end$$;

create function Sp_ExpiryTradeGenerationCOMM(segment int, expirydate timestamp, MasterSegment text, Companyid text, instrumenttype text, Settno text, SettType text,
  Finyear text default null, creatuser text default null) returns table("status" text) language plpgsql as $$
begin
 if exists(select 1 from sp_openpos($1,$4,$2::date,false) p where sp_rate(p.pid,$2::date) is null) then return query select '1'::text; return; end if;
 delete from trans_comexchangetrades t where t.comexchangetrades_segment=$1 and t.comexchangetrades_companyid=$4 and t.comexchangetrades_transactiontype='EXP' and t.comexchangetrades_tradedate::date=$2::date;
 insert into trans_comexchangetrades(comexchangetrades_companyid, comexchangetrades_segment, comexchangetrades_finyear, comexchangetrades_settlementnumber, comexchangetrades_settlementtype,
  comexchangetrades_tradedate, comexchangetrades_customerid, comexchangetrades_productseriesid, comexchangetrades_buysell, comexchangetrades_lots, comexchangetrades_marketrate,
  comexchangetrades_transactiontype, comexchangetrades_createuser)
 select $4, $1, $8, $6, $7, $2::date, p.cid, p.pid, case when p.q>0 then 'S' else 'B' end, abs(p.q), sp_rate(p.pid,$2::date), 'EXP', $9 from sp_openpos($1,$4,$2::date,false) p;
 return query select '0'::text;
end$$;

create function ExpiryTradeGenerationOPTCommCurrency(segment text, MasterSegment text, companyid text, expirydate text, Finyear text default null, GENERATETYPE text default null,
  UNDERLYING text default 'ALL', OPTIONTYPE text default null, Expiry text default 'ALL', INSTRUMENT text default 'ALL') returns setof refcursor language plpgsql as $$
declare d date := $4::timestamp::date; c1 refcursor; c2 refcursor;
begin
 open c1 for select case when exists(select 1 from sp_optpos($1::int,$3,d,$7,$8,$9,$10) o where o.rate is null) then '1' else '0' end as "status";
 return next c1;
 open c2 for select o.cid as "CLIENTID", sp_name(o.cid) as "CLIENTNAME", (select c.cnt_ucc from tbl_master_contact c where c.cnt_internalid=o.cid) as "UCC", o.pid::text as "PRODUCTID",
  sp_scrip(o.pid) as "SCRIPNAME", case when o.q>0 then o.q end as "BUYQTY", case when o.q<0 then -o.q end as "SELLQTY", case when o.q>0 then o.q end as "EXCQTY", case when o.q<0 then -o.q end as "ASNQTY"
 from sp_optpos($1::int,$3,d,$7,$8,$9,$10) o where upper(coalesce($6,'')) in ('ALL','2') or (upper(o.ser) like 'C%' and o.rate>o.k) or (upper(o.ser) like 'P%' and o.rate<o.k) order by 5, 2;
 return next c2;
end$$;

create function ExpiryTradeGenerationOPTCommCurrency_INSERT(TABLEReport text, segment int, MasterSegment text, Companyid text, Settno text, SettType text, expirydate text,
  Finyear text default null, creatuser text default null) returns int language plpgsql set client_min_messages = warning as $$
declare d date := $7::timestamp::date; n int;
begin
 drop table if exists _xr;
 create temp table _xr as select sp_xv(t,'CLIENTID') cid, sp_xv(t,'PRODUCTID')::int pid, coalesce(sp_xv(t,'BUYQTY')::numeric,0) exc, coalesce(sp_xv(t,'SELLQTY')::numeric,0) asn
 from unnest(xpath('/NewDataSet/Table', $1::xml)) t;
 delete from trans_comexchangetrades x using _xr r where x.comexchangetrades_customerid=r.cid and x.comexchangetrades_productseriesid=r.pid and x.comexchangetrades_segment=$2
  and x.comexchangetrades_companyid=$4 and x.comexchangetrades_tradedate::date=d and x.comexchangetrades_transactiontype in ('EXC','ASN');
 insert into trans_comexchangetrades(comexchangetrades_companyid, comexchangetrades_segment, comexchangetrades_finyear, comexchangetrades_settlementnumber, comexchangetrades_settlementtype,
  comexchangetrades_tradedate, comexchangetrades_customerid, comexchangetrades_productseriesid, comexchangetrades_buysell, comexchangetrades_lots, comexchangetrades_marketrate,
  comexchangetrades_transactiontype, comexchangetrades_createuser)
 select $4, $2, $8, $5, $6, d, r.cid, r.pid, case when v.t='EXC' then 'S' else 'B' end, v.q, coalesce(m.commodity_strikeprice,0), v.t, $9
 from _xr r join master_commodity m on m.commodity_productseriesid=r.pid cross join lateral (values ('EXC', r.exc), ('ASN', r.asn)) v(t, q) where v.q>0;
 get diagnostics n = row_count;
 return n;
end$$;

create function ICEXCOMM_TRADE_PROCESS_Print(trades_segment int, trades_settlementno text, tradedate timestamp, Companyid text, CreateUser text default null, ClientsID text default null,
  Instrument text default null) returns table("ComExchangeTrades_Id" int, "ClientID" varchar, "Name" text, "ScripName" text, "Flag" text, "Lots" numeric, "MarketRate" numeric) language sql stable as $$
select t.comexchangetrades_id, t.comexchangetrades_customerid, sp_name(t.comexchangetrades_customerid), sp_scrip(t.comexchangetrades_productseriesid),
 case when t.comexchangetrades_buysell='B' then 'Buy' else 'Sell' end, t.comexchangetrades_lots, t.comexchangetrades_marketrate
from trans_comexchangetrades t
where t.comexchangetrades_segment=$1 and t.comexchangetrades_companyid=$4 and t.comexchangetrades_tradedate::date=$3::date
 and t.comexchangetrades_settlementnumber=left($2,7) and (length($2)<8 or t.comexchangetrades_settlementtype=substr($2,8,1))
 and (not exists(select 1 from tbl_master_contact k where k.cnt_internalid=any(sp_idlist($6))) or t.comexchangetrades_customerid=any(sp_idlist($6)))
 and (coalesce($7,'')!~'^[0-9, '']+$' or t.comexchangetrades_productseriesid::text=any(sp_idlist($7)))
order by 1$$;

create function Import_INMXClosingRates_CSV(Module text, FilePath text, ModifyUser int default null) returns int language plpgsql set client_min_messages = warning as $$
declare n int;
begin
 drop table if exists _inmx;
 create temp table _inmx(td text, sym text, ex text, rate text);
 execute format('copy _inmx from %L with (format csv, header true)', $2);
 drop table if exists _inmr;
 create temp table _inmr as select distinct on (1, 2) trim(i.td)::date d, m.commodity_productseriesid pid, trim(i.rate)::numeric r
 from _inmx i join master_commodity m on upper(m.commodity_tickersymbol)=upper(trim(i.sym)) and m.commodity_expirydate::date=trim(i.ex)::date where trim(coalesce(i.td,''))<>'';
 delete from trans_comclosingrates c using _inmr r where c.comclosingrates_productseriesid=r.pid and c.comclosingrates_date::date=r.d;
 insert into trans_comclosingrates(comclosingrates_date, comclosingrates_productseriesid, comclosingrates_rate, comclosingrates_modifyuser) select r.d, r.pid, r.r, $3 from _inmr r;
 get diagnostics n = row_count;
 return n;
end$$;

create function TradesEntryDisplayCOMM(Date text, Segment text, MasterSegment text, Companyid text, BranchHierchy text, Type text) returns setof refcursor language plpgsql as $$
declare c refcursor; n int;
begin
 if upper($6)='DELETE' then
  delete from trans_comexchangetrades t where t.comexchangetrades_id=$5::int or t.comexchangetrades_counterpartyid=$5::int
   or t.comexchangetrades_id=(select x.comexchangetrades_counterpartyid from trans_comexchangetrades x where x.comexchangetrades_id=$5::int);
  get diagnostics n = row_count;
  open c for select case when n>0 then 'Trade Deleted Successfully' else 'Trade Not Found' end as "Message";
 else
  open c for select t.comexchangetrades_id as "ComExchangeTrades_Id", sp_name(t.comexchangetrades_customerid) as "Name", sp_scrip(t.comexchangetrades_productseriesid) as "ScripName",
   case when t.comexchangetrades_buysell='B' then 'Buy' else 'Sell' end as "Flag", t.comexchangetrades_lots as "Lots", t.comexchangetrades_marketrate as "MarketRate"
  from trans_comexchangetrades t join tbl_master_contact c on c.cnt_internalid=t.comexchangetrades_customerid
  where t.comexchangetrades_transactiontype='ENTRD' and t.comexchangetrades_tradedate::date=$1::timestamp::date and t.comexchangetrades_segment=$2::int
   and t.comexchangetrades_companyid=$4 and c.cnt_branchid::text=any(sp_idlist($5)) order by 1;
 end if;
 return next c;
end$$;
