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

-- DB2's name of a PostgreSQL type (its name in pg_type), as the catalog views give it.
CREATE OR REPLACE FUNCTION "SYSIBM"."TYPENAME"(type_name name) RETURNS varchar LANGUAGE sql IMMUTABLE AS $$
	SELECT (CASE type_name WHEN 'int2' THEN 'SMALLINT' WHEN 'int4' THEN 'INTEGER' WHEN 'int8' THEN 'BIGINT'
		WHEN 'float4' THEN 'REAL' WHEN 'float8' THEN 'DOUBLE' WHEN 'numeric' THEN 'DECIMAL'
		WHEN 'bpchar' THEN 'CHARACTER' WHEN 'varchar' THEN 'VARCHAR' WHEN 'text' THEN 'CLOB'
		WHEN 'bytea' THEN 'BLOB' WHEN 'bool' THEN 'BOOLEAN' ELSE upper(type_name) END)::varchar
$$;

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

-- Procedures as DB2 makes them (the stored procedure designer). PostgreSQL keeps no DB2 text,
-- specific name, result sets, debug mode or declared parameter types (with their lengths) of a
-- routine: the client stand-in, which turns DB2's CREATE PROCEDURE into a PL/pgSQL procedure,
-- has SYSIBM.SET_ROUTINE_OPTIONS keep them here for the routine it made (the one of that schema
-- and name that the same transaction wrote), and sends DB2's DROP SPECIFIC PROCEDURE as a call
-- of SYSIBM.DROP_SPECIFIC_ROUTINE. A routine's specific name is the one its SPECIFIC clause gave,
-- else SQL and its object id.
CREATE TABLE IF NOT EXISTS "SYSIBM"."SYSROUTINEOPTIONS" (
	"ROUTINEOID" oid PRIMARY KEY,   -- the PostgreSQL routine
	"SPECIFICNAME" varchar,         -- of its SPECIFIC clause (null: none)
	"RESULT_SETS" integer NOT NULL, -- of DYNAMIC RESULT SETS
	"DEBUG_MODE" varchar NOT NULL,  -- ALLOW, DISALLOW or DISABLE
	"PARMTYPES" varchar[] NOT NULL, -- the DB2 types of its parameters as declared, in order
	"TEXT" varchar NOT NULL         -- the CREATE PROCEDURE statement as DB2 SQL
);

CREATE OR REPLACE FUNCTION "SYSIBM"."ROUTINE_SPECIFICNAME"(routine oid) RETURNS varchar LANGUAGE sql STABLE AS $$
	SELECT coalesce((SELECT o."SPECIFICNAME" FROM "SYSIBM"."SYSROUTINEOPTIONS" o WHERE o."ROUTINEOID" = routine), 'SQL' || routine)::varchar
$$;

CREATE OR REPLACE PROCEDURE "SYSIBM"."SET_ROUTINE_OPTIONS"(schema_name text, routine_name text, specific_name text, result_sets integer,
		debug_mode text, parm_types text[], routine_text text) LANGUAGE plpgsql AS $$
DECLARE
	made oid;
BEGIN
	SELECT p.oid INTO made FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
		WHERE n.nspname = coalesce(schema_name, current_schema()) AND p.proname = routine_name
		ORDER BY p.xmin::text = (pg_current_xact_id()::text::bigint % 4294967296)::text DESC, p.oid DESC LIMIT 1;
	DELETE FROM "SYSIBM"."SYSROUTINEOPTIONS" o WHERE NOT EXISTS (SELECT 1 FROM pg_proc p WHERE p.oid = o."ROUTINEOID");
	INSERT INTO "SYSIBM"."SYSROUTINEOPTIONS" VALUES (made, specific_name, result_sets, debug_mode, parm_types, routine_text)
		ON CONFLICT ("ROUTINEOID") DO UPDATE SET "SPECIFICNAME" = excluded."SPECIFICNAME", "RESULT_SETS" = excluded."RESULT_SETS",
			"DEBUG_MODE" = excluded."DEBUG_MODE", "PARMTYPES" = excluded."PARMTYPES", "TEXT" = excluded."TEXT";
END $$;

CREATE OR REPLACE PROCEDURE "SYSIBM"."DROP_SPECIFIC_ROUTINE"(kind text, schema_name text, specific_name text) LANGUAGE plpgsql AS $$
DECLARE
	routine oid;
BEGIN
	SELECT p.oid INTO routine FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
		WHERE n.nspname = coalesce(schema_name, current_schema()) AND "SYSIBM"."ROUTINE_SPECIFICNAME"(p.oid) = specific_name
			AND p.prokind = (CASE upper(kind) WHEN 'PROCEDURE' THEN 'p' ELSE 'f' END);
	IF routine IS NULL THEN
		RAISE EXCEPTION 'SQL0204N "%.%" is an undefined name.', coalesce(schema_name, current_schema()), specific_name USING ERRCODE = '42704';
	END IF;
	EXECUTE format('DROP %s %s', upper(kind), routine::regprocedure);
	DELETE FROM "SYSIBM"."SYSROUTINEOPTIONS" o WHERE o."ROUTINEOID" = routine;
END $$;

-- SYSCAT.ROUTINES: functions (ROUTINETYPE F) and procedures (P), with their object id
-- (ROUTINEID), comment, text, result sets, debug mode and number of parameters.
CREATE OR REPLACE VIEW "SYSCAT"."ROUTINES" ("ROUTINESCHEMA", "ROUTINENAME", "ROUTINETYPE", "SPECIFICNAME", "ROUTINEID", "REMARKS",
		"TEXT", "RESULT_SETS", "DEBUG_MODE", "PARM_COUNT") AS
	SELECT n.nspname::varchar, p.proname::varchar, (CASE p.prokind WHEN 'p' THEN 'P' ELSE 'F' END)::char(1), "SYSIBM"."ROUTINE_SPECIFICNAME"(p.oid),
		p.oid::integer, obj_description(p.oid, 'pg_proc')::varchar, coalesce(o."TEXT", pg_get_functiondef(p.oid))::varchar,
		coalesce(o."RESULT_SETS", 0), coalesce(o."DEBUG_MODE", 'DISALLOW')::varchar, coalesce(array_length(p.proallargtypes, 1), p.pronargs)::integer
	FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
		LEFT JOIN "SYSIBM"."SYSROUTINEOPTIONS" o ON o."ROUTINEOID" = p.oid
	WHERE p.prokind IN ('f', 'p') AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- SYSCAT.ROUTINEPARMS: the parameters of procedures, ORDINAL from 1 in their order; ROWTYPE P
