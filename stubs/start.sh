#!/bin/bash
# Starts the stand-in server (stubs/Server) and the client on the Unity player stand-in (stubs/Player) together, on 127.0.0.1.
# The client reads the player's lines from standard input (see stubs/Player/Commands.cs); the server stops when the client ends.
# Arguments pass on to the player (for example --device-account <name>:<password>).
# Ports: HTTP_PORT (default 8085) and TCP_PORT (default 8086, with TCP_PORT+1 and +2); data goes to run/server and run/player.
cd "$(dirname "$0")/.." || exit 1
mkdir -p run && HTTP=${HTTP_PORT:-8085}; TCP=${TCP_PORT:-8086}
for p in Server Player; do dotnet build stubs/$p/$p.csproj -v:q -nologo "-clp:ErrorsOnly;NoSummary" >&2 || exit 1; done
dotnet stubs/Server/bin/Debug/net10.0/Server.dll --http "$HTTP" --tcp "$TCP" --data run/server >run/server.log 2>&1 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/"$HTTP") 2>/dev/null; do
    kill -0 $SERVER 2>/dev/null || { cat run/server.log >&2; exit 1; }
    sleep 0.2
done
dotnet stubs/Player/bin/Debug/net10.0/Player.dll --data run/player -loginhost=http://127.0.0.1:"$HTTP" "$@"
