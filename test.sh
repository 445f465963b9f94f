#!/bin/bash
# Builds everything and runs all the tests, with the stand-ins they need: the web services
# stand-in on port 18080 with a fresh state, the cups-pdf printer and, without a display, Xvfb.
set -e
cd "$(dirname "$0")"
bash stubs/deps.sh
dotnet build Backend.slnx -v q -nologo
bash stubs/printer.sh
mkdir -p var
run=$(mktemp -d)
bash stubs/webservices.sh 18080 "$run/state.json" "$run/webservices.pid"
trap 'kill $(cat "$run/webservices.pid") ${xvfb:-} 2>/dev/null || true' EXIT
if [ -z "$DISPLAY" ]; then
  Xvfb :97 -screen 0 1024x768x24 >/dev/null 2>&1 & xvfb=$!
  export DISPLAY=:97
  sleep 1
fi
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
export MONO_IOMAP=all WEB_SERVICES_URL=http://127.0.0.1:18080
status=0
mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
  tests/Backend.Tests/bin/Debug/net48/Backend.Tests.dll -parallel none -noshadow -verbose -xml "$run/results.xml" || status=$?
python3 - "$run/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find('assembly')
passed, failed = int(a.get('passed')), int(a.get('failed')) + int(a.get('errors', 0))
print(f"{passed} passed, {failed} failed")
sys.exit(1 if passed == 0 else 0)
PY
exit $status
