# Sourced by scripts/test.sh and scripts/start.sh: serves the example site 001_EVNOTRA/site on 127.0.0.1:$1
# with Debian's Mono ASP.NET server (fastcgi-mono-server4, on port $1+1000) behind nginx, in the background.
# Needs the built 001_EVNOTRA (copied into the site's bin/) and a .run folder; sets site_pid and nginx_pid.
start_site() {
  local port=$1 site="$ROOT/001_EVNOTRA/site" p i
  mkdir -p "$site/bin" "$ROOT/.run"
  cp 001_EVNOTRA/bin/Debug/net48/*.dll "$site/bin/"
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
