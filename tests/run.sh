#!/usr/bin/env bash
# Runs the xunit tests under Mono and Xvfb; tests that need the server start the stand-in on a free port with a fresh database.
set -euo pipefail
cd "$(dirname "$0")/.."
bash stubs/PdmServer/postgres.sh
dotnet build tests/PdmTests.csproj -nologo -v q
export MONO_IOMAP=all
# The runner runs from tests/bin without an app domain of its own (the tests' config is its config): unloading a test domain
# deadlocks Mono when a timer thread of that domain is still alive.
r="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48"
cp "$r"/xunit.console.exe "$r"/xunit.runner.*.dll tests/bin/ && cp tests/bin/PdmTests.dll.config tests/bin/xunit.console.exe.config
# Each run has a HOME and TMPDIR of its own: Mono's file dialog opens in the last folder saved under HOME, and it can hang making
# thumbnails of the images that earlier runs left in a shared /tmp.
run() { t="$PWD/tests/bin/tmp"; rm -rf "$t" tests/bin/results.xml; mkdir "$t"; HOME="$t" TMPDIR="$t" timeout 1800 xvfb-run -a mono tests/bin/xunit.console.exe tests/bin/PdmTests.dll -parallel none -noshadow -appdomains denied -xml tests/bin/results.xml "$@"; }
# Mono's libgdiplus now and then crashes the runner from its finalizer thread (a signal, exit code 128+); such a run is repeated, twice at most.
rc=0; run "$@" || rc=$?
for i in 1 2; do
  [ $rc -gt 128 ] || break
  echo "test runner died by signal $((rc - 128)); running again"; rc=0; run "$@" || rc=$?
done
# Mono aborts the timer thread when the runner ends; an abort inside that thread's sort of its timers is reported as unhandled,
# and the runner exits 1 after its summary. The results file then decides: it fails the run only for a failed or errored test.
if [ $rc -eq 1 ] && python3 -c 'import sys, xml.etree.ElementTree as E
a = E.parse("tests/bin/results.xml").getroot().find("assembly")
sys.exit(a.get("failed") != "0" or a.get("errors") != "0")'; then
  echo "all tests passed; exit code 1 came from Mono's shutdown"; rc=0
fi
exit $rc
