#!/usr/bin/env bash
# ./run.sh [data file]: starts stubs/api, waits until it answers, runs the app in stubs/phone, stops the server after.
set -e
cd "$(dirname "$0")"
dotnet build calretia.slnx >/dev/null
dotnet stubs/api/bin/Debug/net10.0/api.dll "$@" >/dev/null &
server=$!
trap 'kill $server' EXIT
until curl -s http://127.0.0.1:5080/api/history >/dev/null; do kill -0 $server; sleep 0.5; done
dotnet stubs/phone/bin/Debug/net10.0/phone.dll http://127.0.0.1:5080
