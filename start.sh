#!/usr/bin/env bash
# Starts the server stand-in and the program together. Options go to the program:
#   --commands FILE (commands from FILE instead of standard input), --data DIR (default ./data)
set -e
cd "$(dirname "$0")"
out=$(dotnet build Program.sln -v q -nologo) || { echo "$out"; exit 1; }
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --data server-data > server.log 2>&1 &
trap 'kill $! 2>/dev/null' EXIT
sleep 2
dotnet src/bin/Debug/net10.0/Program.dll "$@"
