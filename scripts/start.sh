#!/usr/bin/env bash
# The start command: installs what is missing (Debian 12 with the .NET SDK), starts PostgreSQL, loads
# EVNOTRA/sql/ into the database evnotra when it does not exist yet, builds, starts the SQL Server
# stand-in on 127.0.0.1:14330 and serves the example site EVNOTRA/site on http://127.0.0.1:8088/
# until Ctrl-C, then stops what it started.
set -euo pipefail
cd "$(dirname "$0")/.."
PORT=${EVNOTRA_SITE_PORT:-8088}
DB=evnotra
. scripts/common.sh
trap "exit 130" INT TERM

if [ -z "$(psql_pg -d postgres -tA -c "select 1 from pg_database where datname='$DB'")" ]; then
  load_db $DB
fi
dotnet build EVNOTRA/EVNOTRA.csproj
start_tds 14330
start_site "$PORT"
echo "serving http://127.0.0.1:$PORT/docs/1.htm (send the cookie User=UserId=1); Ctrl-C stops"
wait "$site_pid"
