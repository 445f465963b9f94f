#!/bin/bash
# Starts the print service with its stand-ins: the install step (registry values), the cups-pdf
# printer, the web services stand-in on 127.0.0.1:8080 and mono-service hosting PrintServer.exe.
# ./start.sh stop stops the service and the web services stand-in.
set -e
cd "$(dirname "$0")"
mkdir -p var
if [ "$1" = stop ]; then
  kill $(cat var/PrintServer.lock) $(cat var/webservices.pid) 2>/dev/null || true
  exit 0
fi
bash stubs/deps.sh
dotnet build Backend.slnx -v q -nologo
bash stubs/install.sh
bash stubs/printer.sh
bash stubs/webservices.sh 8080 stubs/WebServices/state/state.json var/webservices.pid
cd bin
MONO_IOMAP=all mono-service -l:../var/PrintServer.lock -d:. PrintServer.exe
echo "Print service started (port 8765); log under var/DalveRio/log_dir, configuration in bin/PrintServer.config."
