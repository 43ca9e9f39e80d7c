-- Stand-in for Microsoft SQL Server: T-SQL functions and operators PostgreSQL lacks, applied at start (idempotent)
create or replace function getdate() returns timestamp language sql stable as $$select localtimestamp(3)$$;
create or replace function tsql_cat(text, text) returns text language sql immutable as $$select $1 || $2$$;
create or replace function tsql_cat(text, bigint) returns text language sql immutable as $$select $1 || $2$$;
create or replace function tsql_cat(text, integer) returns text language sql immutable as $$select $1 || $2$$;
create or replace function tsql_cat(text, numeric) returns text language sql immutable as $$select $1 || $2$$;
create or replace function tsql_ilike(anynonarray, text) returns boolean language sql immutable as $$select $1::text ilike $2$$;
create or replace function tsql_notilike(anynonarray, text) returns boolean language sql immutable as $$select $1::text not ilike $2$$;
do $$ begin create operator + (leftarg = text, rightarg = text, function = tsql_cat); exception when duplicate_function then null; end $$;
do $$ begin create operator + (leftarg = text, rightarg = integer, function = tsql_cat); exception when duplicate_function then null; end $$;
do $$ begin create operator + (leftarg = text, rightarg = bigint, function = tsql_cat); exception when duplicate_function then null; end $$;
do $$ begin create operator + (leftarg = text, rightarg = numeric, function = tsql_cat); exception when duplicate_function then null; end $$;
do $$ begin create operator ~~* (leftarg = anynonarray, rightarg = text, function = tsql_ilike); exception when duplicate_function then null; end $$;
do $$ begin create operator !~~* (leftarg = anynonarray, rightarg = text, function = tsql_notilike); exception when duplicate_function then null; end $$;
