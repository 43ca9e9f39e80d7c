-- Enterprise applications: tables the pages and procedures use (PostgreSQL 15)
create table tbl_master_user (
  user_id serial primary key,
  user_loginId varchar(50) unique not null,
  user_password varchar(100) not null,
  user_name varchar(100),
  user_lastCompany varchar(20),
  user_lastSegment varchar(10),
  user_segId varchar(10),
  user_exchangeSegmentId varchar(10),
  user_lastSettNo varchar(10),
  user_lastFinYear varchar(10),
  user_branchHierarchy varchar(200)
);
create function rtrim(bigint) returns text language sql immutable as $$select $1::text$$;
create function ltrim(bigint) returns text language sql immutable as $$select $1::text$$;
create table tbl_master_company (cmp_id serial primary key, cmp_internalid varchar(20) unique not null, cmp_Name text);
create table tbl_master_companyExchange (exch_internalId serial primary key, exch_compId varchar(20), exch_exchId varchar(20), exch_segmentId varchar(20), exch_membershipType varchar(20), exch_tmcode varchar(20));
create table tbl_master_exchange (exh_id serial primary key, exh_cntId varchar(20), exh_shortName varchar(50));
create table tbl_master_segment (seg_id serial primary key, seg_name varchar(50));
create table tbl_master_contact (cnt_id serial primary key, cnt_internalid varchar(20) unique not null, cnt_firstName text, cnt_middleName text, cnt_lastName text, cnt_ucc varchar(30), cnt_branchid int);
create table tbl_master_groupmaster (gpm_id serial primary key, gpm_description text, gpm_code varchar(30), gpm_type varchar(30));
create table tbl_master_products (prds_id serial primary key, prds_internalId varchar(20), prds_description text, prds_productType varchar(10));
create table Trans_DpSlipsIssued (DpSlipsIssued_ID serial primary key, DpSlipsIssued_DPID varchar(20), DpSlipsIssued_BenID varchar(20), DpSlipsIssued_SlipType int, DpSlipsIssued_SlipFrom varchar(20), DpSlipsIssued_SlipTo varchar(20), DpSlipsIssued_ForPOA char(1), DpSlipsUsage_IssueDate timestamp, DpSlipsIssued_TotalBooks int);
create table Master_CdslClients (CdslClients_ID serial primary key, CdslClients_BOID varchar(16), CdslClients_FirstHolderName text);
create table Master_NsdlClients (NsdlClients_ID serial primary key, NsdlClients_DPID varchar(20), NsdlClients_BenAccountID varchar(20), NsdlClients_BenFirstHolderName text);
create table Master_Currency (Currency_ID serial primary key, Currency_Name text);
create table Master_ChargeGroup (ChargeGroup_ID serial primary key, ChargeGroup_Type int, ChargeGroup_Name text, ChargeGroup_Code varchar(30), ChargeGroup_IsDefault varchar(5));
create table Master_Exchange (Exchange_ID serial primary key, Exchange_ShortName varchar(30), Exchange_Name text, Exchange_IsCommodity char(1));
create table Master_ProductTypes (ProductType_ID serial primary key, ProductType_Name text);
create table Master_Products (Products_ID serial primary key, Products_Name text, Products_ProductTypeID int, Products_ProductSubTypeID int, Products_OptionType varchar(10), Products_ExerciseStyle varchar(20));
create table Config_TradeIncentive (TradeIncentive_ID serial primary key, TradeIncentive_CompanyID varchar(20), TradeIncentive_SegmentID int, TradeIncentive_ExchangeID int, TradeIncentive_DateFrom timestamp, TradeIncentive_DateTo timestamp, TradeIncentive_ProductID int, TradeIncentive_ProductType varchar(2), TradeIncentive_TradeType varchar(2), TradeIncentive_TranType varchar(2), TradeIncentive_Rate numeric, TradeIncentive_ChargeCurrency int, TradeIncentive_STApplicable varchar(10), TradeIncentive_GroupCode varchar(30));
create table Master_Equity (Equity_SeriesID serial primary key, Equity_ExchSegmentID int, Equity_TickerSymbol varchar(50), Equity_Series varchar(20), Equity_TICKERCODE varchar(50), Equity_StrikePrice numeric, Equity_EffectUntil timestamp);
create table Master_UOM (UOM_ID serial primary key, UOM_ShortName varchar(20));
create table Master_Assayer (Assayer_ID serial primary key, Assayer_Name text);
create table Master_WareHouse (WareHouse_ID serial primary key, WareHouse_Name text);
create table Master_Commodity (Commodity_ProductSeriesID serial primary key, Commodity_ProductID int, Commodity_Exchange int, Commodity_ExchangeSegmentID int,
  Commodity_TickerSymbol varchar(50), Commodity_TickerCode varchar(50), Commodity_Tickerseries varchar(10), Commodity_Identifier varchar(10),
  Commodity_EffectiveDate timestamp, Commodity_ExpiryDate timestamp, Commodity_StrikePrice numeric, Commodity_PriceTick numeric,
  Commodity_TradingLot numeric, Commodity_TradingUnitID int, Commodity_DeliveryLot numeric, Commodity_DeliveryUnitID int, Commodity_QuoteLot numeric, Commodity_QuoteUnitID int,
  Commodity_ContractStartDate timestamp, Commodity_ContractEndDate timestamp, Commodity_TenderStartDate timestamp, Commodity_TenderEndDate timestamp,
  Commodity_DeliveryStartDate timestamp, Commodity_DeliveryEndDate timestamp, Commodity_ConvNumerator numeric, Commodity_ConDenominator numeric,
  Commodity_PriceNumerator numeric, Commodity_PriceDenominator numeric, Commodity_AssayerID int, Commodity_WarehouseID int, Commodity_CreateUser int, Commodity_CreateDateTime timestamp);
