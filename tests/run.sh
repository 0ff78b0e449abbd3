#!/bin/bash
# Builds the program and runs every test under Mono and Xvfb (README: Test).
set -e
cd "$(dirname "$0")/.."
dotnet build Teldalia.slnx -nologo -v q
RUNNER="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all LANG=C.UTF-8
xvfb-run -a -s "-screen 0 1024x768x24" mono "$RUNNER" bin/Map4Fun/Teldalia.Tests.dll -noshadow -parallel none "$@"
