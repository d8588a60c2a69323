# Stand-ins for the M-Bus meters and the IrDA adapter library (sourced by start.sh; bash).
# Starts two socat pty pairs (COM line and IrDA line) and MeterSim serving stubs/MeterSim/meters.xml on
# their meter ends, exports the settings that point the program at them and stops both on exit:
#   MBUSRACLIB_COM1   the device path MBusRacLib opens for COM1 (see stubs/MBusRacLib)
#   IRDASEARCH_PORT   the serial line the IrDASearch stand-in talks over (see stubs/IrDASearch)
#   LD_PRELOAD        stubs/ptyshim (Mono's SerialPort sets DTR/RTS, which a pty refuses)
#   LD_LIBRARY_PATH   stubs/IrDASearch/bin (libIrDASearch.so for DllImport("IrDASearch.dll"))
# TALRILIA_LINE_DIR (default /tmp/talrilia-line) and TALRILIA_METERS (data file) may be set before.
_standins_root=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
TALRILIA_LINE_DIR=${TALRILIA_LINE_DIR:-/tmp/talrilia-line}
TALRILIA_METERS=${TALRILIA_METERS:-$_standins_root/stubs/MeterSim/meters.xml}
mkdir -p "$TALRILIA_LINE_DIR"
socat pty,raw,echo=0,link="$TALRILIA_LINE_DIR/com1" pty,raw,echo=0,link="$TALRILIA_LINE_DIR/meters-com" &
_standins_pids=$!
socat pty,raw,echo=0,link="$TALRILIA_LINE_DIR/irda" pty,raw,echo=0,link="$TALRILIA_LINE_DIR/meters-irda" &
_standins_pids="$_standins_pids $!"
for _i in $(seq 50); do
  [ -e "$TALRILIA_LINE_DIR/meters-com" ] && [ -e "$TALRILIA_LINE_DIR/meters-irda" ] && break
  sleep 0.1
done
mono "$_standins_root/stubs/MeterSim/bin/Debug/net48/MeterSim.exe" "$TALRILIA_METERS" \
  com="$TALRILIA_LINE_DIR/meters-com" irda="$TALRILIA_LINE_DIR/meters-irda" &
_standins_pids="$_standins_pids $!"
export MBUSRACLIB_COM1="$TALRILIA_LINE_DIR/com1"
export IRDASEARCH_PORT="$TALRILIA_LINE_DIR/irda"
export LD_PRELOAD="$_standins_root/stubs/ptyshim/bin/libptyshim.so${LD_PRELOAD:+:$LD_PRELOAD}"
export LD_LIBRARY_PATH="$_standins_root/stubs/IrDASearch/bin${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
standins_stop() {
  kill $_standins_pids 2>/dev/null
  wait $_standins_pids 2>/dev/null
}
_standins_prev_trap=$(trap -p EXIT | sed -e "s/^trap -- '//" -e "s/' EXIT\$//")
trap "standins_stop; $_standins_prev_trap" EXIT
