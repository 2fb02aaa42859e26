#!/usr/bin/env bash
# Builds everything, starts the SQL Server stand-in (stubs/SqlServer) on a fresh data folder
# when nothing listens on its port, and runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
PORT=1433

dotnet build stubs/SqlServer/SqlServer.csproj -c Release -v q -nologo
dotnet build tests/Analytics.Tests/Analytics.Tests.csproj -v q -nologo

if ! (exec 3<>/dev/tcp/127.0.0.1/$PORT) 2>/dev/null; then
    data=$(mktemp -d)
    dotnet stubs/SqlServer/bin/Release/net10.0/SqlServer.dll --port $PORT --data "$data" > "$data.log" 2>&1 &
    server=$!
    trap 'kill $server 2>/dev/null; rm -rf "$data" "$data.log"' EXIT
    for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$PORT) 2>/dev/null && break; sleep 0.2; done
fi

run=()
if [ -z "${DISPLAY:-}" ] && command -v xvfb-run > /dev/null; then run=(xvfb-run -a); fi
"${run[@]}" dotnet test tests/Analytics.Tests/Analytics.Tests.csproj --no-build -v q -nologo
