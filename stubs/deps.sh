#!/bin/bash
# Installs what the print server, its stand-ins and the tests need from Debian's packages: Mono
# with mono-service (stands in for the Windows service manager), Xvfb, CUPS with cups-pdf (the
# printer) and poppler-utils (pdftotext, for the tests).
set -e
need=""
for p in mono-complete mono-4.0-service xvfb xauth cups printer-driver-cups-pdf poppler-utils; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q $need
fi
