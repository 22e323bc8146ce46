#!/usr/bin/env bash
# The README's test command: builds everything and runs all tests under a virtual display.
# The tests start the stand-ins they need (SQL Server, SMS gateway, SMTP) themselves.
# xunit's console runner runs from the tests' folder, so the program finds Dane/*.xml beside it.
set -eo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build Pelmeto.sln -v q -nologo
xvfb-run -a -s "-screen 0 1280x1024x24" mono tests/Pelmeto.Tests/bin/Debug/net48/xunit.console.exe tests/Pelmeto.Tests/bin/Debug/net48/Pelmeto.Tests.dll -noshadow "$@"
