-- Part of the SQL Server stand-in (start.sh runs it once into template1, so every database
-- made later has it): the login sa, the schema dbo with sysobjects, and the T-SQL built-in
-- functions and operators the program's T-SQL uses, in schema tsql.
CREATE ROLE sa LOGIN SUPERUSER PASSWORD 'sa';
ALTER ROLE sa SET search_path = dbo, tsql;
CREATE SCHEMA dbo;
CREATE SCHEMA tsql;
CREATE EXTENSION citext SCHEMA tsql;
SET search_path = dbo, tsql;
CREATE VIEW dbo.sysobjects AS
	SELECT c.oid::int AS id, c.relname::text AS name, 'U' AS xtype FROM pg_class c
	WHERE c.relnamespace = 'dbo'::regnamespace AND c.relkind = 'r'
	UNION ALL SELECT p.oid::int, p.proname::text, CASE WHEN p.prorettype = 'trigger'::regtype THEN 'TR' ELSE 'P' END
	FROM pg_proc p WHERE p.pronamespace = 'dbo'::regnamespace;
CREATE FUNCTION tsql.object_id(text) RETURNS int LANGUAGE sql STABLE AS
	$$SELECT id FROM dbo.sysobjects WHERE name = lower(translate(regexp_replace($1, '^.*\.', ''), '[]"', '')) LIMIT 1$$;
CREATE FUNCTION tsql.objectproperty(int, text) RETURNS int LANGUAGE sql STABLE AS
	$$SELECT (xtype = CASE lower($2) WHEN 'isusertable' THEN 'U' WHEN 'isprocedure' THEN 'P' WHEN 'istrigger' THEN 'TR' END)::int FROM dbo.sysobjects WHERE id = $1$$;
CREATE FUNCTION tsql.getdate() RETURNS timestamp(3) LANGUAGE sql STABLE AS 'SELECT localtimestamp(3)';
CREATE FUNCTION tsql.isnull(anycompatible, anycompatible) RETURNS anycompatible LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2)';
CREATE FUNCTION tsql.len(text) RETURNS int LANGUAGE sql IMMUTABLE AS 'SELECT length(rtrim($1))';
-- CONVERT(type, datetime, style) for the styles the program uses (108 hh:mi:ss, 120 yyyy-mm-dd hh:mi:ss, 111 yyyy/mm/dd)
CREATE FUNCTION tsql.convert_style(timestamp, int) RETURNS text LANGUAGE sql IMMUTABLE AS
	$$SELECT to_char($1, CASE $2 WHEN 108 THEN 'HH24:MI:SS' WHEN 111 THEN 'YYYY/MM/DD' WHEN 112 THEN 'YYYYMMDD' ELSE 'YYYY-MM-DD HH24:MI:SS' END)$$;
-- '+' joins strings
CREATE FUNCTION tsql.plus(text, text) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT $1 || $2';
CREATE FUNCTION tsql.plus(citext, citext) RETURNS citext LANGUAGE sql IMMUTABLE AS 'SELECT ($1 || $2)::citext';
CREATE OPERATOR tsql.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = tsql.plus);
CREATE OPERATOR tsql.+ (LEFTARG = citext, RIGHTARG = citext, FUNCTION = tsql.plus);
-- '=' and '<>' on strings ignore trailing blanks (and case, through citext), as SQL Server's do
CREATE FUNCTION tsql.eq(citext, citext) RETURNS bool LANGUAGE sql IMMUTABLE AS 'SELECT rtrim($1)::tsql.citext OPERATOR(tsql.=) rtrim($2)::tsql.citext';
CREATE FUNCTION tsql.ne(citext, citext) RETURNS bool LANGUAGE sql IMMUTABLE AS 'SELECT rtrim($1)::tsql.citext OPERATOR(tsql.<>) rtrim($2)::tsql.citext';
CREATE OPERATOR dbo.= (LEFTARG = citext, RIGHTARG = citext, FUNCTION = tsql.eq, NEGATOR = OPERATOR(dbo.<>));
CREATE OPERATOR dbo.<> (LEFTARG = citext, RIGHTARG = citext, FUNCTION = tsql.ne, NEGATOR = OPERATOR(dbo.=));
-- DATEADD / DATEDIFF (the front passes the date part as a string)
CREATE FUNCTION tsql.dateadd(text, int, timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE AS
	$$SELECT $3 + $2 * ('1 ' || CASE $1 WHEN 'dd' THEN 'day' WHEN 'd' THEN 'day' WHEN 'mm' THEN 'month' WHEN 'm' THEN 'month'
		WHEN 'yy' THEN 'year' WHEN 'yyyy' THEN 'year' WHEN 'wk' THEN 'week' WHEN 'hh' THEN 'hour' WHEN 'mi' THEN 'minute'
		WHEN 'n' THEN 'minute' WHEN 'ss' THEN 'second' WHEN 's' THEN 'second' ELSE $1 END)::interval$$;
CREATE FUNCTION tsql.datediff(text, timestamp, timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS
	$$SELECT (CASE WHEN $1 IN ('year', 'yy', 'yyyy') THEN extract(year FROM $3) - extract(year FROM $2)
		WHEN $1 IN ('month', 'mm', 'm') THEN (extract(year FROM $3) - extract(year FROM $2)) * 12 + extract(month FROM $3) - extract(month FROM $2)
		WHEN $1 IN ('day', 'dd', 'd') THEN $3::date - $2::date
		WHEN $1 IN ('hour', 'hh') THEN (extract(epoch FROM date_trunc('hour', $3)) - extract(epoch FROM date_trunc('hour', $2))) / 3600
		WHEN $1 IN ('minute', 'mi', 'n') THEN (extract(epoch FROM date_trunc('minute', $3)) - extract(epoch FROM date_trunc('minute', $2))) / 60
		ELSE extract(epoch FROM date_trunc('second', $3)) - extract(epoch FROM date_trunc('second', $2)) END)::int$$;
-- tinyint: front.py finds columns of this type and odbc.c hands them to .NET as Byte
CREATE DOMAIN tsql.tinyint AS smallint CHECK (VALUE BETWEEN 0 AND 255);
