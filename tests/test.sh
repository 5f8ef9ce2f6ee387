#!/usr/bin/env bash
# Drives the built launcher from its output folder as its users start it; needs an X display and xdotool.
cd "$(dirname "$0")/../out" && out=$PWD || exit 1
export MONO_IOMAP=all SERVICE_STATE_DIR=$(mktemp -d)
status=$SERVICE_STATE_DIR/AutomaticFileTransferService.status
pass=0 fail=0 pids=()
trap 'kill "${pids[@]}" $(pgrep -f "$out/..AutomaticFileTransferApplication") 2>/dev/null' EXIT

check() { if eval "$2"; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL: $1"; fi; }
launch() { mono '.\AFTStartupManager.exe' & pid=$!; pids+=($pid); }
# the first window named $1, other than the window $2, within 30 seconds
win() { for i in $(seq 30); do xdotool search --name "^$1\$" | grep -vx "${2:-}" | head -1 | grep . && return; sleep 1; done; }
has() { xdotool search --name "^$1\$" >/dev/null; }
click() { xdotool mousemove --window "$1" 5 5 click 1; }
ended() { timeout 10 tail --pid="$pid" -f /dev/null && wait "$pid"; }

launch; win Cancel >/dev/null
check "no mode set: the dialog with its three buttons, no message box" \
	'has "Run as Windows Service" && has "Run as Windows Application" && ! has OK'
click "$(win Cancel)"
check "Cancel ends the launcher with 0, nothing started" 'ended && [ ! -e "$status" ] && [ ! -e AFTApp.start ]'

launch; click "$(win 'Run as Windows Service')"
check "service Stopped: the button starts it and the launcher exits" 'ended && [ "$(cat "$status" 2>/dev/null)" = Running ]'

launch; ok=$(win OK)
check "service Running: a message box, no dialog" '[ -n "$ok" ] && ! has "Run as Windows Service"'
click "$ok"; check "OK ends the launcher" ended

rm -f "$status"; launch; w=$(win 'Run as Windows Service'); echo Paused > "$status"; click "$w"; click "$(win OK)"
check "service started meanwhile: message, state kept, launcher exits" 'ended && [ "$(cat "$status" 2>/dev/null)" = Paused ]'
rm -f "$status"

SERVICE_STATE_DIR=$SERVICE_STATE_DIR/missing launch; click "$(win 'Run as Windows Service')"; click "$(win OK)"; sleep 2
check "service fails to start: a message, then the dialog stays open" '! has OK && has "Run as Windows Service" && kill -0 $pid'
click "$(win Cancel)"; ended

launch; click "$(win 'Run as Windows Application')"
check "the application button starts AFT and the launcher exits" 'ended && timeout 30 sh -c "until [ -e AFTApp.start ]; do sleep 1; done"'
app=$(win OK)
launch; ok=$(win OK "$app")
check "AFT application running: a message box, no dialog" '[ -n "$ok" ] && ! has "Run as Windows Service"'
click "$ok"; ended; click "$app"

dir=$(mktemp -d); cp AFTStartupManager.exe "$dir"; cd "$dir"
launch; click "$(win 'Run as Windows Application')"; click "$(win OK "$app")"; sleep 2
check "application exe missing: a message, then the dialog stays open" '! has OK && has "Run as Windows Application" && kill -0 $pid'

echo "$pass passed, $fail failed"
[ "$fail" = 0 ]