-- in, O out, B in and out; their types as DB2 declared them where the stand-in made the
-- procedure (else PostgreSQL's, named as SYSCAT.COLUMNS names them, without a length).
CREATE OR REPLACE VIEW "SYSCAT"."ROUTINEPARMS" ("ROUTINESCHEMA", "ROUTINENAME", "SPECIFICNAME", "PARMNAME", "ROWTYPE", "ORDINAL",
		"TYPESCHEMA", "TYPENAME", "LENGTH", "SCALE", "REMARKS") AS
	SELECT n.nspname::varchar, p.proname::varchar, "SYSIBM"."ROUTINE_SPECIFICNAME"(p.oid), coalesce(a.name, '')::varchar,
		(CASE a.mode WHEN 'o' THEN 'O' WHEN 'b' THEN 'B' ELSE 'P' END)::char(1), a.ordinal::integer, 'SYSIBM'::varchar,
		coalesce(upper(substring(o."PARMTYPES"[a.ordinal] FROM '^\s*([^(]*[^(\s])')), "SYSIBM"."TYPENAME"(t.typname))::varchar,
		coalesce(substring(o."PARMTYPES"[a.ordinal] FROM '\(\s*([0-9]+)')::integer, 0),
		coalesce(substring(o."PARMTYPES"[a.ordinal] FROM ',\s*([0-9]+)')::integer, 0), NULL::varchar
	FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
		CROSS JOIN LATERAL unnest(coalesce(p.proallargtypes, p.proargtypes::oid[]), p.proargmodes::text[], p.proargnames)
			WITH ORDINALITY AS a(typ, mode, name, ordinal)
		JOIN pg_type t ON t.oid = a.typ
		LEFT JOIN "SYSIBM"."SYSROUTINEOPTIONS" o ON o."ROUTINEOID" = p.oid
	WHERE p.prokind = 'p' AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- SYSCAT.ROUTINEAUTH: the EXECUTE privilege on routines. DB2 gives a new routine's EXECUTE to its
-- owner alone; PostgreSQL gives it to PUBLIC too, unless its default privileges say otherwise.
ALTER DEFAULT PRIVILEGES REVOKE EXECUTE ON FUNCTIONS FROM PUBLIC;
CREATE OR REPLACE VIEW "SYSCAT"."ROUTINEAUTH" ("GRANTOR", "GRANTORTYPE", "GRANTEE", "GRANTEETYPE", "SCHEMA", "SPECIFICNAME",
		"ROUTINETYPE", "EXECUTEAUTH") AS
	SELECT pg_get_userbyid(a.grantor)::varchar, 'U'::char(1),
		(CASE WHEN a.grantee = 0 THEN 'PUBLIC' ELSE pg_get_userbyid(a.grantee) END)::varchar,
		(CASE WHEN a.grantee = 0 THEN 'G' WHEN r.rolcanlogin THEN 'U' ELSE 'R' END)::char(1),
		n.nspname::varchar, "SYSIBM"."ROUTINE_SPECIFICNAME"(p.oid), (CASE p.prokind WHEN 'p' THEN 'P' ELSE 'F' END)::char(1),
		(CASE WHEN a.grantee = p.proowner OR a.is_grantable THEN 'G' ELSE 'Y' END)::char(1)
	FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
		CROSS JOIN LATERAL aclexplode(coalesce(p.proacl, acldefault('f', p.proowner))) a
		LEFT JOIN pg_roles r ON r.oid = a.grantee
	WHERE p.prokind IN ('f', 'p') AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- SYSCAT.COLUMNS: the columns of tables and views, numbered from 0 (COLNO) in their order, with
-- DB2's names of their types (TYPESCHEMA SYSIBM for the built-in ones; DB2's types that are
-- domains here keep their names), LENGTH and SCALE as DB2 gives them, NULLS Y or N, DEFAULT the
-- default value as a DEFAULT clause writes it (PostgreSQL's text of it without its casts; null
-- for none), KEYSEQ the column's place in the primary key (from 1; null when it is not in it),
-- IDENTITY Y for an identity column (GENERATED ... AS IDENTITY), else N.
CREATE OR REPLACE VIEW "SYSCAT"."COLUMNS" ("TABSCHEMA", "TABNAME", "COLNAME", "COLNO", "TYPESCHEMA", "TYPENAME",
		"LENGTH", "SCALE", "NULLS", "REMARKS", "DEFAULT", "KEYSEQ", "IDENTITY") AS
	SELECT n.nspname::varchar, c.relname::varchar, a.attname::varchar,
		(row_number() OVER (PARTITION BY c.oid ORDER BY a.attnum) - 1)::smallint,
		(CASE WHEN tn.nspname IN ('pg_catalog', 'public') THEN 'SYSIBM' ELSE tn.nspname END)::varchar,
		"SYSIBM"."TYPENAME"(t.typname),
		(CASE WHEN t.typname IN ('varchar', 'bpchar') AND a.atttypmod > 0 THEN a.atttypmod - 4
			WHEN t.typname = 'numeric' AND a.atttypmod > 0 THEN ((a.atttypmod - 4) >> 16) & 65535
			WHEN t.typlen > 0 THEN t.typlen ELSE 0 END)::integer,
		(CASE WHEN t.typname = 'numeric' AND a.atttypmod > 0 THEN (a.atttypmod - 4) & 65535 ELSE 0 END)::smallint,
		(CASE WHEN a.attnotnull THEN 'N' ELSE 'Y' END)::char(1), col_description(c.oid, a.attnum)::varchar,
		regexp_replace(regexp_replace(pg_get_expr(d.adbin, d.adrelid), '^''(-?[0-9.]+)''::(numeric|integer|bigint|smallint|real|double precision)', '\1'),
			'(::[a-z ]+(\([0-9, ]+\))?)+$', '')::varchar,
		(SELECT k.seq FROM pg_constraint pk CROSS JOIN LATERAL unnest(pk.conkey) WITH ORDINALITY AS k(attnum, seq)
			WHERE pk.conrelid = c.oid AND pk.contype = 'p' AND k.attnum = a.attnum)::smallint,
		(CASE WHEN a.attidentity <> '' THEN 'Y' ELSE 'N' END)::char(1)
	FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
		JOIN pg_attribute a ON a.attrelid = c.oid AND a.attnum > 0 AND NOT a.attisdropped
		JOIN pg_type t ON t.oid = a.atttypid JOIN pg_namespace tn ON tn.oid = t.typnamespace
		LEFT JOIN pg_attrdef d ON d.adrelid = a.attrelid AND d.adnum = a.attnum
	WHERE c.relkind IN ('r', 'p', 'v') AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- SYSCAT.TRIGGERS: the triggers of tables and views (PostgreSQL's internal ones, of foreign
-- keys, left out). A trigger is in the schema of its table (PostgreSQL's have no schema of
-- their own). TRIGTIME B before, A after, I instead of; TRIGEVENT I insert, U update, D delete,
-- M more than one (or another, such as TRUNCATE); GRANULARITY R for each row, S for each
-- statement; TEXT its CREATE TRIGGER statement (DB2's, as SYSIBM.CREATE_TRIGGER kept it, else
-- PostgreSQL's). PostgreSQL keeps no time at
-- which a trigger was made: CREATE_TIME is null (the triggers of one event fire on it in the
-- order of their names).
CREATE OR REPLACE VIEW "SYSCAT"."TRIGGERS" ("TRIGSCHEMA", "TRIGNAME", "OWNER", "TABSCHEMA", "TABNAME", "TRIGTIME",
		"TRIGEVENT", "GRANULARITY", "CREATE_TIME", "TEXT", "REMARKS") AS
	SELECT n.nspname::varchar, t.tgname::varchar, pg_get_userbyid(c.relowner)::varchar, n.nspname::varchar, c.relname::varchar,
		(CASE WHEN t.tgtype & 64 <> 0 THEN 'I' WHEN t.tgtype & 2 <> 0 THEN 'B' ELSE 'A' END)::char(1),
		(CASE WHEN t.tgtype & 60 = 4 THEN 'I' WHEN t.tgtype & 60 = 8 THEN 'D' WHEN t.tgtype & 60 = 16 THEN 'U' ELSE 'M' END)::char(1),
		(CASE WHEN t.tgtype & 1 <> 0 THEN 'R' ELSE 'S' END)::char(1),
		NULL::timestamp, (CASE WHEN obj_description(t.tgfoid, 'pg_proc') ~* '^\s*CREATE\s+TRIGGER\s'
			THEN obj_description(t.tgfoid, 'pg_proc') ELSE pg_get_triggerdef(t.oid, true) END)::varchar COLLATE "default",
		obj_description(t.oid, 'pg_trigger')::varchar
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

-- Indexes over XML data (CREATE INDEX ... GENERATE KEY USING XMLPATTERN 'pattern' AS SQL type),
-- which PostgreSQL lacks. The client stand-in sends that statement as a call of
-- SYSIBM.CREATE_XML_INDEX, which makes a PostgreSQL expression index on the values the pattern
-- selects in each document, xpath(pattern, column)::text[] (UNIQUE: no two documents with the
-- same values), and keeps DB2's definition of the index (its XML column, pattern as written, SQL
-- type) in SYSIBM.SYSINDEXXMLPATTERNS. The keys are the selected nodes as text: the SQL type is
-- kept, not applied (a value that does not cast is neither ignored nor rejected, as DB2 would
-- do). A pattern's namespace declarations (declare namespace p="..."; declare default element
-- namespace "...";) become xpath's namespace list. The index is in its table's schema
-- (PostgreSQL keeps no index elsewhere), so a name in another schema is refused. DROP INDEX
-- drops it as any other index; its row here then no longer shows in the catalog views.
CREATE TABLE IF NOT EXISTS "SYSIBM"."SYSINDEXXMLPATTERNS" (
	"INDEXOID" oid PRIMARY KEY,  -- the PostgreSQL index
	"COLNAME" varchar NOT NULL,  -- the XML column
	"PATTERN" varchar NOT NULL,  -- the pattern as written in the statement
	"DATATYPE" varchar NOT NULL, -- VARCHAR, DOUBLE, DATE, TIMESTAMP, DECFLOAT, INTEGER, BIGINT
	"LENGTH" integer NOT NULL,   -- of VARCHAR(n) (0 for the others)
	"HASHED" char(1) NOT NULL,   -- Y for VARCHAR HASHED
	"TYPEMODEL" char(1) NOT NULL -- Q: IGNORE INVALID VALUES, R: REJECT INVALID VALUES
);

