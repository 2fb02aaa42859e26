#!/usr/bin/env bash
# Builds if needed, starts the SQL Server stand-in (stubs/SqlServer) on the lasting data folder
# .data/ when nothing listens on its port, then runs Analytics.exe with Mono.
set -euo pipefail
cd "$(dirname "$0")"
PORT=1433

dotnet build stubs/SqlServer/SqlServer.csproj -c Release -v q -nologo
dotnet build src/Analytics/Analytics.csproj -v q -nologo

if ! (exec 3<>/dev/tcp/127.0.0.1/$PORT) 2>/dev/null; then
    mkdir -p .data
    dotnet stubs/SqlServer/bin/Release/net10.0/SqlServer.dll --port $PORT --data .data > .data/server.log 2>&1 &
    server=$!
    trap 'kill $server 2>/dev/null' EXIT
    for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$PORT) 2>/dev/null && break; sleep 0.2; done
fi

# Mono takes the C locale for the invariant culture, whose currency sign is a placeholder.
case "${LANG:-C}" in C|C.*|POSIX) export LANG=en_US.UTF-8;; esac
mono src/Analytics/bin/Debug/net48/Analytics.exe
