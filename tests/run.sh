#!/usr/bin/env bash
# End-to-end tests: starts the built FileBrowseUtil.exe with mono as a caller does and types
# into its dialog with xdotool. Needs a display: xvfb-run -a bash tests/run.sh
set -u
cd "$(dirname "$0")/.."
dotnet build src -nologo -v q || exit 1
exe=src/bin/Debug/net48/FileBrowseUtil.exe
dir=$(mktemp -d); trap 'rm -rf "$dir"' EXIT
touch "$dir/a.txt" "$dir/b.txt" "$dir/c.log"
passed=0 failed=0

# check NAME WANT_EXIT WANT_OUTPUT TITLE TEXT KEY ARGS...: WANT_EXIT "nonzero" takes any failure;
# an empty TITLE means no dialog may open.
check() {
  local name=$1 code=$2 want=$3 title=$4 text=$5 key=$6 pid win= hung= got i; shift 6
  mono "$exe" "$@" > "$dir/out" 2> "$dir/err" & pid=$!
  if [ -n "$title" ]; then
    for i in $(seq 100); do
      win=$(xdotool search --onlyvisible --maxdepth 1 --name "^$title\$" | head -n 1)
      [ -n "$win" ] && break; sleep 0.2
    done
    if [ -n "$win" ]; then
      xdotool windowfocus --sync "$win"
      [ -z "$text" ] || xdotool type --delay 30 "$text"
      xdotool key "$key"
    fi
  fi
  for i in $(seq 100); do kill -0 $pid 2> /dev/null || break; sleep 0.2; done
  kill -0 $pid 2> /dev/null && { hung=1; kill $pid; }
  wait $pid; got=$?
  if [ -z "$hung" ] && [ "$(cat "$dir/out")" = "$want" ] &&
     { [ "$got" = "$code" ] || { [ "$code" = nonzero ] && [ "$got" != 0 ]; }; }; then
    passed=$((passed + 1)); echo "ok: $name"
  else
    failed=$((failed + 1)); echo "FAIL: $name (exit $got${hung:+, still running}; output below)"
    cat "$dir/out" "$dir/err"
  fi
}

check "open picks one file" 0 "success
$dir/a.txt" Open a.txt Return open "$dir" "Text|*.txt|All|*.*"
check "multiopen picks several files" 0 "success
$dir/a.txt
$dir/b.txt" Open '"a.txt" "b.txt"' Return multiopen "$dir" "Text|*.txt"
check "save takes the given name and title" 0 "success
$dir/new.txt" "Save report" "" Return save "$dir" "Text|*.txt" new.txt "Save report"
check "an unknown mode opens a file" 0 "success
$dir/c.log" Open "$dir/c.log" Return pick "$dir"
check "a cancel prints only success" 0 success Open "" Escape open "$dir" "Text|*.txt"
check "a bad filter fails after success" nonzero success "" "" "" open "$dir" Text

echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
