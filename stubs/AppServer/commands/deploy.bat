#!/bin/sh
# Stand-in for the application server's deploy command: deploy.bat --user U --password P deploy
# <archive> copies the archive into the server's deploy folder (the path's backslashes read as
# this system's separators), where the running server stand-in serves it.
home="$(cd "$(dirname "$0")/.." && pwd)"
for archive; do :; done
archive="$(printf '%s' "$archive" | tr '\\' '/')"
mkdir -p "$home/deploy"
cp "$archive" "$home/deploy/"
