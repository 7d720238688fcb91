#!/usr/bin/env bash
# Runs the start with what it needs from stubs/: the remote settings server on this machine, pointed
# at by CONFIG_EXAMPLE_HOST, and a PlayerPrefs file that stays between runs.
# Usage: bash example/run.sh [frames]
set -eu
cd "$(dirname "$0")/.."
port=$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
python3 -m http.server "$port" --bind 127.0.0.1 --directory stubs/remote >/dev/null 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for i in $(seq 50); do (echo >/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.1; done
export CONFIG_EXAMPLE_HOST="127.0.0.1:$port"
export PLAYERPREFS_FILE="${PLAYERPREFS_FILE:-$HOME/.local/share/game/playerprefs.txt}"
dotnet run --project example -- "$@"
