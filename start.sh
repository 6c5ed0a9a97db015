#!/usr/bin/env bash
# Starts the app on the phone host (stubs/AndroidHost) with its stand-in servers: builds once, runs the
# dispatch server and the geocoder on free loopback ports (their output, with the SMS codes, goes to this
# terminal), points the app at them and stops them when the host ends.
#   ARTIFACTS   build output folder (default: artifacts/ under the repo)
#   TAXI_DATA_DIR   the phone's files and the dispatch server's dispatch-server.json (default:
#                   artifacts/phone-data; delete it for a fresh phone and server)
#   DRIVER_DELAY, STATUS_STEP   seconds before a car takes an order, and per later stage (45, 15)
set -euo pipefail
root="$(cd "$(dirname "$0")" && pwd)"
art="${ARTIFACTS:-$root/artifacts}"

echo "Building..." >&2
out=$(dotnet build "$root/Taxi.sln" --artifacts-path "$art" -nologo 2>&1) || { echo "$out" >&2; exit 1; }

free_port() {
    local port
    while :; do
        port=$((20000 + RANDOM % 40000))
        (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null || { echo "$port"; return; }
    done
}

dispatch_port=$(free_port)
geocoder_port=$(free_port)
export TAXI_DATA_DIR="${TAXI_DATA_DIR:-$art/phone-data}"
dotnet "$art/bin/DispatchServer/debug/DispatchServer.dll" "$dispatch_port" "${DRIVER_DELAY:-45}" "${STATUS_STEP:-15}" "$TAXI_DATA_DIR/dispatch-server.json" &
dispatch=$!
dotnet "$art/bin/Geocoder/debug/Geocoder.dll" "$geocoder_port" &
geocoder=$!
trap 'kill "$dispatch" "$geocoder" 2>/dev/null; wait 2>/dev/null' EXIT

export TAXI_DISPATCH_URL="http://127.0.0.1:$dispatch_port/api/"
export TAXI_GEOCODER_URL="http://127.0.0.1:$geocoder_port/1.x/"
for port in "$dispatch_port" "$geocoder_port"; do
    for _ in $(seq 50); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.1; done
done
dotnet "$art/bin/AndroidHost/debug/AndroidHost.dll"
