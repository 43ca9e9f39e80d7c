-- First sign-in: one company, its commodity (MCX-COMM) and equity (NSE-CM) segments, users admin/admin and equity/equity (passwords stored as PBKDF2 hashes, as Login.aspx reads them)
insert into tbl_master_company (cmp_internalid, cmp_Name) values ('COM0000001', 'Demo Brokers Ltd');
insert into tbl_master_exchange (exh_cntId, exh_shortName) values ('EXN0000001', 'NSE'), ('EXN0000002', 'MCX');
insert into tbl_master_segment (seg_id, seg_name) values (1, 'NSE-CM'), (7, 'MCX-COMM');
alter sequence tbl_master_segment_seg_id_seq restart with 100;
insert into tbl_master_companyExchange (exch_internalId, exch_compId, exch_exchId, exch_segmentId, exch_membershipType, exch_tmcode) values
 (1, 'COM0000001', 'EXN0000001', 'CM', 'TM', '10001'), (2, 'COM0000001', 'EXN0000002', 'COMM', 'TM', '20001');
alter sequence tbl_master_companyexchange_exch_internalid_seq restart with 100;
insert into tbl_master_user (user_loginId, user_password, user_name, user_lastCompany, user_lastSegment, user_segId, user_exchangeSegmentId, user_lastSettNo, user_lastFinYear, user_branchHierarchy) values
 ('admin', '100000:OY22nhxLXcR0NTz+VifY5A==:+GpIq5+ygBpibBeCk7jNhv9z7yiiLqIMZf/D2DTI/0Y=', 'Administrator', 'COM0000001', '7', '2', '7', '2026001M', '2026-2027', '1'),
 ('equity', '100000:cpaVyervqsIotguxlfUe9g==:5nnqWKhJSggdvh26cpHS4py6G18naof6KnPlmj/kVP4=', 'Equity Operator', 'COM0000001', '1', '1', '1', '2026001N', '2026-2027', '1');
