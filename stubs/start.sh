#!/bin/sh
# Starts the API stand-in (stubs/server) on a free loopback port, runs NorvaLia.WM6 under the
# current DISPLAY with http_proxy pointing at it, and stops the server when the program ends.
# The server's log (every request, the startup check's imei and imsi among them) goes to stderr.
here=$(cd "$(dirname "$0")" && pwd)
portfile=$(mktemp)
python3 "$here/server/server.py" > "$portfile" &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$portfile"' EXIT
while [ ! -s "$portfile" ]; do
    kill -0 $server 2>/dev/null || exit 1
    sleep 0.1
done
http_proxy="http://127.0.0.1:$(cat "$portfile")" mono "$here/../src/bin/Release/net48/NorvaLia.WM6.exe" "$@"