create table Config_SUBBrokerageDetail (SUBBrokerageDetail_ID serial primary key, SUBBrokerageDetail_MainID varchar(20), SUBBrokerageDetail_MktSegment varchar(10), SUBBrokerageDetail_BrkgFor varchar(10),
  SUBBrokerageDetail_InstrType varchar(10), SUBBrokerageDetail_ProductID varchar(20), SUBBrokerageDetail_BrkgType varchar(10), SUBBrokerageDetail_TranType varchar(10), SUBBrokerageDetail_CalculateOn varchar(10),
  SUBBrokerageDetail_FlateRate varchar(30), SUBBrokerageDetail_FlatPer varchar(10), SUBBrokerageDetail_Rate varchar(30), SUBBrokerageDetail_MinAmount varchar(30), SUBBrokerageDetail_MinPer varchar(10),
  SUBBrokerageDetail_MaxAmount varchar(30), SUBBrokerageDetail_MaxPer varchar(10), SUBBrokerageDetail_brkggroup varchar(20), SUBBrokerageDetail_brkgclient varchar(20),
  SUBBrokerageDetail_CreateUser varchar(10), SUBBrokerageDetail_CreateDateTime timestamp, SubBrokerageDetail_ModifyUser varchar(10), SubBrokerageDetail_ModifyDateTime timestamp);
create table master_tdstcs (tdstcs_id serial primary key, tdstcs_code varchar(20), tdstcs_description text);
create table Config_InsCommissionMain (InsCommissionMain_ID serial primary key, InsCommissionMain_CompanyID varchar(20), InsCommissionMain_InsurerID varchar(20), InsCommissionMain_ORCCompanyID varchar(20),
  InsCommissionMain_TDSType varchar(20), InsCommissionMain_DateFrom timestamp, InsCommissionMain_DateTo timestamp, InsCommissionMain_STAX varchar(10), InsCommissionMain_CreateUser varchar(10), InsCommissionMain_CreateDateTime timestamp);
