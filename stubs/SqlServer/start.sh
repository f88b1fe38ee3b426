#!/bin/bash
# SQL Server stand-in: starts the machine's PostgreSQL, creates the login and database that the
# Settings.ini given (default: the add-in's) names, and loads T-SQL's '+', the add-in's schema and
# the SQL files given after the Settings.ini.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
ini="${1:-$here/../../DocitOutlookAddIn/Settings.ini}"
more=(); for sql in "${@:2}"; do more+=(-f "$sql"); done
value() { sed -n "s/^$1 *= *//p" "$ini" | tr -d '\r' | head -n 1; }
user="$(value UserName)"; password="$(value Password)"; database="$(value DataBaseName)"
# A machine stopped with the server running leaves its pid and lock files, whose PID may be another process's now.
if ! pg_isready -q; then
  rm -f /var/lib/postgresql/15/main/postmaster.pid /var/run/postgresql/.s.PGSQL.5432.lock
  pg_ctlcluster 15 main start
fi
runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 -v u="$user" -v p="$password" -v d="$database" <<'SQL'
SELECT format('CREATE ROLE %I LOGIN PASSWORD %L', :'u', :'p') WHERE NOT EXISTS (SELECT FROM pg_roles WHERE rolname = :'u')\gexec
SELECT format('CREATE DATABASE %I OWNER %I ENCODING UTF8 TEMPLATE template0', :'d', :'u') WHERE NOT EXISTS (SELECT FROM pg_database WHERE datname = :'d')\gexec
SQL
PGOPTIONS="-c client_min_messages=warning" PGPASSWORD="$password" psql -q -v ON_ERROR_STOP=1 -h localhost -U "$user" -d "$database" \
  -f "$here/tsql.sql" -f "$here/../../DocitOutlookAddIn/Schema.sql" "${more[@]}"
