#!/usr/bin/env bash
# Stand-in for the DB2 database server: starts PostgreSQL 15 on 127.0.0.1.
# Idempotent: initialises a cluster once, starts it if it is not running, and does nothing if a
# server already answers on the port.
#   DB_PORT  port to listen on (default 50432)
#   DB_DATA  data directory (default $HOME/.landanex-pg; when run as root, whose home the
#            postgres user cannot enter, the default is <postgres home>/landanex-pg)
# At first init it creates the login/superuser role db2inst1 (password db2inst1) and the database
# sample (DB2 name SAMPLE), and loads setup.sql into it. setup.sql is re-runnable: it is loaded
# again on a start whenever it changed since the last load.
set -euo pipefail

PGBIN=/usr/lib/postgresql/15/bin
PORT="${DB_PORT:-50432}"
HERE="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
SETUP="$HERE/setup.sql"

if [ "$(id -u)" = 0 ]; then
	PGHOME="$(getent passwd postgres | cut -d: -f6)"
	DATA="${DB_DATA:-$PGHOME/landanex-pg}"
	as_pg() { runuser -u postgres -- "$@"; }
else
	DATA="${DB_DATA:-$HOME/.landanex-pg}"
	as_pg() { "$@"; }
fi

if "$PGBIN/pg_isready" -q -h 127.0.0.1 -p "$PORT"; then
	echo "db: already running on 127.0.0.1:$PORT"
	exit 0
fi

# psql as the bootstrap superuser over the socket in the data dir (trust, local only).
pg_sql() { as_pg "$PGBIN/psql" -X -q -v ON_ERROR_STOP=1 -h "$DATA" -p "$PORT" -U postgres "$@"; }

if [ ! -f "$DATA/PG_VERSION" ]; then
	mkdir -p "$DATA"
	if [ "$(id -u)" = 0 ]; then chown postgres:postgres "$DATA"; fi
	chmod 700 "$DATA"
	out="$(as_pg "$PGBIN/initdb" -D "$DATA" -U postgres -E UTF8 --locale=C.UTF-8 2>&1)" \
		|| { echo "$out" >&2; exit 1; }
	cat >"$DATA/pg_hba.conf" <<'EOF'
# landanex: socket (in the data dir) trusted, TCP on 127.0.0.1 only, password (md5) checked
local all all              trust
host  all all 127.0.0.1/32 md5
EOF
	if [ "$(id -u)" = 0 ]; then chown postgres:postgres "$DATA/pg_hba.conf"; fi
fi

# A pid file left by a server that is gone (machine handed back after a stop) blocks the start.
if [ -f "$DATA/postmaster.pid" ] && ! as_pg "$PGBIN/pg_ctl" -D "$DATA" status >/dev/null 2>&1; then
	rm -f "$DATA/postmaster.pid"
fi

as_pg "$PGBIN/pg_ctl" -D "$DATA" -l "$DATA/server.log" -w -t 60 \
	-o "-c listen_addresses=127.0.0.1 -p $PORT -c unix_socket_directories='$DATA'" start >/dev/null \
	|| { tail -n 20 "$DATA/server.log" >&2; exit 1; }

if [ ! -f "$DATA/landanex-ready" ]; then
	pg_sql -d postgres <<'EOF'
DO $$ BEGIN
	IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'db2inst1') THEN
		CREATE ROLE db2inst1 LOGIN SUPERUSER PASSWORD 'db2inst1';
	END IF;
END $$;
SELECT 'CREATE DATABASE sample OWNER db2inst1' WHERE NOT EXISTS (SELECT 1 FROM pg_database WHERE datname = 'sample')
\gexec
EOF
	as_pg touch "$DATA/landanex-ready"
fi

# setup.sql is loaded at first init, and again when it changed since the last load.
SUM="$(sha256sum "$SETUP" | cut -d' ' -f1)"
if [ "$(cat "$DATA/setup.sha256" 2>/dev/null || true)" != "$SUM" ]; then
	as_pg "$PGBIN/psql" -X -q -v ON_ERROR_STOP=1 -h "$DATA" -p "$PORT" -U db2inst1 -d sample -f - <"$SETUP" >/dev/null
	echo "$SUM" | as_pg tee "$DATA/setup.sha256" >/dev/null
fi

echo "db: PostgreSQL on 127.0.0.1:$PORT (database sample, user db2inst1), data in $DATA"