CREATE OR REPLACE PROCEDURE "SYSIBM"."CREATE_XML_INDEX"(index_name text, table_name text, column_name text, pattern text,
		sql_type text, is_unique boolean, reject_invalid boolean) LANGUAGE plpgsql AS $$
DECLARE
	tab regclass := table_name::regclass;
	tab_schema name;
	idx text[] := parse_ident(index_name);
	col text := (parse_ident(column_name))[1];
	path text := btrim(pattern);
	ns text[] := '{}';
	m text[];
	typ text := upper(regexp_replace(btrim(sql_type), '\s+', ' ', 'g'));
	typ_name text;
	len integer := 0;
	hashed char(1) := 'N';
	made oid;
BEGIN
	SELECT n.nspname INTO tab_schema FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace WHERE c.oid = tab;
	IF array_length(idx, 1) > 1 AND idx[1] <> tab_schema THEN
		RAISE EXCEPTION 'The index % can only be in the schema of its table, %.', index_name, tab_schema USING ERRCODE = '42000';
	END IF;
	IF NOT EXISTS (SELECT 1 FROM pg_attribute a WHERE a.attrelid = tab AND a.attname = col AND NOT a.attisdropped
			AND a.atttypid = 'xml'::regtype) THEN
		RAISE EXCEPTION 'The column % of % is no XML column: an index over XML data is on one.', col, tab USING ERRCODE = '42804';
	END IF;
	IF typ = 'VARCHAR HASHED' THEN
		typ_name := 'VARCHAR';
		hashed := 'Y';
	ELSIF typ ~ '^VARCHAR ?\( ?[0-9]+ ?\)$' THEN
		typ_name := 'VARCHAR';
		len := substring(typ FROM '[0-9]+')::integer;
	ELSIF typ IN ('DOUBLE', 'DATE', 'TIMESTAMP', 'DECFLOAT', 'INTEGER', 'INT', 'BIGINT') THEN
		typ_name := CASE typ WHEN 'INT' THEN 'INTEGER' ELSE typ END;
	ELSE
		RAISE EXCEPTION 'AS SQL %: no SQL type of an index over XML data.', sql_type USING ERRCODE = '42601';
	END IF;
	LOOP
		m := regexp_match(path, '^declare\s+namespace\s+([A-Za-z_][A-Za-z0-9_.-]*)\s*=\s*"([^"]*)"\s*;\s*(.*)$', 'i');
		IF m IS NOT NULL THEN
			ns := ns || ARRAY[ARRAY[m[1], m[2]]];
			path := m[3];
			CONTINUE;
		END IF;
		m := regexp_match(path, '^declare\s+default\s+element\s+namespace\s+"([^"]*)"\s*;\s*(.*)$', 'i');
		IF m IS NOT NULL THEN
			path := m[2];
			IF m[1] <> '' THEN
				-- xpath has no default namespace: the element names without a prefix get one.
				ns := ns || ARRAY[ARRAY['db2dflt', m[1]]];
				path := regexp_replace(path, '(^|/)([A-Za-z_][A-Za-z0-9_.-]*)(?![A-Za-z0-9_.:(-])', '\1db2dflt:\2', 'g');
			END IF;
			CONTINUE;
		END IF;
		EXIT;
	END LOOP;
	-- The pattern is checked now: an expression index is first evaluated by the first insert.
	PERFORM xpath(path, '<x/>'::xml, ns);
	DELETE FROM "SYSIBM"."SYSINDEXXMLPATTERNS" x WHERE NOT EXISTS (SELECT 1 FROM pg_class c WHERE c.oid = x."INDEXOID");
	EXECUTE format('CREATE %sINDEX %I ON %s ((xpath(%L, %I, %L::text[])::text[]))', CASE WHEN is_unique THEN 'UNIQUE ' ELSE '' END,
		idx[array_length(idx, 1)], tab, path, col, ns);
	SELECT c.oid INTO made FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
		WHERE c.relname = idx[array_length(idx, 1)] AND n.nspname = tab_schema;
	INSERT INTO "SYSIBM"."SYSINDEXXMLPATTERNS" VALUES (made, col, pattern, typ_name, len, hashed, CASE WHEN reject_invalid THEN 'R' ELSE 'Q' END);
END $$;

-- SYSCAT.INDEXXMLPATTERNS: the pattern and SQL type of each index over XML data (the logical
-- index INDNAME, and its physical index PINDNAME: here the same PostgreSQL index); TYPEMODEL Q
-- ignore invalid values, R reject them; HASHED Y for VARCHAR HASHED; LENGTH of VARCHAR(n).
CREATE OR REPLACE VIEW "SYSCAT"."INDEXXMLPATTERNS" ("INDSCHEMA", "INDNAME", "PINDNAME", "PINDID", "TYPEMODEL", "DATATYPE",
		"HASHED", "LENGTH", "SCALE", "PATTERNID", "PATTERN") AS
	SELECT n.nspname::varchar, ic.relname::varchar, ic.relname::varchar, ic.oid::integer, x."TYPEMODEL", x."DATATYPE",
		x."HASHED", x."LENGTH", 0::smallint, 1::smallint, x."PATTERN"
	FROM "SYSIBM"."SYSINDEXXMLPATTERNS" x JOIN pg_class ic ON ic.oid = x."INDEXOID" JOIN pg_namespace n ON n.oid = ic.relnamespace;

-- SYSCAT.CHECKS: the check constraints of tables (TYPE C), TEXT their condition as PostgreSQL
-- writes it back (between the parentheses of CHECK (...)).
CREATE OR REPLACE VIEW "SYSCAT"."CHECKS" ("CONSTNAME", "OWNER", "OWNERTYPE", "TABSCHEMA", "TABNAME", "CREATE_TIME", "QUALIFIER",
		"TYPE", "FUNC_PATH", "TEXT") AS
	SELECT con.conname::varchar, pg_get_userbyid(c.relowner)::varchar, 'U'::char(1), n.nspname::varchar, c.relname::varchar,
		NULL::timestamp, n.nspname::varchar, 'C'::char(1), NULL::varchar,
		(regexp_match(pg_get_constraintdef(con.oid, true), '^CHECK \((.*)\)( NOT VALID)?$'))[1]::varchar
	FROM pg_constraint con JOIN pg_class c ON c.oid = con.conrelid JOIN pg_namespace n ON n.oid = c.relnamespace
	WHERE con.contype = 'c' AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- SYSCAT.INDEXES: the indexes of tables (an index is in the schema of its table). COLNAMES the
