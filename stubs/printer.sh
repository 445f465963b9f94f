#!/bin/bash
# Stand-in for the printer: starts CUPS and adds the cups-pdf virtual printer "PDF" as the default
# printer. A job printed as root lands as a PDF in /root/PDF (cups-pdf.conf's Out).
set -e
pgrep -x cupsd >/dev/null || cupsd
for i in $(seq 1 20); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.5; done
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
