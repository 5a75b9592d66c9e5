#!/bin/bash
# Stops what scripts/start.sh started (pid files under run/).
REPO="$(cd "$(dirname "$0")/.." && pwd)"
RUN="$REPO/run"

# Stops the process whose id is in the pid file $1 if its command line holds $2.
stop_pid() {
    local pid
    [ -f "$1" ] || return 0
    pid="$(cat "$1")"
    if [ -n "$pid" ] && grep -q "$2" "/proc/$pid/cmdline" 2>/dev/null; then
        kill "$pid" 2>/dev/null || true
        for i in $(seq 1 100); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
    fi
    rm -f "$1"
}

stop_pid "$RUN/nginx.pid" nginx
stop_pid "$RUN/fastcgi.pid" fastcgi-mono-server4
stop_pid "$RUN/commserver.pid" CommServer
stop_pid "$RUN/mariadb.pid" mariadbd
