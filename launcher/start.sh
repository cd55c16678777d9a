#!/usr/bin/env bash
# Starts the mobile API stand-in (stubs/MobileApi) on its sample data, or on the data folder given
# second, then the app on the device stand-in with its storage in the folder given first; the server
# stops when the app ends. Commands (tap N, type TEXT, back, menu, network off|on, quit) are read
# from the standard input; NETWORK=off starts the phone with its network off.
set -e
cd "$(dirname "$0")/.."
storage="$(realpath -m "${1:-device-storage}")"
data="${2:+--DataFolder=$(realpath "$2")}"
dotnet build launcher/Launcher.csproj -v q -nologo > /dev/null
dotnet build stubs/MobileApi/MobileApi.csproj -v q -nologo > /dev/null
dotnet stubs/MobileApi/bin/Debug/net10.0/MobileApi.dll $data &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>/dev/tcp/localhost/5080) 2>/dev/null; do sleep 0.2; done
dotnet launcher/bin/Debug/net10.0/Launcher.dll "$storage"
