#!/usr/bin/env bash
# The start command: installs what is missing (Debian 12 with the .NET SDK), starts PostgreSQL, loads
# 001_EVNOTRA/sql/ into the database evnotra when it does not exist yet, builds, starts the SQL Server
# stand-in on 127.0.0.1:14330 and serves the example site 001_EVNOTRA/site on http://127.0.0.1:8088/
# until Ctrl-C, then stops what it started.
set -euo pipefail
cd "$(dirname "$0")/.."
ROOT=$(pwd)
PORT=${EVNOTRA_SITE_PORT:-8088}
DB=evnotra
SUDO=; [ "$(id -u)" = 0 ] || SUDO=sudo

need=
command -v mono >/dev/null || need="$need mono-complete"
command -v fastcgi-mono-server4 >/dev/null || need="$need mono-fastcgi-server4"
command -v nginx >/dev/null || need="$need nginx-light"
[ -x /usr/lib/postgresql/15/bin/postgres ] || need="$need postgresql"
[ -e /usr/share/postgresql/15/extension/citext.control ] || need="$need postgresql-contrib"
if [ -n "$need" ]; then
  $SUDO apt-get update -q
  DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -q $need
fi

started_pg=
if ! pg_lsclusters -h | awk '$1==15 && $2=="main" && $4=="online"' | grep -q .; then
  $SUDO pg_ctlcluster 15 main start; started_pg=1
fi
tds_pid=; site_pid=; nginx_pid=
cleanup() {
  [ -n "$nginx_pid" ] && kill "$nginx_pid" 2>/dev/null || true
  [ -n "$site_pid" ] && kill "$site_pid" 2>/dev/null || true
  [ -n "$tds_pid" ] && kill "$tds_pid" 2>/dev/null || true
  [ -n "$started_pg" ] && $SUDO pg_ctlcluster 15 main stop || true
}
trap cleanup EXIT
trap "exit 130" INT TERM

AS_PG="runuser -u postgres --"; [ -z "$SUDO" ] || AS_PG="sudo -u postgres"
psql_pg() { $AS_PG psql -v ON_ERROR_STOP=1 -q "$@"; }
if [ -z "$(psql_pg -d postgres -tA -c "select 1 from pg_database where datname='$DB'")" ]; then
  psql_pg -d postgres \
    -c "do \$\$ begin if not exists (select from pg_roles where rolname='evnotra') then create role evnotra login password 'evnotra'; end if; end \$\$" \
    -c "create database $DB owner evnotra"
  psql_pg -d $DB -c "create extension if not exists citext"
  for f in 001_EVNOTRA/sql/*.sql; do
    PGPASSWORD=evnotra psql -h 127.0.0.1 -U evnotra -d $DB -v ON_ERROR_STOP=1 -q -f "$f"
  done
fi

dotnet build 001_EVNOTRA/EVNOTRA.csproj
mkdir -p .run
dotnet build stubs/TdsServer/TdsServer.csproj -c Release -o .run/tds
dotnet .run/tds/TdsServer.dll 14330 "Host=127.0.0.1;Username=evnotra;Password=evnotra" > .run/tds.log 2>&1 &
tds_pid=$!
for i in $(seq 50); do grep -q listening .run/tds.log && break; sleep 0.2; done

. scripts/site.sh
start_site "$PORT"
echo "serving http://127.0.0.1:$PORT/docs/1.htm (send the cookie User=UserId=1); Ctrl-C stops"
wait "$site_pid"
