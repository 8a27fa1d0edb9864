#!/usr/bin/env bash
# Runs the xunit tests under Mono and Xvfb; tests that need the server start the stand-in on a free port with a fresh database.
set -euo pipefail
cd "$(dirname "$0")/.."
bash stubs/PdmServer/postgres.sh
dotnet build tests/PdmTests.csproj -nologo -v q
export MONO_IOMAP=all
run() { timeout 1800 xvfb-run -a mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/PdmTests.dll -parallel none -noshadow "$@"; }
# Mono's libgdiplus now and then crashes the runner from its finalizer thread (a signal, exit code 128+); such a run is repeated, twice at most.
rc=0; run "$@" || rc=$?
for i in 1 2; do
  [ $rc -gt 128 ] || break
  echo "test runner died by signal $((rc - 128)); running again"; rc=0; run "$@" || rc=$?
done
exit $rc
