#!/bin/bash
# Starts the program: MariaDB with the schema, the communication-server stand-in and the site
# (fastcgi-mono-server4 behind nginx) on http://127.0.0.1:8080/. All state goes under run/.
# Expects the solution built (dotnet build Integration.sln). Safe to run again: it restarts.
set -e
REPO="$(cd "$(dirname "$0")/.." && pwd)"
RUN="$REPO/run"
SITE="$REPO/005_IntegrationInterface/src"
mkdir -p "$RUN"

# Stops the process whose id is in the pid file $1 if its command line holds $2.
stop_pid() {
    local pid
    [ -f "$1" ] || return 0
    pid="$(cat "$1")"
    if [ -n "$pid" ] && grep -q "$2" "/proc/$pid/cmdline" 2>/dev/null; then
        kill "$pid" 2>/dev/null || true
        for i in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
    fi
    rm -f "$1"
}

db_up() { mariadb-admin --protocol=tcp -h 127.0.0.1 -P 3306 -u root ping >/dev/null 2>&1; }

# (a) MariaDB, unless one already answers on 127.0.0.1:3306
if ! db_up; then
    if [ ! -d "$RUN/db/mysql" ]; then
        mariadb-install-db --user=root --datadir="$RUN/db" --auth-root-authentication-method=normal >"$RUN/mariadb-install.log" 2>&1
    fi
    nohup mariadbd --user=root --datadir="$RUN/db" --socket="$RUN/db/sock" --port=3306 --bind-address=127.0.0.1 \
        >"$RUN/mariadb.log" 2>&1 &
    echo $! >"$RUN/mariadb.pid"
    for i in $(seq 1 120); do db_up && break; sleep 0.5; done
    db_up || { echo "MariaDB did not start, see $RUN/mariadb.log" >&2; exit 1; }
fi

# (b) a fresh database with the schema
SQL="$SITE/Resource/db.sql"
mariadb --protocol=tcp -h 127.0.0.1 -P 3306 -u root \
    -e "DROP DATABASE IF EXISTS integration; CREATE DATABASE integration CHARACTER SET utf8mb4;"
mariadb --protocol=tcp -h 127.0.0.1 -P 3306 -u root integration <"$SQL"

# (c) the communication/parking server stand-in
stop_pid "$RUN/commserver.pid" CommServer
COMM="$REPO/stubs/CommServer/bin/Debug/net48/CommServer.exe"
if [ -f "$COMM" ]; then
    nohup mono "$COMM" "$SITE/Web.config" "$RUN/commserver.log" >"$RUN/commserver.out" 2>&1 &
    echo $! >"$RUN/commserver.pid"
    # wait until it listens on Port and Park_Port (Web.config)
    for port in 9100 9101; do
        for i in $(seq 1 50); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.2; done
    done
fi

# (d) the site: fastcgi-mono-server4 on 127.0.0.1:9001 behind nginx on 127.0.0.1:8080
stop_pid "$RUN/nginx.pid" nginx
stop_pid "$RUN/fastcgi.pid" fastcgi-mono-server4
MONO_IOMAP=all nohup fastcgi-mono-server4 "/applications=/:$SITE/" /socket=tcp:127.0.0.1:9001 \
    >"$RUN/fastcgi.log" 2>&1 &
echo $! >"$RUN/fastcgi.pid"

mkdir -p "$RUN/nginx-temp"
cat >"$RUN/nginx.conf" <<CONF
user root;
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 256; }
http {
    access_log $RUN/nginx-access.log;
    client_body_temp_path $RUN/nginx-temp/body;
    fastcgi_temp_path $RUN/nginx-temp/fastcgi;
    proxy_temp_path $RUN/nginx-temp/proxy;
    uwsgi_temp_path $RUN/nginx-temp/uwsgi;
    scgi_temp_path $RUN/nginx-temp/scgi;
    client_max_body_size 20m;
    server {
        listen 127.0.0.1:8080;
        location / {
            root $SITE;
            fastcgi_pass 127.0.0.1:9001;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
nginx -p "$RUN" -e "$RUN/nginx-error.log" -c "$RUN/nginx.conf"

# wait until the site answers (nginx says 502 until the mono server is up)
site_up() {
    local line
    exec 3<>/dev/tcp/127.0.0.1/8080 || return 1
    printf 'GET / HTTP/1.0\r\nHost: 127.0.0.1\r\n\r\n' >&3
    read -t 60 -r line <&3 || line=""
    exec 3<&-
    case "$line" in HTTP/*" 502 "*|HTTP/*" 504 "*|"") return 1;; HTTP/*) return 0;; esac
    return 1
}
for i in $(seq 1 120); do site_up 2>/dev/null && break; sleep 0.5; done
site_up 2>/dev/null || { echo "The site did not answer, see $RUN/fastcgi.log and $RUN/nginx-error.log" >&2; exit 1; }

# (e)
echo "Site: http://127.0.0.1:8080/  (e.g. http://127.0.0.1:8080/WebService/ParkWS.asmx)"
