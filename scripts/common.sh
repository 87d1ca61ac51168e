# Sourced by scripts/test.sh and scripts/start.sh (from the project root, with `set -euo pipefail`): the steps both
# share. Installs what is missing, starts PostgreSQL, and gives load_db, start_tds and start_site; the EXIT trap
# stops what was started.
ROOT=$(pwd)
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

AS_PG="runuser -u postgres --"; [ -z "$SUDO" ] || AS_PG="sudo -u postgres"
psql_pg() { $AS_PG psql -v ON_ERROR_STOP=1 -q "$@"; }

# Creates the database $1 owned by evnotra and loads EVNOTRA/sql/ into it.
load_db() {
  local f
  psql_pg -d postgres \
    -c "do \$\$ begin if not exists (select from pg_roles where rolname='evnotra') then create role evnotra login password 'evnotra'; end if; end \$\$" \
    -c "create database $1 owner evnotra"
  psql_pg -d "$1" -c "create extension if not exists citext"
  for f in EVNOTRA/sql/*.sql; do
    PGPASSWORD=evnotra psql -h 127.0.0.1 -U evnotra -d "$1" -v ON_ERROR_STOP=1 -q -f "$f"
  done
}

# Builds the SQL Server stand-in and starts it on 127.0.0.1:$1 in the background; sets tds_pid.
start_tds() {
  local i
  mkdir -p .run
  dotnet build stubs/TdsServer/TdsServer.csproj -c Release -o .run/tds
  dotnet .run/tds/TdsServer.dll "$1" "Host=127.0.0.1;Username=evnotra;Password=evnotra" > .run/tds.log 2>&1 &
  tds_pid=$!
  for i in $(seq 50); do grep -q listening .run/tds.log && break; sleep 0.2; done
}

# Serves the example site EVNOTRA/site on 127.0.0.1:$1 with Debian's Mono ASP.NET server
# (fastcgi-mono-server4, on port $1+1000) behind nginx, in the background. Needs the built EVNOTRA
# (copied into the site's bin/); sets site_pid and nginx_pid.
start_site() {
  local port=$1 site="$ROOT/EVNOTRA/site" p i
  mkdir -p "$site/bin" "$ROOT/.run"
  cp EVNOTRA/bin/Debug/net48/*.dll "$site/bin/"
  cat > "$ROOT/.run/nginx.conf" <<CONF
daemon off;
pid $ROOT/.run/nginx.pid;
error_log stderr;
events {}
http {
  access_log off;
  server {
    listen 127.0.0.1:$port;
    root $site;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_buffering off;
      fastcgi_pass 127.0.0.1:$((port + 1000));
    }
  }
}
CONF
  MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$((port + 1000)) > "$ROOT/.run/site.log" 2>&1 &
  site_pid=$!
  nginx -c "$ROOT/.run/nginx.conf" > "$ROOT/.run/nginx.log" 2>&1 &
  nginx_pid=$!
  for p in $port $((port + 1000)); do
    for i in $(seq 50); do (echo > /dev/tcp/127.0.0.1/$p) 2>/dev/null && break; sleep 0.2; done
  done
}
