#!/bin/bash
# Builds everything and runs all tests: builds the solution, starts the program (scripts/start.sh),
# starts Xvfb for the installer's WinForms test, runs dotnet test, then stops what it started.
# The exit code is the tests' exit code.
REPO="$(cd "$(dirname "$0")/.." && pwd)"
RUN="$REPO/run"
cd "$REPO"

dotnet build Integration.sln || exit $?

XVFB_PID=""
cleanup() {
    [ -n "$XVFB_PID" ] && kill "$XVFB_PID" 2>/dev/null
    bash "$REPO/scripts/stop.sh"
}
trap cleanup EXIT

bash "$REPO/scripts/start.sh" || exit $?

# a free X display
N=99
while [ -e "/tmp/.X$N-lock" ] || [ -e "/tmp/.X11-unix/X$N" ]; do N=$((N + 1)); done
Xvfb ":$N" -nolisten tcp -screen 0 1024x768x24 >"$RUN/xvfb.log" 2>&1 &
XVFB_PID=$!
for i in $(seq 1 50); do [ -e "/tmp/.X11-unix/X$N" ] && break; sleep 0.2; done
export DISPLAY=":$N"

export MONO_IOMAP=all
dotnet test Integration.sln --no-build
RC=$?
exit $RC
