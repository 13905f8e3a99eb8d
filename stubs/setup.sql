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
