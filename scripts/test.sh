#!/usr/bin/env bash
# The project's one test command: installs what is missing (Debian 12 with the .NET SDK),
# starts PostgreSQL and the SQL Server stand-in, loads 001_EVNOTRA/sql/, builds and runs every test,
# then stops what it started.
set -euo pipefail
cd "$(dirname "$0")/.."
ROOT=$(pwd)
PORT=${EVNOTRA_TDS_PORT:-14330}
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
  [ -n "$tds_pid" ] && kill "$tds_pid" 2>/dev/null || true
  [ -n "$nginx_pid" ] && kill "$nginx_pid" 2>/dev/null || true
  [ -n "$site_pid" ] && kill "$site_pid" 2>/dev/null || true
  [ -n "$started_pg" ] && $SUDO pg_ctlcluster 15 main stop || true
}
trap cleanup EXIT

AS_PG="runuser -u postgres --"; [ -z "$SUDO" ] || AS_PG="sudo -u postgres"
psql_pg() { $AS_PG psql -v ON_ERROR_STOP=1 -q "$@"; }
psql_pg -d postgres -c "drop database if exists $DB" \
  -c "do \$\$ begin if not exists (select from pg_roles where rolname='evnotra') then create role evnotra login password 'evnotra'; end if; end \$\$" \
  -c "create database $DB owner evnotra"
psql_pg -d $DB -c "create extension if not exists citext"
for f in 001_EVNOTRA/sql/*.sql; do
  [ -e "$f" ] || continue
  PGPASSWORD=evnotra psql -h 127.0.0.1 -U evnotra -d $DB -v ON_ERROR_STOP=1 -q -f "$f"
done

dotnet build EVNOTRA.slnx
if [ -f stubs/TdsServer/TdsServer.csproj ]; then
  mkdir -p .run
  dotnet build stubs/TdsServer/TdsServer.csproj -c Release -o .run/tds
  dotnet .run/tds/TdsServer.dll "$PORT" "Host=127.0.0.1;Username=evnotra;Password=evnotra" > .run/tds.log 2>&1 &
  tds_pid=$!
  for i in $(seq 50); do grep -q listening .run/tds.log && break; sleep 0.2; done
fi

# the example site on 127.0.0.1:8088 (ExampleSiteUrl in the tests' App.config)
. scripts/site.sh
start_site "${EVNOTRA_SITE_PORT:-8088}"

mkdir -p .run
set +e
MONO_IOMAP=all dotnet test EVNOTRA.slnx --no-build 2>&1 | tee .run/test.log
rc=${PIPESTATUS[0]}
awk '/(Passed|Failed)! +-/ { gsub(",", ""); for (i = 1; i < NF; i++) { if ($i == "Passed:") p += $(i+1); if ($i == "Failed:") f += $(i+1) } }
  END { print "tests: " p+0 " passed, " f+0 " failed" }' .run/test.log
exit $rc
