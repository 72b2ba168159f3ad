#!/bin/bash
# Starts the web parts on 127.0.0.1: Debian's fastcgi-mono-server4 behind nginx, and the stand-ins.
# Settings (environment): PORT (nginx, default 8080), FASTCGI_PORT (default 9000),
# SQLSERVER_PORT (the SQL Server stand-in, default 14330; the setup rows in 004's data name it).
# Ctrl-C stops everything it started.
set -eu
cd "$(dirname "$0")"
ROOT=$(pwd)
PORT=${PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9000}
SQLSERVER_PORT=${SQLSERVER_PORT:-14330}
RUN=$ROOT/run
mkdir -p "$RUN/logs" "$RUN/tmp"
export MONO_IOMAP=all

APPS="/:$ROOT/004_ObraTra/src"
APPS="$APPS,/WebAPI:$ROOT/003_AccessManagerWebAPI/src"
APPS="$APPS,/AMWebService:$ROOT/005_AMWebService/src"
APPS="$APPS,/SLApps:$ROOT/002_AccessManagerSLAppsWeb/src"
APPS="$APPS,/RFIDWebService:$ROOT/stubs/RFIDWebService/src"

# The common folder (CommonApplicationData is /usr/share under Mono): the RFID pages read the
# RFID service's URL from rfidWsUrl.txt there (spelt BelsaNix, as RFID/WebService.cs does); it points at the stand-in served above.
COMMON=/usr/share/BelsaNix/AccessManager
mkdir -p "$COMMON"
echo "http://127.0.0.1:$PORT/RFIDWebService/RFIDService.asmx" > "$COMMON/rfidWsUrl.txt"

cat > "$RUN/nginx.conf" <<CONF
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/logs/nginx-error.log;
events { worker_connections 256; }
http {
  access_log $RUN/logs/nginx-access.log;
  client_body_temp_path $RUN/tmp/body;
  fastcgi_temp_path $RUN/tmp/fastcgi;
  proxy_temp_path $RUN/tmp/proxy;
  uwsgi_temp_path $RUN/tmp/uwsgi;
  scgi_temp_path $RUN/tmp/scgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$PORT;
    location / {
      fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
      fastcgi_index Default.aspx;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_read_timeout 300;
    }
  }
}
CONF

# The one SQLite file of the data layer (every part's web.config names run/AccessManager.db),
# made from the schema on the first start, and the SQL Server stand-in over it.
DB=$RUN/AccessManager.db
[ -s "$DB" ] || sqlite3 "$DB" < AccessManagerCore/Schema/AccessManager.sql

pids=()
stop() {
  trap - INT TERM EXIT
  nginx -c "$RUN/nginx.conf" -s stop 2>/dev/null || true
  for p in "${pids[@]}"; do kill "$p" 2>/dev/null || true; done
  wait 2>/dev/null || true
}
trap stop INT TERM EXIT

mono stubs/SqlServerStandIn/bin/Debug/net48/SqlServerStandIn.exe "$DB" "$SQLSERVER_PORT" &
pids+=($!)
fastcgi-mono-server4 --applications="$APPS" --socket=tcp:127.0.0.1:$FASTCGI_PORT \
  --logfile="$RUN/logs/fastcgi.log" --loglevels=Standard &
pids+=($!)
nginx -c "$RUN/nginx.conf" -g 'daemon off;' &
pids+=($!)
echo "Serving on http://127.0.0.1:$PORT/ (Ctrl-C stops)"
wait -n "${pids[@]}"
