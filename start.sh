#!/usr/bin/env bash
# Starts TALRILIAWinII as an installation would lay it out: builds, copies the plug-ins to
# <CommonApplicationData>/TALRILIAWinII/plugins/<name>/ (Mono: /usr/share), makes documentation/<lang>/,
# starts the stand-ins under stubs/ (meters on a pty pair) and runs the program (as root, needs a display).
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build TALRILIA.proj -nologo -v q || exit 1
data=/usr/share/TALRILIAWinII
mkdir -p "$data/plugins" "$data/documentation/de" "$data/documentation/en"
for p in 014_Default/DefaultPlugin 001_TalriliaIS/TalriliaIS 005_aquadataPlugin/aquadataPlugin \
         006_TalteTo/TalteTo 008_VelnefenMB/VelnefenMB; do
  out=${p%/*}/bin/Debug/net48
  [ -f "$out/${p#*/}.dll" ] || continue
  rm -rf "$data/plugins/${p#*/}"; mkdir -p "$data/plugins/${p#*/}"
  (cd "$out" && find . -type f) | while read -r f; do   # what the host already ships stays out
    [ -e "003_TALRILIAWinII/bin/Debug/net48/$f" ] || install -D "$out/$f" "$data/plugins/${p#*/}/$f"
  done
done
[ -f stubs/start-standins.sh ] && . stubs/start-standins.sh
# the print system stand-in (stubs/Printer): print jobs land as .ps files in $PRINTER_SPOOL
export LD_LIBRARY_PATH="$PWD/stubs/Printer/bin${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
export PRINTER_SPOOL=${PRINTER_SPOOL:-/tmp}
mono 003_TALRILIAWinII/bin/Debug/net48/TALRILIAWinII.exe "$@"
