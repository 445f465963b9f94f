#!/bin/bash
# Opens the Print Server Configuration window; under Xvfb when there is no display.
cd "$(dirname "$0")/bin"
export MONO_IOMAP=all
if [ -z "$DISPLAY" ]; then
  exec xvfb-run -a mono PrintServerConfiguration.exe
fi
exec mono PrintServerConfiguration.exe
