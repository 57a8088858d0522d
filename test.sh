#!/bin/bash
# Builds the program, its stand-ins and its tests, makes sure MariaDB runs (db-up.sh), and runs the tests
# under Mono on a virtual X display.
set -e
cd "$(dirname "$0")"
mkdir -p stubs/lib
gcc -shared -fPIC -Wall $(pkg-config --cflags mono-2) -o stubs/lib/libole32.so stubs/ole32.c
gcc -shared -fPIC -Wall -o stubs/lib/libmpr.so stubs/mpr.c
dotnet build tests/MelleZo.Tests.csproj -c Release
./db-up.sh
MONO_IOMAP=all LD_LIBRARY_PATH="$PWD/stubs/lib" xvfb-run -a mono \
    "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/bin/Release/net48/MelleZo.Tests.dll
