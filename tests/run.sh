#!/usr/bin/env bash
# Serves the example page with example/serve.sh on 127.0.0.1:$PORT (8080 by default), runs the
# tests against it, then stops the host by its process id.
set -e
cd "$(dirname "$0")/.."
export PORT=${PORT:-8080}
bash example/serve.sh & host=$!
trap 'kill $host; wait $host || true' EXIT
for i in $(seq 180); do
	kill -0 $host
	curl -sfo /dev/null "http://127.0.0.1:$PORT/Default.aspx" && break
	sleep 1
done
WEBREP_URL=http://127.0.0.1:$PORT dotnet test tests
