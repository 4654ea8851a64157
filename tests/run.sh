#!/usr/bin/env bash
# Builds the whole solution and runs every test under Mono (the one command the README names).
set -euo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1
dotnet build FactoryTestTool.slnx -c Debug -nologo -v q
# Mono finds the native SQLite library only beside the assemblies or on LD_LIBRARY_PATH.
case "$(uname -m)" in aarch64|arm64) arch=arm64;; *) arch=x64;; esac
native=$(find "$HOME/.nuget/packages/sqlitepclraw.lib.e_sqlite3" -path "*linux-$arch/native/libe_sqlite3.so" 2>/dev/null | head -n 1 || true)
if [ -n "$native" ]; then export LD_LIBRARY_PATH="$(dirname "$native")${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"; fi
log=$(mktemp)
set +e
xvfb-run -a dotnet test FactoryTestTool.slnx --no-build -nologo 2>&1 | tee "$log"
rc=${PIPESTATUS[0]}
set -e
passed=$(grep -oE 'Passed: +[0-9]+' "$log" | awk '{s+=$2} END {print s+0}')
failed=$(grep -oE 'Failed: +[0-9]+' "$log" | awk '{s+=$2} END {print s+0}')
echo "$passed passed, $failed failed"
exit $rc
