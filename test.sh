#!/usr/bin/env bash
# Builds every part, stand-in and test project, then runs all xunit tests under Mono and Xvfb.
# Prints the runner's totals as "N passed, N failed" and fails on any failure.
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build TALRILIA.proj -nologo -v q || exit 1
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net462/xunit.console.exe)
shim=$PWD/stubs/ptyshim/bin/libptyshim.so
[ -f "$shim" ] && export LD_PRELOAD=$shim
total=0; failed=0; rc=0; n=100
run() { timeout 1200 xvfb-run -n $n -a -s "-screen 0 1280x1024x24" mono "$runner" "$1" -parallel none -noappdomain 2>&1; }
for dll in tests/*/bin/Debug/net48/*.Tests.dll; do
  [ -f "$dll" ] || continue
  # Each project starts its display search at a new number: the previous project's Xvfb may still be
  # shutting down, and on the same number it takes the new server's socket with it.
  n=$((n+1))
  out=$(run "$dll"); r=$?
  # Now and then Mono cannot open the new server's display at all (every test of the project fails at once
  # with "Could not open display"; seen in about one project run in eight, cause not found): such a
  # project runs once more, on a new display number.
  if echo "$out" | grep -q "Could not open display"; then echo "$dll: Could not open display, run again"; n=$((n+1)); out=$(run "$dll"); r=$?; fi
  echo "$out"
  line=$(echo "$out" | grep -E "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+" | tail -1)
  if [ -z "$line" ]; then rc=1; failed=$((failed+1)); continue; fi
  t=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/'); e=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
  f=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/'); s=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
  total=$((total+t-s)); failed=$((failed+f+e))
  [ $r -ne 0 ] && rc=1
done
echo "$((total-failed)) passed, $failed failed"
[ $failed -eq 0 ] && [ $rc -eq 0 ]