create table Config_InsCommissionDetail (InsCommissionDetail_ID serial primary key, InsCommissionDetail_MainID int, InsCommissionDetail_ProductID varchar(20), InsCommissionDetail_PremiumMode varchar(2), InsCommissionDetail_BusinessType varchar(2),
  InsCommissionDetail_UpfrontRate numeric, InsCommissionDetail_UpfrontSlab varchar(20), InsCommissionDetail_STaxUpfront varchar(20), InsCommissionDetail_TopUpRate numeric, InsCommissionDetail_ORCRate numeric,
  InsCommissionDetail_ORCSlab varchar(20), InsCommissionDetail_STaxORC varchar(20), InsCommissionDetail_SpecialDateFrom timestamp, InsCommissionDetail_SpecialDateTo timestamp,
  InsCommissionDetail_CreateUser varchar(10), InsCommissionDetail_CreateDateTime timestamp, InsCommissionDetail_ModifyUser varchar(10), InsCommissionDetail_ModifyDateTime timestamp);
create table Config_InsCommissionTrail (InsCommissionTrail_ID serial primary key, InsCommissionTrail_DetailID int);
create table Config_BrokerageMain (BrokerageMain_ID serial primary key, BrokerageMain_CustomerID varchar(30));
create table trans_chargegroupmembers (Chargegroupmembers_ID serial primary key, Chargegroupmembers_GroupCode varchar(30));
create table Config_ServTax (ServTax_ID serial primary key, ServTax_ChargeGroupID varchar(30));
create table Config_TranCharge (TranCharge_ID serial primary key, TranCharge_ChargeGroupID varchar(30));
create table config_sttrates (sttrates_Id serial primary key, sttrates_chargegroupId varchar(30));
create table config_stampduty (stampduty_ID serial primary key, stampduty_Chargegroupid varchar(30));
create table config_dematcharges (dematcharges_ID serial primary key, dematcharges_ChargegroupId varchar(30));
create table config_sebifee (sebifee_ID serial primary key, sebifee_ChargegroupId varchar(30));
create table config_otherchargerates (othercharge_ID serial primary key, othercharge_ChargegroupId varchar(30));
create table config_clearingcharge (clearingcharge_ID serial primary key, clearingcharge_ChargegroupId varchar(30));
create table Config_DPChargeMain (DPChargeMain_ID serial primary key, DPChargeMain_BenAcGrpID varchar(30));
create table config_cntrgenpattern (CntrGenPattern_ID serial primary key, CntrGenPattern_CompanyID varchar(20), CntrGenPattern_Segment int, CntrGenPattern_Type int, CntrGenPattern_StartDate timestamp,
  CntrGenPattern_StartNumber varchar(20), CntrGenPattern_Reset char(1), CntrGenPattern_CreateUser varchar(10), CntrGenPattern_CreateDateTime timestamp, CntrGenPattern_ModifyUser varchar(10), CntrGenPattern_ModifyDateTime timestamp);
create table Trans_ComExchangeTrades (ComExchangeTrades_ID serial primary key, ComExchangeTrades_CompanyID varchar(20), ComExchangeTrades_Segment int, ComExchangeTrades_FinYear varchar(10),
  ComExchangeTrades_SettlementNumber varchar(7), ComExchangeTrades_SettlementType varchar(1), ComExchangeTrades_TradeDate timestamp, ComExchangeTrades_CustomerID varchar(20),
  ComExchangeTrades_ProductSeriesID int, ComExchangeTrades_BuySell char(1), ComExchangeTrades_Lots numeric, ComExchangeTrades_MarketRate numeric,
  ComExchangeTrades_TransactionType varchar(10), ComExchangeTrades_CustTransactionID varchar(30), ComExchangeTrades_CounterPartyID int,
  ComExchangeTrades_CreateUser varchar(10), ComExchangeTrades_CreateDateTime timestamp default localtimestamp);
create table Trans_ComClosingRates (ComClosingRates_ID serial primary key, ComClosingRates_Date timestamp, ComClosingRates_ProductSeriesID int, ComClosingRates_Rate numeric, ComClosingRates_ModifyUser int, ComClosingRates_ModifyDateTime timestamp default localtimestamp);
