#!/bin/bash
# Stand-in for the Windows service installer: writes the registry values it would write, through
# Mono's registry (kept in files): the service's ImagePath (the path of PrintServer.exe, beside
# which PrintServer.config is kept) and DalveRioPath (the root of log_dir, the log folder).
# Usage: stubs/install.sh [PATH_OF_PrintServer.exe] [DALVERIO_PATH]
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
export IMAGE_PATH=$(realpath -m "${1:-$root/bin/PrintServer.exe}")
export DALVERIO_PATH=$(realpath -m "${2:-$root/var/DalveRio}")
mkdir -p "$DALVERIO_PATH"
csharp -e '
var hklm = Microsoft.Win32.Registry.LocalMachine;
hklm.CreateSubKey(@"System\CurrentControlSet\Services\PrintServer").SetValue("ImagePath", "\"" + Environment.GetEnvironmentVariable("IMAGE_PATH") + "\"");
hklm.CreateSubKey(@"SOFTWARE\DalveRio").SetValue("DalveRioPath", Environment.GetEnvironmentVariable("DALVERIO_PATH"));
'
echo "ImagePath=$IMAGE_PATH DalveRioPath=$DALVERIO_PATH"
