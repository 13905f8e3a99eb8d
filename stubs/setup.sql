-- Setup of the DB2 database server stand-in (PostgreSQL 15, database "sample" = DB2's SAMPLE).
-- stubs/db.sh loads this file as db2inst1 when it creates the database, and again whenever the
-- file has changed, so every statement here must be safe to run twice.
--
-- Names: the client stand-in (stubs/IBM.Data.DB2) folds unquoted DB2 identifiers to UPPER case and
-- quotes them, so objects that DB2 SQL names are created here with quoted upper-case names.

-- The schema of the user db2inst1 (a connection's current schema is its user name in upper case;
-- the client creates it on connect too).
CREATE SCHEMA IF NOT EXISTS "DB2INST1";

-- DB2 built-in data types that PostgreSQL lacks, as domains in schema public (on every
-- connection's search path). DB2 DDL such as  C CLOB(1M)  reaches the server as  "C" "CLOB"
-- (a domain takes no length, so the client drops the size after these names).
-- Types PostgreSQL has under the same name are not listed: SMALLINT, INTEGER, INT, BIGINT, REAL,
-- FLOAT, DECIMAL, DEC, NUMERIC, CHAR, CHARACTER, VARCHAR, TIME, TIMESTAMP, XML, DOUBLE PRECISION.
-- DATE is not a PostgreSQL keyword, so DB2's DATE also arrives quoted and needs a domain.
DO $$
DECLARE
	d text[];
BEGIN
	FOREACH d SLICE 1 IN ARRAY ARRAY[
		['CLOB',       'text'],              -- character large object
		['DBCLOB',     'text'],              -- double-byte character large object
		['GRAPHIC',    'bpchar'],            -- fixed-length double-byte string
		['VARGRAPHIC', 'varchar'],           -- varying-length double-byte string
		['BLOB',       'bytea'],             -- binary large object
		['VARBINARY',  'bytea'],             -- varying-length binary string
		['DOUBLE',     'double precision'],  -- DB2 DOUBLE (DOUBLE PRECISION is native)
		['DECFLOAT',   'numeric'],           -- decimal floating point
		['DATE',       'date']
	]
	LOOP
		IF NOT EXISTS (SELECT 1 FROM pg_type t JOIN pg_namespace n ON n.oid = t.typnamespace
				WHERE n.nspname = 'public' AND t.typname = d[1]) THEN
			EXECUTE format('CREATE DOMAIN public.%I AS %s', d[1], d[2]);
		END IF;
	END LOOP;
END $$;

-- The DB2 catalog, as views over PostgreSQL's own (DB2 reads these for what the designers show).
CREATE SCHEMA IF NOT EXISTS "SYSIBM";
CREATE SCHEMA IF NOT EXISTS "SYSCAT";

-- SYSIBM.SYSDUMMY1: the one-row table of DB2.
CREATE OR REPLACE VIEW "SYSIBM"."SYSDUMMY1" ("IBMREQD") AS SELECT 'Y'::char(1);

-- SYSCAT.SCHEMATA: the schemas (PostgreSQL's own left out).
CREATE OR REPLACE VIEW "SYSCAT"."SCHEMATA" ("SCHEMANAME", "OWNER", "REMARKS") AS
	SELECT n.nspname::varchar, pg_get_userbyid(n.nspowner)::varchar, obj_description(n.oid, 'pg_namespace')::varchar
	FROM pg_namespace n
	WHERE n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- SYSCAT.TABLES: tables (TYPE 'T') and views ('V') with their comments.
CREATE OR REPLACE VIEW "SYSCAT"."TABLES" ("TABSCHEMA", "TABNAME", "OWNER", "TYPE", "REMARKS") AS
	SELECT n.nspname::varchar, c.relname::varchar, pg_get_userbyid(c.relowner)::varchar,
		(CASE c.relkind WHEN 'v' THEN 'V' ELSE 'T' END)::char(1), obj_description(c.oid, 'pg_class')::varchar
	FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
	WHERE c.relkind IN ('r', 'p', 'v') AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- SYSCAT.VIEWS: the text of each view as a CREATE VIEW statement, and its check option
-- (N none, C cascaded, L local).
CREATE OR REPLACE VIEW "SYSCAT"."VIEWS" ("VIEWSCHEMA", "VIEWNAME", "TEXT", "VIEWCHECK") AS
	SELECT n.nspname::varchar, c.relname::varchar,
		('CREATE VIEW ' || quote_ident(n.nspname) || '.' || quote_ident(c.relname) || ' AS ' || rtrim(btrim(pg_get_viewdef(c.oid)), ';'))::varchar,
		(CASE WHEN 'check_option=cascaded' = ANY (c.reloptions) THEN 'C'
			WHEN 'check_option=local' = ANY (c.reloptions) THEN 'L' ELSE 'N' END)::char(1)
	FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
	WHERE c.relkind = 'v' AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- Authorization catalog: who holds what privilege. PostgreSQL knows roles only: a role that can
-- log in is a user (grantee type U), any other a role (R); PUBLIC is the group PUBLIC (G).
-- Values of the privilege columns: N not held, Y held, G held with the grant option. An
-- object's owner holds all its privileges with the grant option (and CONTROL), as its
-- creator does on DB2.

-- SYSCAT.DBAUTH: the authorities on the database: CONNECT, and DBADM for superusers and the
-- database's owner.
CREATE OR REPLACE VIEW "SYSCAT"."DBAUTH" ("GRANTOR", "GRANTORTYPE", "GRANTEE", "GRANTEETYPE", "CONNECTAUTH", "DBADMAUTH") AS
	SELECT 'SYSIBM'::varchar, 'S'::char(1), (CASE WHEN g.id = 0 THEN 'PUBLIC' ELSE g.name END)::varchar, g.type::char(1),
		(CASE WHEN has_database_privilege(g.name, current_database(), 'CONNECT') THEN 'Y' ELSE 'N' END)::char(1),
		(CASE WHEN g.super OR g.id = d.datdba THEN 'Y' ELSE 'N' END)::char(1)
	FROM (SELECT 0::oid, 'public'::name, 'G', false
		UNION ALL
		SELECT r.oid, r.rolname, CASE WHEN r.rolcanlogin THEN 'U' ELSE 'R' END, r.rolsuper
		FROM pg_roles r WHERE r.rolname !~ '^pg_') g (id, name, type, super),
		pg_database d
	WHERE d.datname = current_database();

-- SYSCAT.ROLES: the roles (PostgreSQL's roles that can't log in, its own left out).
CREATE OR REPLACE VIEW "SYSCAT"."ROLES" ("ROLENAME", "ROLEID", "REMARKS") AS
	SELECT r.rolname::varchar, r.oid::integer, shobj_description(r.oid, 'pg_authid')::varchar
	FROM pg_roles r
	WHERE NOT r.rolcanlogin AND r.rolname !~ '^pg_';

-- SYSCAT.TABAUTH: the privileges on tables and views, one row a grantor and grantee. DB2's
-- CONTROL, ALTER and INDEX have no PostgreSQL privilege of their name: the client stand-in grants
-- CONTROL as ALL PRIVILEGES, ALTER as TRIGGER and INDEX as TRUNCATE, and they are read back so
-- (CONTROL as all seven of PostgreSQL's table privileges).
CREATE OR REPLACE VIEW "SYSCAT"."TABAUTH" ("GRANTOR", "GRANTORTYPE", "GRANTEE", "GRANTEETYPE", "TABSCHEMA", "TABNAME",
		"CONTROLAUTH", "ALTERAUTH", "DELETEAUTH", "INDEXAUTH", "INSERTAUTH", "REFAUTH", "SELECTAUTH", "UPDATEAUTH") AS
	WITH held AS (
		SELECT n.nspname, c.relname, a.grantor, a.grantee, a.privilege_type, a.grantee = c.relowner AS owner,
			CASE WHEN a.grantee = c.relowner OR a.is_grantable THEN 'G' ELSE 'Y' END AS auth
		FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace,
			aclexplode(coalesce(c.relacl, acldefault('r', c.relowner))) a
		WHERE c.relkind IN ('r', 'p', 'v') AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema')
	SELECT pg_get_userbyid(h.grantor)::varchar, 'U'::char(1),
		(CASE WHEN h.grantee = 0 THEN 'PUBLIC' ELSE pg_get_userbyid(h.grantee) END)::varchar,
		(CASE WHEN h.grantee = 0 THEN 'G' WHEN r.rolcanlogin THEN 'U' ELSE 'R' END)::char(1),
		h.nspname::varchar, h.relname::varchar,
		(CASE WHEN bool_or(h.owner) OR count(DISTINCT h.privilege_type) = 7 THEN 'Y' ELSE 'N' END)::char(1),
		coalesce(max(CASE h.privilege_type WHEN 'TRIGGER' THEN h.auth END), 'N')::char(1),
		coalesce(max(CASE h.privilege_type WHEN 'DELETE' THEN h.auth END), 'N')::char(1),
		coalesce(max(CASE h.privilege_type WHEN 'TRUNCATE' THEN h.auth END), 'N')::char(1),
		coalesce(max(CASE h.privilege_type WHEN 'INSERT' THEN h.auth END), 'N')::char(1),
		coalesce(max(CASE h.privilege_type WHEN 'REFERENCES' THEN h.auth END), 'N')::char(1),
		coalesce(max(CASE h.privilege_type WHEN 'SELECT' THEN h.auth END), 'N')::char(1),
		coalesce(max(CASE h.privilege_type WHEN 'UPDATE' THEN h.auth END), 'N')::char(1)
	FROM held h LEFT JOIN pg_roles r ON r.oid = h.grantee
	GROUP BY h.grantor, h.grantee, h.nspname, h.relname, r.rolcanlogin;

-- SYSCAT.ROUTINES: functions (ROUTINETYPE F) and procedures (P). A routine's specific name is
-- SQL and its object id.
CREATE OR REPLACE VIEW "SYSCAT"."ROUTINES" ("ROUTINESCHEMA", "ROUTINENAME", "ROUTINETYPE", "SPECIFICNAME") AS
	SELECT n.nspname::varchar, p.proname::varchar, (CASE p.prokind WHEN 'p' THEN 'P' ELSE 'F' END)::char(1), ('SQL' || p.oid)::varchar
	FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
	WHERE p.prokind IN ('f', 'p') AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- SYSCAT.ROUTINEAUTH: the EXECUTE privilege on routines (PostgreSQL gives it to PUBLIC by
-- default).
CREATE OR REPLACE VIEW "SYSCAT"."ROUTINEAUTH" ("GRANTOR", "GRANTORTYPE", "GRANTEE", "GRANTEETYPE", "SCHEMA", "SPECIFICNAME",
		"ROUTINETYPE", "EXECUTEAUTH") AS
	SELECT pg_get_userbyid(a.grantor)::varchar, 'U'::char(1),
		(CASE WHEN a.grantee = 0 THEN 'PUBLIC' ELSE pg_get_userbyid(a.grantee) END)::varchar,
		(CASE WHEN a.grantee = 0 THEN 'G' WHEN r.rolcanlogin THEN 'U' ELSE 'R' END)::char(1),
		n.nspname::varchar, ('SQL' || p.oid)::varchar, (CASE p.prokind WHEN 'p' THEN 'P' ELSE 'F' END)::char(1),
		(CASE WHEN a.grantee = p.proowner OR a.is_grantable THEN 'G' ELSE 'Y' END)::char(1)
	FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
		CROSS JOIN LATERAL aclexplode(coalesce(p.proacl, acldefault('f', p.proowner))) a
		LEFT JOIN pg_roles r ON r.oid = a.grantee
	WHERE p.prokind IN ('f', 'p') AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- SYSCAT.COLUMNS: the columns of tables and views, numbered from 0 (COLNO) in their order, with
-- DB2's names of their types (TYPESCHEMA SYSIBM for the built-in ones; DB2's types that are
-- domains here keep their names), LENGTH and SCALE as DB2 gives them, NULLS Y or N.
CREATE OR REPLACE VIEW "SYSCAT"."COLUMNS" ("TABSCHEMA", "TABNAME", "COLNAME", "COLNO", "TYPESCHEMA", "TYPENAME",
		"LENGTH", "SCALE", "NULLS", "REMARKS") AS
	SELECT n.nspname::varchar, c.relname::varchar, a.attname::varchar,
		(row_number() OVER (PARTITION BY c.oid ORDER BY a.attnum) - 1)::smallint,
		(CASE WHEN tn.nspname IN ('pg_catalog', 'public') THEN 'SYSIBM' ELSE tn.nspname END)::varchar,
		(CASE t.typname WHEN 'int2' THEN 'SMALLINT' WHEN 'int4' THEN 'INTEGER' WHEN 'int8' THEN 'BIGINT'
			WHEN 'float4' THEN 'REAL' WHEN 'float8' THEN 'DOUBLE' WHEN 'numeric' THEN 'DECIMAL'
			WHEN 'bpchar' THEN 'CHARACTER' WHEN 'varchar' THEN 'VARCHAR' WHEN 'text' THEN 'CLOB'
			WHEN 'bytea' THEN 'BLOB' WHEN 'bool' THEN 'BOOLEAN' ELSE upper(t.typname) END)::varchar,
		(CASE WHEN t.typname IN ('varchar', 'bpchar') AND a.atttypmod > 0 THEN a.atttypmod - 4
			WHEN t.typname = 'numeric' AND a.atttypmod > 0 THEN ((a.atttypmod - 4) >> 16) & 65535
			WHEN t.typlen > 0 THEN t.typlen ELSE 0 END)::integer,
		(CASE WHEN t.typname = 'numeric' AND a.atttypmod > 0 THEN (a.atttypmod - 4) & 65535 ELSE 0 END)::smallint,
		(CASE WHEN a.attnotnull THEN 'N' ELSE 'Y' END)::char(1), col_description(c.oid, a.attnum)::varchar
	FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
		JOIN pg_attribute a ON a.attrelid = c.oid AND a.attnum > 0 AND NOT a.attisdropped
		JOIN pg_type t ON t.oid = a.atttypid JOIN pg_namespace tn ON tn.oid = t.typnamespace
	WHERE c.relkind IN ('r', 'p', 'v') AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- SYSCAT.TRIGGERS: the triggers of tables and views (PostgreSQL's internal ones, of foreign
-- keys, left out). A trigger is in the schema of its table (PostgreSQL's have no schema of
-- their own). TRIGTIME B before, A after, I instead of; TRIGEVENT I insert, U update, D delete,
-- M more than one (or another, such as TRUNCATE); GRANULARITY R for each row, S for each
-- statement; TEXT its CREATE TRIGGER statement (PostgreSQL's). PostgreSQL keeps no time at
-- which a trigger was made: CREATE_TIME is null (the triggers of one event fire on it in the
-- order of their names).
CREATE OR REPLACE VIEW "SYSCAT"."TRIGGERS" ("TRIGSCHEMA", "TRIGNAME", "OWNER", "TABSCHEMA", "TABNAME", "TRIGTIME",
		"TRIGEVENT", "GRANULARITY", "CREATE_TIME", "TEXT", "REMARKS") AS
	SELECT n.nspname::varchar, t.tgname::varchar, pg_get_userbyid(c.relowner)::varchar, n.nspname::varchar, c.relname::varchar,
		(CASE WHEN t.tgtype & 64 <> 0 THEN 'I' WHEN t.tgtype & 2 <> 0 THEN 'B' ELSE 'A' END)::char(1),
		(CASE WHEN t.tgtype & 60 = 4 THEN 'I' WHEN t.tgtype & 60 = 8 THEN 'D' WHEN t.tgtype & 60 = 16 THEN 'U' ELSE 'M' END)::char(1),
		(CASE WHEN t.tgtype & 1 <> 0 THEN 'R' ELSE 'S' END)::char(1),
		NULL::timestamp, pg_get_triggerdef(t.oid, true)::varchar, obj_description(t.oid, 'pg_trigger')::varchar
	FROM pg_trigger t JOIN pg_class c ON c.oid = t.tgrelid JOIN pg_namespace n ON n.oid = c.relnamespace
	WHERE NOT t.tgisinternal AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- SYSCAT.TABCONST: the constraints of tables: TYPE P primary key, U unique key, F foreign key,
-- K check.
CREATE OR REPLACE VIEW "SYSCAT"."TABCONST" ("CONSTNAME", "TABSCHEMA", "TABNAME", "OWNER", "TYPE", "ENFORCED", "REMARKS") AS
	SELECT con.conname::varchar, n.nspname::varchar, c.relname::varchar, pg_get_userbyid(c.relowner)::varchar,
		(CASE con.contype WHEN 'p' THEN 'P' WHEN 'u' THEN 'U' WHEN 'f' THEN 'F' ELSE 'K' END)::char(1), 'Y'::char(1),
		obj_description(con.oid, 'pg_constraint')::varchar
	FROM pg_constraint con JOIN pg_class c ON c.oid = con.conrelid JOIN pg_namespace n ON n.oid = c.relnamespace
	WHERE con.contype IN ('p', 'u', 'f', 'c') AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- SYSCAT.KEYCOLUSE: the columns of primary, unique and foreign keys, COLSEQ from 1 in the
-- key's order.
CREATE OR REPLACE VIEW "SYSCAT"."KEYCOLUSE" ("CONSTNAME", "TABSCHEMA", "TABNAME", "COLNAME", "COLSEQ") AS
	SELECT con.conname::varchar, n.nspname::varchar, c.relname::varchar, a.attname::varchar, k.seq::smallint
	FROM pg_constraint con JOIN pg_class c ON c.oid = con.conrelid JOIN pg_namespace n ON n.oid = c.relnamespace
		CROSS JOIN LATERAL unnest(con.conkey) WITH ORDINALITY AS k(attnum, seq)
		JOIN pg_attribute a ON a.attrelid = c.oid AND a.attnum = k.attnum
	WHERE con.contype IN ('p', 'u', 'f') AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- SYSCAT.REFERENCES: the foreign keys, with their parent table and its key (REFKEYNAME) and
-- their rules: DELETERULE A no action, R restrict, C cascade, N set null; UPDATERULE A or R.
CREATE OR REPLACE VIEW "SYSCAT"."REFERENCES" ("CONSTNAME", "TABSCHEMA", "TABNAME", "REFKEYNAME", "REFTABSCHEMA", "REFTABNAME",
		"COLCOUNT", "DELETERULE", "UPDATERULE") AS
	SELECT con.conname::varchar, n.nspname::varchar, c.relname::varchar, coalesce(pk.conname, '')::varchar, pn.nspname::varchar,
		p.relname::varchar, array_length(con.conkey, 1)::smallint,
		(CASE con.confdeltype WHEN 'r' THEN 'R' WHEN 'c' THEN 'C' WHEN 'n' THEN 'N' ELSE 'A' END)::char(1),
		(CASE con.confupdtype WHEN 'r' THEN 'R' ELSE 'A' END)::char(1)
	FROM pg_constraint con JOIN pg_class c ON c.oid = con.conrelid JOIN pg_namespace n ON n.oid = c.relnamespace
		JOIN pg_class p ON p.oid = con.confrelid JOIN pg_namespace pn ON pn.oid = p.relnamespace
		LEFT JOIN pg_constraint pk ON pk.conrelid = con.confrelid AND pk.conindid = con.conindid AND pk.contype IN ('p', 'u')
	WHERE con.contype = 'f' AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- SYSIBM.COMMENT_ON_TABLE: DB2's COMMENT ON TABLE, which DB2 takes for views too (the client
-- stand-in sends that statement as a call of this procedure).
CREATE OR REPLACE PROCEDURE "SYSIBM"."COMMENT_ON_TABLE"(name text, remarks text) LANGUAGE plpgsql AS $$
BEGIN
	EXECUTE format('COMMENT ON %s %s IS %L',
		CASE (SELECT c.relkind FROM pg_class c WHERE c.oid = name::regclass) WHEN 'v' THEN 'VIEW' ELSE 'TABLE' END, name, remarks);
END $$;
