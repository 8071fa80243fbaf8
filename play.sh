#!/usr/bin/env bash
# Starts the statistics server stand-in and the game together; the game reads the player's
# commands from standard input (type them, or pipe a file in).
set -e
cd "$(dirname "$0")"
dotnet build --nologo -v q Game.slnx > /dev/null
dotnet stubs/StatServer/bin/Debug/net10.0/StatServer.dll 5080 &
trap 'kill $!' EXIT
sleep 1
GAME_SERVER=http://127.0.0.1:5080 dotnet host/bin/Debug/net10.0/Host.dll
