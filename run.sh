#!/usr/bin/env bash
# Enterprise applications: install, build, start the site (PostgreSQL, SQL Server stand-in, Mono FastCGI, nginx), test.
# Usage: bash run.sh start | bash run.sh test
set -euo pipefail
cmd="${1:-start}"
ROOT="$(cd "$(dirname "$0")" && pwd)"
RUN="$ROOT/.run"
PG_PORT=55432
TDS_PORT=51433
FCGI_PORT=59000
WEB_PORT=58080
CSVSQL=/tmp/enterprise_csvsql
PGBIN=/usr/lib/postgresql/15/bin
export WEB_URL="http://127.0.0.1:$WEB_PORT"
export PG_CONN="Host=127.0.0.1;Port=$PG_PORT;Username=postgres;Database=enterprise"
PIDS=()

install() {
  local need=()
  for p in mono-complete mono-fastcgi-server4 nginx postgresql; do
    dpkg -s "$p" >/dev/null 2>&1 || need+=("$p")
  done
  if [ ${#need[@]} -gt 0 ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y "${need[@]}"
  fi
}

build() {
  mkdir -p "$ROOT/src/bin" "$RUN/build"
  if [ -d "$ROOT/stubs/DevExpress" ]; then
    dotnet build "$ROOT/stubs/DevExpress" -c Release -o "$RUN/build/DevExpress" -nologo -v q
    cp "$RUN/build/DevExpress/DevExpress.Web.dll" "$ROOT/src/bin/"
  fi
  if [ -d "$ROOT/stubs/SqlServer" ]; then
    dotnet build "$ROOT/stubs/SqlServer" -c Release -o "$RUN/build/SqlServer" -nologo -v q
  fi
  if [ "$cmd" = test ]; then
    dotnet build "$ROOT/tests" -c Release -nologo -v q
  fi
}

wait_port() {
  for _ in $(seq 1 120); do
    (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
    sleep 0.5
  done
  echo "port $1 did not open" >&2
  return 1
}

stop() {
  for pid in "${PIDS[@]}"; do kill "$pid" 2>/dev/null || true; done
  [ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null || true
  [ -f "$RUN/pg/data/postmaster.pid" ] && su postgres -c "$PGBIN/pg_ctl -D '$RUN/pg/data' -m fast stop" >/dev/null 2>&1 || true
}

start() {
  rm -rf "$RUN/pg" "$RUN/tmp" "$CSVSQL"
  mkdir -p "$RUN/pg" "$RUN/tmp" "$RUN/log" "$ROOT/src/CSVFiles/Upload" "$CSVSQL"
  chown postgres "$RUN/pg"
  chmod 755 "$CSVSQL"
  su postgres -c "$PGBIN/initdb -D '$RUN/pg/data' -A trust -U postgres" >"$RUN/log/initdb.log"
  su postgres -c "$PGBIN/pg_ctl -D '$RUN/pg/data' -o \"-p $PG_PORT -k '$RUN/pg' -c listen_addresses=127.0.0.1 -c DateStyle='ISO, MDY'\" -l '$RUN/pg/server.log' -w start" >/dev/null
  psql -h 127.0.0.1 -p $PG_PORT -U postgres -q -c "create database enterprise"
  for f in schema procedures seed; do
    [ -f "$ROOT/db/$f.sql" ] && psql -h 127.0.0.1 -p $PG_PORT -U postgres -d enterprise -q -v ON_ERROR_STOP=1 -f "$ROOT/db/$f.sql" >/dev/null
  done
  if [ -f "$RUN/build/SqlServer/SqlServer.dll" ]; then
    dotnet "$RUN/build/SqlServer/SqlServer.dll" --port $TDS_PORT --pg "$PG_CONN" >"$RUN/log/sqlserver.log" 2>&1 &
    PIDS+=($!)
    wait_port $TDS_PORT
  fi
  TMPDIR="$RUN/tmp" MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:$FCGI_PORT \
    >"$RUN/log/fastcgi.log" 2>&1 &
  PIDS+=($!)
  wait_port $FCGI_PORT
  cat >"$RUN/nginx.conf" <<NGINX
pid $RUN/nginx.pid;
error_log $RUN/log/nginx_error.log;
events { worker_connections 64; }
http {
  access_log $RUN/log/nginx_access.log;
  client_body_temp_path $RUN/tmp/nginx_body;
  fastcgi_temp_path $RUN/tmp/nginx_fastcgi;
  proxy_temp_path $RUN/tmp/nginx_proxy;
  uwsgi_temp_path $RUN/tmp/nginx_uwsgi;
  scgi_temp_path $RUN/tmp/nginx_scgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$WEB_PORT;
    root $ROOT/src;
    index Login.aspx;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_read_timeout 600;
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
    }
  }
}
NGINX
  nginx -c "$RUN/nginx.conf" -p "$RUN"
  wait_port $WEB_PORT
  curl -s -o /dev/null --max-time 300 "$WEB_URL/Login.aspx" || true
}

trap stop EXIT
trap "exit 130" INT TERM
install
build
start
if [ "$cmd" = test ]; then
  dotnet test "$ROOT/tests" -c Release --no-build -nologo
else
  echo "Sign in at $WEB_URL/Login.aspx (Ctrl-C stops)"
  wait "${PIDS[@]}"
fi
