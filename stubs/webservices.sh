#!/bin/bash
# Starts the web services stand-in (stubs/WebServices) on 127.0.0.1 in the background.
# Usage: stubs/webservices.sh PORT STATE_FILE PID_FILE; it returns once the port answers.
set -e
here=$(cd "$(dirname "$0")" && pwd)
port=$1 state=$2 pidfile=$3
dotnet build "$here/WebServices" -v q -nologo >/dev/null
nohup dotnet "$here/WebServices/bin/Debug/net10.0/WebServices.dll" --urls "http://127.0.0.1:$port" --state "$state" \
  > "${pidfile%.pid}.log" 2>&1 &
echo $! > "$pidfile"
for i in $(seq 1 60); do
  (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && exit 0
  sleep 0.5
done
echo "the web services stand-in did not start; see ${pidfile%.pid}.log" >&2
exit 1
