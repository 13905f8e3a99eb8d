#!/bin/sh
# Stand-in for the application server's stop command: stops the server stand-in if it runs.
home="$(cd "$(dirname "$0")/.." && pwd)"
pid="$home/var/server.pid"
[ -f "$pid" ] || exit 0
p="$(cat "$pid")"
kill "$p" 2>/dev/null
i=0
while kill -0 "$p" 2>/dev/null && [ $i -lt 100 ]; do
	sleep 0.1
	i=$((i + 1))
done
rm -f "$pid"
