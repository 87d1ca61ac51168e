#!/usr/bin/env bash
# The project's one test command: installs what is missing (Debian 12 with the .NET SDK),
# starts PostgreSQL and the SQL Server stand-in, loads EVNOTRA/sql/, builds and runs every test,
# then stops what it started.
set -euo pipefail
cd "$(dirname "$0")/.."
DB=evnotra
. scripts/common.sh

psql_pg -d postgres -c "drop database if exists $DB"
load_db $DB
dotnet build EVNOTRA.slnx
start_tds "${EVNOTRA_TDS_PORT:-14330}"
# the example site on 127.0.0.1:8088 (ExampleSiteUrl in the tests' App.config)
start_site "${EVNOTRA_SITE_PORT:-8088}"

set +e
MONO_IOMAP=all dotnet test EVNOTRA.slnx --no-build 2>&1 | tee .run/test.log
rc=${PIPESTATUS[0]}
awk '/(Passed|Failed)! +-/ { gsub(",", ""); for (i = 1; i < NF; i++) { if ($i == "Passed:") p += $(i+1); if ($i == "Failed:") f += $(i+1) } }
  END { print "tests: " p+0 " passed, " f+0 " failed" }' .run/test.log
exit $rc
