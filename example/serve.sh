#!/usr/bin/env bash
# Builds WebRep.dll into example/bin/ and serves this folder at http://127.0.0.1:$PORT/Default.aspx
# (PORT 8080 by default) through fastcgi-mono-server4 on 127.0.0.1:$FCGI_PORT (9000) behind nginx.
# Ctrl+C, or a kill of this script's process id, stops both.
set -e
cd "$(dirname "$0")"
dotnet build ../src -c Release -o bin
run=$(mktemp -d)
fcgi=${FCGI_PORT:-9000}
sed -e "s|PREFIX|$run|g; s|FCGIPORT|$fcgi|; s|PORT|${PORT:-8080}|; s|ROOT|$PWD|" nginx.conf > "$run/nginx.conf"
fastcgi-mono-server4 /applications=/:"$PWD" /socket=tcp:127.0.0.1:$fcgi &
mono=$!
nginx -c "$run/nginx.conf" -e "$run/error.log" &
nginx=$!
trap 'kill $mono $nginx; wait; rm -rf "$run"' EXIT
trap 'exit' INT TERM
wait
