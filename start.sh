#!/usr/bin/env bash
# Starts the program: PostgreSQL if not running, the server stand-in, then the client under Mono (under Xvfb when there is no display).
set -euo pipefail
cd "$(dirname "$0")"
[ -f bin/PDMClient.exe ] && [ -f stubs/PdmServer/bin/Debug/net10.0/PdmServer.dll ] || dotnet build Briteza.Pdm.sln -nologo -v q
bash stubs/PdmServer/postgres.sh
(cd stubs/PdmServer/bin/Debug/net10.0 && exec dotnet PdmServer.dll) & server=$!
trap 'kill $server' EXIT
until (echo > /dev/tcp/127.0.0.1/5180) 2>/dev/null; do sleep 1; done
export MONO_IOMAP=all MONO_VISUAL_STYLES=gtkplus
if [ -n "${DISPLAY:-}" ]; then mono bin/PDMClient.exe; else xvfb-run -a mono bin/PDMClient.exe; fi