-- columns, each after + (ascending, or included) or - (descending); UNIQUERULE P primary key, U
-- unique, D duplicates allowed; INDEXTYPE CLUS for the table's clustering index, else REG;
-- PCTFREE 100 less the fill factor it was given (-1: none given); LEVEL2PCTFREE -1 and
-- MINPCTUSED 0 (PostgreSQL has neither); REVERSE_SCANS Y (a B-tree is read both ways);
-- PAGESPLIT S (symmetric); SYSTEM_REQUIRED 1 (USER_DEFINED 0) for the index of a primary or
-- unique key. An index over XML data (SYSIBM.SYSINDEXXMLPATTERNS) is of INDEXTYPE XVIL, its
-- column its XML column.
CREATE OR REPLACE VIEW "SYSCAT"."INDEXES" ("INDSCHEMA", "INDNAME", "OWNER", "TABSCHEMA", "TABNAME", "COLNAMES",
		"UNIQUERULE", "COLCOUNT", "INDEXTYPE", "PCTFREE", "LEVEL2PCTFREE", "MINPCTUSED", "REVERSE_SCANS", "PAGESPLIT",
		"SYSTEM_REQUIRED", "USER_DEFINED", "REMARKS") AS
	SELECT n.nspname::varchar, ic.relname::varchar, pg_get_userbyid(ic.relowner)::varchar, n.nspname::varchar, tc.relname::varchar,
		(SELECT string_agg((CASE WHEN k.seq <= i.indnkeyatts AND i.indoption[k.seq - 1] & 1 <> 0 THEN '-' ELSE '+' END)
			|| coalesce(a.attname, x."COLNAME", pg_get_indexdef(i.indexrelid, k.seq::int, true)), '' ORDER BY k.seq)
			FROM unnest(i.indkey::int2[]) WITH ORDINALITY AS k(attnum, seq)
			LEFT JOIN pg_attribute a ON a.attrelid = i.indrelid AND a.attnum = k.attnum)::varchar,
		(CASE WHEN i.indisprimary THEN 'P' WHEN i.indisunique THEN 'U' ELSE 'D' END)::char(1), i.indnatts::smallint,
		(CASE WHEN x."INDEXOID" IS NOT NULL THEN 'XVIL' WHEN i.indisclustered THEN 'CLUS' ELSE 'REG' END)::varchar(4),
		coalesce((SELECT 100 - o.option_value::int FROM pg_options_to_table(ic.reloptions) o WHERE o.option_name = 'fillfactor'), -1)::smallint,
		(-1)::smallint, 0::smallint, 'Y'::char(1), 'S'::char(1),
		(CASE WHEN c.conname IS NULL THEN 0 ELSE 1 END)::smallint, (CASE WHEN c.conname IS NULL THEN 1 ELSE 0 END)::integer,
		obj_description(ic.oid, 'pg_class')::varchar
	FROM pg_index i JOIN pg_class ic ON ic.oid = i.indexrelid JOIN pg_class tc ON tc.oid = i.indrelid
		JOIN pg_namespace n ON n.oid = tc.relnamespace
		LEFT JOIN pg_constraint c ON c.conindid = i.indexrelid AND c.conrelid = i.indrelid AND c.contype IN ('p', 'u')
		LEFT JOIN "SYSIBM"."SYSINDEXXMLPATTERNS" x ON x."INDEXOID" = i.indexrelid
	WHERE tc.relkind IN ('r', 'p') AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- SYSCAT.INDEXCOLUSE: the columns of indexes, COLSEQ from 1 in the index's order; COLORDER A
-- ascending, D descending, I included (no key column). A column that is an expression is named
-- by its text.
CREATE OR REPLACE VIEW "SYSCAT"."INDEXCOLUSE" ("INDSCHEMA", "INDNAME", "COLNAME", "COLSEQ", "COLORDER") AS
	SELECT n.nspname::varchar, ic.relname::varchar, coalesce(a.attname, x."COLNAME", pg_get_indexdef(i.indexrelid, k.seq::int, true))::varchar,
		k.seq::smallint,
		(CASE WHEN k.seq > i.indnkeyatts THEN 'I' WHEN i.indoption[k.seq - 1] & 1 <> 0 THEN 'D' ELSE 'A' END)::char(1)
	FROM pg_index i JOIN pg_class ic ON ic.oid = i.indexrelid JOIN pg_class tc ON tc.oid = i.indrelid
		JOIN pg_namespace n ON n.oid = tc.relnamespace
		CROSS JOIN LATERAL unnest(i.indkey::int2[]) WITH ORDINALITY AS k(attnum, seq)
		LEFT JOIN pg_attribute a ON a.attrelid = i.indrelid AND a.attnum = k.attnum
		LEFT JOIN "SYSIBM"."SYSINDEXXMLPATTERNS" x ON x."INDEXOID" = i.indexrelid
	WHERE tc.relkind IN ('r', 'p') AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- SYSIBM.COMMENT_ON_TABLE: DB2's COMMENT ON TABLE, which DB2 takes for views too (the client
-- stand-in sends that statement as a call of this procedure).
CREATE OR REPLACE PROCEDURE "SYSIBM"."COMMENT_ON_TABLE"(name text, remarks text) LANGUAGE plpgsql AS $$
BEGIN
	EXECUTE format('COMMENT ON %s %s IS %L',
		CASE (SELECT c.relkind FROM pg_class c WHERE c.oid = name::regclass) WHEN 'v' THEN 'VIEW' ELSE 'TABLE' END, name, remarks);
END $$;

-- SYSCAT.TABLESPACES: the table spaces (PostgreSQL's, but pg_global, which holds its shared
-- catalog): each system managed (TBSPACETYPE S) and for data of any kind (DATATYPE A).
CREATE OR REPLACE VIEW "SYSCAT"."TABLESPACES" ("TBSPACE", "OWNER", "TBSPACETYPE", "DATATYPE", "REMARKS") AS
	SELECT s.spcname::varchar, pg_get_userbyid(s.spcowner)::varchar, 'S'::char(1), 'A'::char(1),
		obj_description(s.oid, 'pg_tablespace')::varchar
	FROM pg_tablespace s
	WHERE s.spcname <> 'pg_global';

-- SYSPROC.ADMIN_CMD: DB2's administrative commands run from SQL; the stand-in has REORG TABLE
-- name, which DB2's designers call after an ALTER TABLE that left the table in reorg pending
-- state (a column dropped, or its type or nullability changed). PostgreSQL has no such state
-- and rewrites a table it alters: REORG TABLE checks that the table (a DB2 name: unquoted
-- parts in upper case) exists and has nothing more to do. Any other command is refused.
CREATE SCHEMA IF NOT EXISTS "SYSPROC";
CREATE OR REPLACE PROCEDURE "SYSPROC"."ADMIN_CMD"(command text) LANGUAGE plpgsql AS $$
DECLARE
	m text[];
	parts text[] := '{}';
	part text[];
BEGIN
	m := regexp_match(command, '^\s*REORG\s+TABLE\s+(.+?)\s*$', 'i');
	IF m IS NULL THEN
		RAISE EXCEPTION 'SYSPROC.ADMIN_CMD: the database stand-in runs REORG TABLE only, not: %', command USING ERRCODE = '42601';
	END IF;
	FOR part IN SELECT regexp_matches(m[1], '"((?:[^"]|"")*)"|([^."\s]+)', 'g') LOOP
		parts := parts || coalesce(replace(part[1], '""', '"'), upper(part[2]));
	END LOOP;
	IF array_length(parts, 1) = 1 THEN
		parts := ARRAY[current_schema()::text] || parts;
	END IF;
	IF array_length(parts, 1) <> 2 OR to_regclass(format('%I.%I', parts[1], parts[2])) IS NULL THEN
		RAISE EXCEPTION 'SQL2306N The table or index "%" does not exist.', m[1] USING ERRCODE = '42704';
	END IF;
