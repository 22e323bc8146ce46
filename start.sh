#!/usr/bin/env bash
# Starts the SQL Server and SMS gateway stand-ins (and a tray where the display has none),
# then the program under the current DISPLAY.
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all PELMETO_SMS_URL=http://127.0.0.1:8081
dotnet build Pelmeto.sln -v q -nologo
mkdir -p data/sms
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServerStandIn.dll --port 1433 --data data --schema stubs/InsERT/Subiekt.sql &
sql=$!
dotnet stubs/SmsGateway/bin/Debug/net10.0/SmsGatewayStandIn.dll --port 8081 --data data/sms &
sms=$!
trap 'kill $sql $sms 2>/dev/null' EXIT
# The program lives in the system tray (Opcje > Inne); give a bare X display one.
if command -v trayer >/dev/null && ! pgrep -x trayer >/dev/null; then
  trayer --edge top --align right --widthtype pixel --width 60 --height 24 &
fi
sleep 3
cd src/bin/Debug/net48
status=0
mono "$PWD/Pelmeto.exe" "$@" || status=$?
# Application.Restart (new connection parameters, change of user) starts the program anew and ends this
# one: the stand-ins stay while a program started from here runs.
while pgrep -f "$PWD/Pelmeto.exe" >/dev/null; do sleep 1; done
exit $status
