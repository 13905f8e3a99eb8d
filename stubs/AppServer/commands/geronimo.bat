#!/bin/sh
# Stand-in for the application server's start command (see stubs/AppServer/AppServer.cs): starts
# the server stand-in in the background unless it runs, and returns once it listens.
home="$(cd "$(dirname "$0")/.." && pwd)"
pid="$home/var/server.pid"
if [ -f "$pid" ] && kill -0 "$(cat "$pid")" 2>/dev/null; then
	exit 0
fi
mkdir -p "$home/var" "$home/deploy" "$home/webapps"
rm -f "$pid"
nohup mono "$home/../AppServer.exe" "$home" >"$home/var/server.log" 2>&1 </dev/null &
i=0
while [ ! -f "$pid" ] && [ $i -lt 200 ]; do
	sleep 0.1
	i=$((i + 1))
done
[ -f "$pid" ] || { cat "$home/var/server.log" >&2; exit 1; }