END $$;

-- SYSIBM.SYSROUTINES: the routines with their language (the SQL view designer's sample query
-- reads it).
CREATE OR REPLACE VIEW "SYSIBM"."SYSROUTINES" ("ROUTINESCHEMA", "ROUTINENAME", "ROUTINETYPE", "SPECIFICNAME", "LANGUAGE") AS
	SELECT n.nspname::varchar, p.proname::varchar, (CASE p.prokind WHEN 'p' THEN 'P' ELSE 'F' END)::char(1),
		"SYSIBM"."ROUTINE_SPECIFICNAME"(p.oid), upper(l.lanname)::varchar
	FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace JOIN pg_language l ON l.oid = p.prolang
	WHERE p.prokind IN ('f', 'p') AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- The XML schema repository (XSR) of DB2: XML schemas registered as XSR objects, each with its
-- primary document and the documents that one includes or imports. SYSPROC.XSR_REGISTER makes an
-- object (STATUS I, incomplete) with its primary document, SYSPROC.XSR_ADDSCHEMADOC adds a
-- document to an incomplete object and SYSPROC.XSR_COMPLETE checks the documents (each an XML
-- schema; each schemaLocation that one includes, imports or redefines is that of a document of the
-- object) and completes it (STATUS C), enabled for decomposition (DECOMPOSITION Y) or not (N).
-- A null schema is the current schema; a null name makes one (SQL and the time). The documents
-- are kept as they were given (UTF-8); OBJECTINFO lists them:
-- <objectInfo><document docID="XSRCOMPONENTID" type="P|D"><schemaLocation>..</schemaLocation></document>..</objectInfo>.
-- COMMENT ON XSROBJECT is sent by the client stand-in as a call of SYSIBM.COMMENT_ON_XSROBJECT.
-- SYSIBM.XSROBJECTS, XSROBJECTCOMPONENTS and XSROBJECTHIERARCHIES (DB2 for z/OS's names) show
-- the same tables.
CREATE TABLE IF NOT EXISTS "SYSIBM"."SYSXSROBJECTS" (
	"XSROBJECTID" bigint GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY,
	"XSROBJECTSCHEMA" varchar(128) NOT NULL,
	"XSROBJECTNAME" varchar(128) NOT NULL,
	"TARGETNAMESPACE" varchar,
	"SCHEMALOCATION" varchar,
	"OBJECTINFO" xml,
	"OBJECTTYPE" char(1) NOT NULL DEFAULT 'S', -- S: an XML schema
	"STATUS" char(1) NOT NULL DEFAULT 'I',     -- I incomplete, C complete
	"DECOMPOSITION" char(1) NOT NULL DEFAULT 'N',
	"REMARKS" varchar(254),
	UNIQUE ("XSROBJECTSCHEMA", "XSROBJECTNAME")
);
CREATE TABLE IF NOT EXISTS "SYSIBM"."SYSXSROBJECTCOMPONENTS" (
	"XSRCOMPONENTID" bigint GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY,
	"TARGETNAMESPACE" varchar,
	"SCHEMALOCATION" varchar,
	"COMPONENT" bytea NOT NULL
);
CREATE TABLE IF NOT EXISTS "SYSIBM"."SYSXSROBJECTHIERARCHIES" (
	"XSROBJECTID" bigint NOT NULL REFERENCES "SYSIBM"."SYSXSROBJECTS" ON DELETE CASCADE,
	"XSRCOMPONENTID" bigint NOT NULL REFERENCES "SYSIBM"."SYSXSROBJECTCOMPONENTS" ON DELETE CASCADE,
	"HTYPE" char(1) NOT NULL,                  -- P the primary document, D another
	"TARGETNAMESPACE" varchar,
	"SCHEMALOCATION" varchar
);
CREATE OR REPLACE VIEW "SYSIBM"."XSROBJECTS" AS SELECT * FROM "SYSIBM"."SYSXSROBJECTS";
CREATE OR REPLACE VIEW "SYSIBM"."XSROBJECTCOMPONENTS" AS SELECT * FROM "SYSIBM"."SYSXSROBJECTCOMPONENTS";
CREATE OR REPLACE VIEW "SYSIBM"."XSROBJECTHIERARCHIES" AS SELECT * FROM "SYSIBM"."SYSXSROBJECTHIERARCHIES";

-- A document given to the XSR (UTF-8, with or without a byte order mark) as XML; not XML: refused.
CREATE OR REPLACE FUNCTION "SYSIBM"."XSR_DOCUMENT"(content bytea) RETURNS xml LANGUAGE plpgsql AS $$
BEGIN
	IF content IS NULL THEN
		RAISE EXCEPTION 'The document is missing.' USING ERRCODE = '22532';
	END IF;
	RETURN xmlparse(DOCUMENT convert_from(CASE WHEN substring(content FROM 1 FOR 3) = '\xefbbbf'::bytea
		THEN substring(content FROM 4) ELSE content END, 'UTF8'));
EXCEPTION WHEN invalid_xml_document OR invalid_xml_content OR character_not_in_repertoire OR untranslatable_character THEN
	RAISE EXCEPTION 'The document is no well-formed XML in UTF-8: %', SQLERRM USING ERRCODE = '2200M';
END $$;

-- The incomplete object of that schema (null: the current schema) and name.
CREATE OR REPLACE FUNCTION "SYSIBM"."XSR_INCOMPLETE"(rschema varchar, name varchar) RETURNS bigint LANGUAGE plpgsql AS $$
DECLARE
	obj bigint;
BEGIN
	SELECT "XSROBJECTID" INTO obj FROM "SYSIBM"."SYSXSROBJECTS"
		WHERE "XSROBJECTSCHEMA" = coalesce(rschema, current_schema()) AND "XSROBJECTNAME" = name AND "STATUS" = 'I';
	IF obj IS NULL THEN
		RAISE EXCEPTION 'The XSR object "%.%" does not exist or is already complete.', coalesce(rschema, current_schema()), name
			USING ERRCODE = '42704';
	END IF;
	RETURN obj;
END $$;

-- Adds a document to an object (P: its primary one).
CREATE OR REPLACE PROCEDURE "SYSIBM"."XSR_ADD_DOCUMENT"(obj bigint, htype char, schemalocation varchar, content bytea) LANGUAGE plpgsql AS $$
DECLARE
	ns varchar := (xpath('/*/@targetNamespace', "SYSIBM"."XSR_DOCUMENT"(content)))[1]::varchar;
	comp bigint;
BEGIN
	INSERT INTO "SYSIBM"."SYSXSROBJECTCOMPONENTS" ("TARGETNAMESPACE", "SCHEMALOCATION", "COMPONENT")
		VALUES (ns, schemalocation, content) RETURNING "XSRCOMPONENTID" INTO comp;
	INSERT INTO "SYSIBM"."SYSXSROBJECTHIERARCHIES" VALUES (obj, comp, htype, ns, schemalocation);
	IF htype = 'P' THEN
		UPDATE "SYSIBM"."SYSXSROBJECTS" SET "TARGETNAMESPACE" = ns, "SCHEMALOCATION" = schemalocation WHERE "XSROBJECTID" = obj;
	END IF;
END $$;

CREATE OR REPLACE PROCEDURE "SYSPROC"."XSR_REGISTER"(INOUT rschema varchar, INOUT name varchar, schemalocation varchar,
		content bytea, docproperty bytea) LANGUAGE plpgsql AS $$
DECLARE
	obj bigint;
BEGIN
	rschema := coalesce(rschema, current_schema());
	name := coalesce(name, 'SQL' || to_char(clock_timestamp(), 'YYMMDDHH24MISSUS'));
	IF EXISTS (SELECT 1 FROM "SYSIBM"."SYSXSROBJECTS" WHERE "XSROBJECTSCHEMA" = rschema AND "XSROBJECTNAME" = name) THEN
		RAISE EXCEPTION 'SQL0601N The name of the object to be created is identical to the existing name "%.%" of type "XSROBJECT".',
			rschema, name USING ERRCODE = '42710';
	END IF;
	INSERT INTO "SYSIBM"."SYSXSROBJECTS" ("XSROBJECTSCHEMA", "XSROBJECTNAME") VALUES (rschema, name) RETURNING "XSROBJECTID" INTO obj;
	CALL "SYSIBM"."XSR_ADD_DOCUMENT"(obj, 'P', schemalocation, content);
END $$;

CREATE OR REPLACE PROCEDURE "SYSPROC"."XSR_ADDSCHEMADOC"(rschema varchar, name varchar, schemalocation varchar,
		content bytea, docproperty bytea) LANGUAGE plpgsql AS $$
BEGIN
	CALL "SYSIBM"."XSR_ADD_DOCUMENT"("SYSIBM"."XSR_INCOMPLETE"(rschema, name), 'D', schemalocation, content);
END $$;

CREATE OR REPLACE PROCEDURE "SYSPROC"."XSR_COMPLETE"(rschema varchar, name varchar, schemaproperties bytea,
		isusedfordecomposition integer) LANGUAGE plpgsql AS $$
DECLARE
	obj bigint := "SYSIBM"."XSR_INCOMPLETE"(rschema, name);
	xs text[] := ARRAY[ARRAY['xs', 'http://www.w3.org/2001/XMLSchema']];
	d record;
	ref text;
BEGIN
	FOR d IN SELECT c."SCHEMALOCATION" AS loc, "SYSIBM"."XSR_DOCUMENT"(c."COMPONENT") AS doc
			FROM "SYSIBM"."SYSXSROBJECTHIERARCHIES" h JOIN "SYSIBM"."SYSXSROBJECTCOMPONENTS" c ON c."XSRCOMPONENTID" = h."XSRCOMPONENTID"
			WHERE h."XSROBJECTID" = obj LOOP
		IF NOT xpath_exists('/xs:schema', d.doc, xs) THEN
			RAISE EXCEPTION 'The document % is no XML schema (its root is no xs:schema).', coalesce(d.loc, '(primary)') USING ERRCODE = '2200M';
		END IF;
		FOREACH ref IN ARRAY xpath('/xs:schema/xs:include/@schemaLocation | /xs:schema/xs:import/@schemaLocation | /xs:schema/xs:redefine/@schemaLocation', d.doc, xs)::text[] LOOP
			IF NOT EXISTS (SELECT 1 FROM "SYSIBM"."SYSXSROBJECTHIERARCHIES" WHERE "XSROBJECTID" = obj AND "SCHEMALOCATION" = ref) THEN
				RAISE EXCEPTION 'The XML schema document "%" that % refers to was not added to the XSR object.', ref, coalesce(d.loc, '(primary)')
					USING ERRCODE = '22532';
			END IF;
		END LOOP;
	END LOOP;
	UPDATE "SYSIBM"."SYSXSROBJECTS" SET "STATUS" = 'C', "DECOMPOSITION" = CASE WHEN isusedfordecomposition = 1 THEN 'Y' ELSE 'N' END,
		"OBJECTINFO" = (SELECT xmlelement(name "objectInfo", xmlagg(xmlelement(name document, xmlattributes(h."XSRCOMPONENTID" AS "docID", h."HTYPE" AS type),
			xmlelement(name "schemaLocation", h."SCHEMALOCATION")) ORDER BY h."XSRCOMPONENTID"))
			FROM "SYSIBM"."SYSXSROBJECTHIERARCHIES" h WHERE h."XSROBJECTID" = obj)
		WHERE "XSROBJECTID" = obj;
END $$;

CREATE OR REPLACE PROCEDURE "SYSIBM"."COMMENT_ON_XSROBJECT"(rschema varchar, name varchar, remarks varchar) LANGUAGE plpgsql AS $$
BEGIN
	UPDATE "SYSIBM"."SYSXSROBJECTS" SET "REMARKS" = nullif(remarks, '')
		WHERE "XSROBJECTSCHEMA" = coalesce(rschema, current_schema()) AND "XSROBJECTNAME" = name;
	IF NOT FOUND THEN
		RAISE EXCEPTION 'SQL0204N "%.%" is an undefined name.', coalesce(rschema, current_schema()), name USING ERRCODE = '42704';
	END IF;
END $$;

-- SYSPROC.XDBDECOMPXML: a plain stand-in. DB2 decomposes (shreds) an XML document into the tables
-- that the db2-xdb annotations of an XSR object enabled for decomposition name; no PostgreSQL
-- package does that work. The stand-in checks what DB2 checks first (the object is complete and
-- enabled for decomposition, the document is well-formed XML) and then writes no rows: it says so
-- in a notice.
CREATE OR REPLACE PROCEDURE "SYSPROC"."XDBDECOMPXML"(rschema varchar, xmlschemaname varchar, xmldoc bytea, documentid varchar,
		validation integer, reserved1 bytea, reserved2 bytea, reserved3 integer) LANGUAGE plpgsql AS $$
BEGIN
	IF NOT EXISTS (SELECT 1 FROM "SYSIBM"."SYSXSROBJECTS" WHERE "XSROBJECTSCHEMA" = coalesce(rschema, current_schema())
			AND "XSROBJECTNAME" = xmlschemaname AND "STATUS" = 'C' AND "DECOMPOSITION" = 'Y') THEN
		RAISE EXCEPTION 'The XSR object "%.%" does not exist or is not enabled for decomposition.',
			coalesce(rschema, current_schema()), xmlschemaname USING ERRCODE = '225DE';
	END IF;
	PERFORM "SYSIBM"."XSR_DOCUMENT"(xmldoc);
	RAISE NOTICE 'XDBDECOMPXML (database stand-in): document % checked; the stand-in decomposes no rows.', documentid;
END $$;

-- The data view: SYSCAT.COLIDENTATTRIBUTES, the start and increment of each identity column.
CREATE OR REPLACE VIEW "SYSCAT"."COLIDENTATTRIBUTES" ("TABSCHEMA", "TABNAME", "COLNAME", "START", "INCREMENT") AS
	SELECT n.nspname::varchar, c.relname::varchar, a.attname::varchar, s.seqstart::decimal(31, 0), s.seqincrement::decimal(31, 0)
	FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
		JOIN pg_attribute a ON a.attrelid = c.oid AND a.attnum > 0 AND NOT a.attisdropped AND a.attidentity <> ''
		JOIN pg_sequence s ON s.seqrelid = pg_get_serial_sequence(format('%I.%I', n.nspname, c.relname), a.attname)::regclass
	WHERE n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- Triggers: DB2's CREATE TRIGGER name time event ON table [REFERENCING ...] FOR EACH ROW|STATEMENT
-- MODE DB2SQL triggered-action, which PostgreSQL words otherwise, and DROP TRIGGER name, which
-- it takes with the table's name only. The client stand-in sends them as calls of these.
-- SYSIBM.CREATE_TRIGGER makes a trigger function of the trigger's schema and name whose body is
-- the triggered action (the REFERENCING names of the old and new row declared as aliases of OLD
-- and NEW; it gives back the row, which a BEFORE trigger passes on), then the trigger on its
-- table that runs it (PostgreSQL keeps a trigger in its table's schema), and keeps DB2's
-- statement as the function's comment, which SYSCAT.TRIGGERS gives as the trigger's TEXT.
-- SYSIBM.DROP_TRIGGER drops the trigger of that name on a table of the schema, and its function.
CREATE OR REPLACE PROCEDURE "SYSIBM"."CREATE_TRIGGER"(trigger_schema text, trigger_name text, event text,
		granularity text, aliases text, action text, statement text) LANGUAGE plpgsql AS $$
DECLARE
	f text := format('%I.%I', coalesce(nullif(trigger_schema, ''), current_schema()), trigger_name);
BEGIN
	EXECUTE format('CREATE OR REPLACE FUNCTION %s() RETURNS trigger LANGUAGE plpgsql AS %L', f,
		'DECLARE ' || aliases || E'\nBEGIN\n' || action || E';\nRETURN coalesce(NEW, OLD);\nEND');
	EXECUTE format('CREATE TRIGGER %I %s FOR EACH %s EXECUTE FUNCTION %s()', trigger_name, event, granularity, f);
	EXECUTE format('COMMENT ON FUNCTION %s() IS %L', f, statement);
END $$;

CREATE OR REPLACE PROCEDURE "SYSIBM"."DROP_TRIGGER"(trigger_schema text, trigger_name text) LANGUAGE plpgsql AS $$
DECLARE
	s text := coalesce(nullif(trigger_schema, ''), current_schema());
	tab regclass;
	fn oid;
BEGIN
	SELECT t.tgrelid, t.tgfoid INTO tab, fn FROM pg_trigger t JOIN pg_class c ON c.oid = t.tgrelid
		JOIN pg_namespace n ON n.oid = c.relnamespace WHERE n.nspname = s AND t.tgname = trigger_name AND NOT t.tgisinternal;
	IF tab IS NULL THEN
		RAISE EXCEPTION 'SQL0204N "%.%" is an undefined name.', s, trigger_name USING ERRCODE = '42704';
	END IF;
	EXECUTE format('DROP TRIGGER %I ON %s', trigger_name, tab);
	IF obj_description(fn, 'pg_proc') ~* '^\s*CREATE\s+TRIGGER\s' THEN
		EXECUTE format('DROP FUNCTION %s', fn::regprocedure);
	END IF;
END $$;

-- Data web services. The web service designer keeps the definitions of the services it deployed in
-- SYSWS.DTWSPRJ95, a table it makes itself the first time; DB2 makes a table's schema with it,
-- PostgreSQL does not, so the schema is here. EMP is a table of the sample data that a service
-- can be made from (the explorer's "web service from a table").
CREATE SCHEMA IF NOT EXISTS "SYSWS";
CREATE TABLE IF NOT EXISTS "DB2INST1"."EMP" (
	"ID" integer NOT NULL PRIMARY KEY,
	"NAME" varchar(40) NOT NULL,
	"DEPT" char(3),
	"SALARY" decimal(9, 2)
);
INSERT INTO "DB2INST1"."EMP" VALUES (10, 'Haas', 'A00', 52750), (20, 'Thompson', 'B01', 41250),
	(30, 'Kwan', 'C01', 38250), (50, 'Geyer', 'E01', 40175) ON CONFLICT DO NOTHING;

-- User-defined functions (the function designer). The client stand-in turns DB2's CREATE FUNCTION
-- into a PostgreSQL SQL function, with a call of SYSIBM.SET_ROUTINE_OPTIONS that keeps its specific
-- name, DB2 text and the declared types of its parameters followed by those of what it returns.
-- SYSCAT.FUNCTIONS: the functions (trigger functions left out), TYPE S scalar, T table; BODY the
-- CREATE FUNCTION statement as DB2 SQL (else PostgreSQL's).
CREATE OR REPLACE VIEW "SYSCAT"."FUNCTIONS" ("FUNCSCHEMA", "FUNCNAME", "SPECIFICNAME", "TYPE", "PARM_COUNT", "BODY", "REMARKS") AS
	SELECT n.nspname::varchar, p.proname::varchar, "SYSIBM"."ROUTINE_SPECIFICNAME"(p.oid), (CASE WHEN p.proretset THEN 'T' ELSE 'S' END)::char(1),
		p.pronargs::integer, coalesce(o."TEXT", pg_get_functiondef(p.oid))::varchar, obj_description(p.oid, 'pg_proc')::varchar
	FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
		LEFT JOIN "SYSIBM"."SYSROUTINEOPTIONS" o ON o."ROUTINEOID" = p.oid
	WHERE p.prokind = 'f' AND p.prorettype <> 'trigger'::regtype AND n.nspname NOT LIKE 'pg\_%' AND n.nspname <> 'information_schema';

-- SYSCAT.FUNCPARMS: the parameters of functions (ROWTYPE P, ORDINAL from 1), the return type of a
-- scalar function (C, ORDINAL 0) and the columns a table function returns (R, ORDINAL from 1); their
-- types as DB2 declared them where the stand-in made the function (else PostgreSQL's, without a
-- length).
CREATE OR REPLACE VIEW "SYSCAT"."FUNCPARMS" ("FUNCSCHEMA", "FUNCNAME", "SPECIFICNAME", "ROWTYPE", "ORDINAL", "PARMNAME", "TYPESCHEMA",
		"TYPENAME", "LENGTH", "SCALE", "REMARKS") AS
	SELECT f."FUNCSCHEMA", f."FUNCNAME", f."SPECIFICNAME",
		(CASE WHEN a.mode = 't' THEN 'R' WHEN a.mode = 'r' THEN 'C' ELSE 'P' END)::char(1),
		(CASE WHEN a.mode = 't' THEN a.position - p.pronargs WHEN a.mode = 'r' THEN 0 ELSE a.position END)::integer,
		coalesce(a.name, '')::varchar, 'SYSIBM'::varchar,
		coalesce(upper(substring(o."PARMTYPES"[a.position] FROM '^\s*([^(]*[^(\s])')), "SYSIBM"."TYPENAME"(t.typname))::varchar,
		coalesce(substring(o."PARMTYPES"[a.position] FROM '\(\s*([0-9]+)')::integer, 0),
		coalesce(substring(o."PARMTYPES"[a.position] FROM ',\s*([0-9]+)')::integer, 0), NULL::varchar
	FROM "SYSCAT"."FUNCTIONS" f JOIN pg_namespace n ON n.nspname = f."FUNCSCHEMA"
		JOIN pg_proc p ON p.pronamespace = n.oid AND p.proname = f."FUNCNAME" AND "SYSIBM"."ROUTINE_SPECIFICNAME"(p.oid) = f."SPECIFICNAME"
		CROSS JOIN LATERAL (SELECT u.typ, u.mode, u.name, u.position::integer
				FROM unnest(coalesce(p.proallargtypes, p.proargtypes::oid[]), p.proargmodes::text[], p.proargnames)
					WITH ORDINALITY AS u(typ, mode, name, position)
			UNION ALL SELECT p.prorettype, 'r', NULL, p.pronargs + 1 WHERE NOT p.proretset) a
		JOIN pg_type t ON t.oid = a.typ
		LEFT JOIN "SYSIBM"."SYSROUTINEOPTIONS" o ON o."ROUTINEOID" = p.oid;

-- SYSIBM.SYSTABLES: the tables and views (TYPE T, V) with their schema (CREATOR), as the function
-- designer's sample queries read them. PostgreSQL keeps no time a table was made: CTIME is null.
CREATE OR REPLACE VIEW "SYSIBM"."SYSTABLES" ("NAME", "CREATOR", "TYPE", "CTIME") AS
	SELECT "TABNAME"::varchar(128), "TABSCHEMA"::varchar(128), "TYPE", NULL::timestamp FROM "SYSCAT"."TABLES";

-- Web service functions (the web service function designer) call DB2's web service consumer
-- functions, which send a SOAP request over HTTP to a service's address with a SOAP action and
-- the request's body, and give back the response: DB2XML.SOAPHTTPNV as VARCHAR, DB2XML.SOAPHTTPNC
-- as a CLOB. These two are plain stand-ins: they send no SOAP request, and calling one says so
-- (an error). DB2XML.XMLVARCHAR and XMLCLOB (the XML Extender's types of an XML text) and
-- EXTRACTVARCHAR and EXTRACTCLOB (the text that a location path finds in one) do their work.
CREATE SCHEMA IF NOT EXISTS "DB2XML";
CREATE OR REPLACE FUNCTION "DB2XML"."SOAPHTTPNV"(endpoint_url text, soap_action text, soap_body text) RETURNS varchar LANGUAGE plpgsql AS $$
BEGIN
	RAISE EXCEPTION 'DB2XML.SOAPHTTPNV is a stand-in: it sends no SOAP request (to %)', endpoint_url;
END $$;
CREATE OR REPLACE FUNCTION "DB2XML"."SOAPHTTPNC"(endpoint_url text, soap_action text, soap_body text) RETURNS "CLOB" LANGUAGE plpgsql AS $$
BEGIN
	RAISE EXCEPTION 'DB2XML.SOAPHTTPNC is a stand-in: it sends no SOAP request (to %)', endpoint_url;
END $$;
CREATE OR REPLACE FUNCTION "DB2XML"."XMLVARCHAR"(doc text) RETURNS varchar LANGUAGE sql AS $$ SELECT doc $$;
CREATE OR REPLACE FUNCTION "DB2XML"."XMLCLOB"(doc text) RETURNS "CLOB" LANGUAGE sql AS $$ SELECT doc $$;
CREATE OR REPLACE FUNCTION "DB2XML"."EXTRACTVARCHAR"(doc text, path text) RETURNS varchar LANGUAGE sql AS $$
	SELECT (xpath('string(' || path || ')', doc::xml))[1]::text $$;
CREATE OR REPLACE FUNCTION "DB2XML"."EXTRACTCLOB"(doc text, path text) RETURNS "CLOB" LANGUAGE sql AS $$
	SELECT (xpath('string(' || path || ')', doc::xml))[1]::text $$;

-- OLE DB table functions (the OLE DB table function designer). DB2 reads the rows of such a
-- function from an OLE DB provider, a Windows service that can't be had here: these are plain
-- stand-ins whose only OLE DB source is this database, named by a connection string whose
-- Data Source, Database, Initial Catalog or Location is its name (SAMPLE). The client stand-in
-- turns CREATE FUNCTION ... LANGUAGE OLEDB into an SQL function over the rowset here, and gives
-- OLEDBListColumns its rowset as PostgreSQL takes it (a quoted name, or a query).
-- OLEDBTESTCONNECT: 1 when the connection string names this database, else 0.
CREATE OR REPLACE FUNCTION public."OLEDBTESTCONNECT"(connect_string text) RETURNS integer LANGUAGE sql STABLE AS $$
	SELECT CASE WHEN EXISTS (SELECT 1 FROM regexp_split_to_table(connect_string, ';') AS p(pair)
			WHERE lower(trim(split_part(pair, '=', 1))) IN ('data source', 'database', 'initial catalog', 'location')
				AND lower(trim(substring(pair FROM position('=' IN pair) + 1))) = lower(current_database()))
		THEN 1 ELSE 0 END
$$;

CREATE OR REPLACE FUNCTION public."OLEDB_SOURCE"(connect_string text) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
	IF public."OLEDBTESTCONNECT"(connect_string) <> 1 THEN
		RAISE EXCEPTION 'OLE DB: the connection string names no source this server reaches: %', connect_string USING ERRCODE = '08001';
	END IF;
END $$;

-- OLEDBListTables: the tables and views of the source (SCHEMA.NAME), as OLE DB lists them to the
-- designer (on Windows it reads them through OLE DB itself); PostgreSQL's and DB2's catalog left out.
CREATE OR REPLACE FUNCTION public."OLEDBLISTTABLES"(connect_string text) RETURNS TABLE ("NAME" varchar) LANGUAGE plpgsql AS $$
BEGIN
	PERFORM public."OLEDB_SOURCE"(connect_string);
	RETURN QUERY SELECT ("TABSCHEMA" || '.' || "TABNAME")::varchar FROM "SYSCAT"."TABLES"
		WHERE "TABSCHEMA" NOT IN ('SYSCAT', 'SYSIBM', 'SYSPROC', 'public');
END $$;

-- OLEDBListColumns: the columns of a rowset (a table or view, or a query), in their order, with
-- their OLE DB type (TYPE), DB2 type (named as SYSCAT.COLUMNS names it, with its length; an XML
-- column, which no OLE DB source has, as the CLOB of its text: DB2TYPE),
-- size (of a decimal its precision), precision and scale. PRECISION is a PostgreSQL keyword, which
-- the client stand-in leaves unquoted: that column is named in lower case.
CREATE OR REPLACE FUNCTION public."OLEDBLISTCOLUMNS"(connect_string text, rowset text) RETURNS TABLE ("NAME" varchar, "TYPE" varchar,
		"DB2TYPE" varchar, "COLUMNSIZE" integer, "precision" integer, "SCALE" integer) LANGUAGE plpgsql AS $$
DECLARE
	shape text := 'oledb_rowset_' || pg_backend_pid();
BEGIN
	PERFORM public."OLEDB_SOURCE"(connect_string);
	EXECUTE format('CREATE TEMPORARY VIEW %I AS %s', shape,
		CASE WHEN rowset ~* '^\s*\(*\s*(SELECT|WITH|VALUES)\M' THEN rowset ELSE 'SELECT * FROM ' || rowset END);
	RETURN QUERY SELECT c.name::varchar, c.oledb::varchar,
			(c.db2 || CASE WHEN c.db2 = 'DECIMAL' THEN '(' || c.size || ',' || c.scale || ')'
				WHEN c.db2 IN ('CHARACTER', 'VARCHAR') THEN '(' || c.size || ')' ELSE '' END)::varchar,
			c.size, (CASE WHEN c.db2 = 'DECIMAL' THEN c.size ELSE 0 END), c.scale
		FROM (SELECT a.attnum, a.attname AS name,
				(CASE t.typname WHEN 'int2' THEN 'DBTYPE_I2' WHEN 'int4' THEN 'DBTYPE_I4' WHEN 'int8' THEN 'DBTYPE_I8'
					WHEN 'float4' THEN 'DBTYPE_R4' WHEN 'float8' THEN 'DBTYPE_R8' WHEN 'numeric' THEN 'DBTYPE_NUMERIC'
					WHEN 'date' THEN 'DBTYPE_DBDATE' WHEN 'time' THEN 'DBTYPE_DBTIME' WHEN 'timestamp' THEN 'DBTYPE_DBTIMESTAMP'
					WHEN 'bytea' THEN 'DBTYPE_BYTES' WHEN 'bool' THEN 'DBTYPE_BOOL' ELSE 'DBTYPE_WSTR' END) AS oledb,
				(CASE t.typname WHEN 'xml' THEN 'CLOB' ELSE "SYSIBM"."TYPENAME"(t.typname) END) AS db2,
				(CASE WHEN t.typname IN ('varchar', 'bpchar') AND a.atttypmod > 0 THEN a.atttypmod - 4
					WHEN t.typname = 'numeric' AND a.atttypmod > 0 THEN ((a.atttypmod - 4) >> 16) & 65535
					WHEN t.typname IN ('text', 'bytea', 'xml', 'CLOB', 'DBCLOB', 'BLOB') THEN 1048576 WHEN t.typname = 'varchar' THEN 32672
					WHEN t.typlen > 0 THEN t.typlen ELSE 0 END)::integer AS size,
				(CASE WHEN t.typname = 'numeric' AND a.atttypmod > 0 THEN (a.atttypmod - 4) & 65535 ELSE 0 END)::integer AS scale
			FROM pg_attribute a JOIN pg_type t ON t.oid = a.atttypid
			WHERE a.attrelid = format('pg_temp.%I', shape)::regclass AND a.attnum > 0) c
		ORDER BY c.attnum;
	EXECUTE format('DROP VIEW %I', shape);
END $$;
