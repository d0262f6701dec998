#!/usr/bin/env bash
# Starts a program of BingoMaker with Mono, the way its users run it:
#   ./start.sh CymeLia [args]       the main program (BingoMaker)
#   ./start.sh AutoUpdates [args]   the updater
# Builds what changed, puts stubs/ (browser and Windows Installer stand-ins) first on PATH,
# and runs the program from its output folder.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
program=${1:-}
case "$program" in
  CymeLia) part=CymeLia ;;
  AutoUpdates) part=AutoUpdates ;;
  *) echo "usage: $0 CymeLia|AutoUpdates [args...]" >&2; exit 2 ;;
esac
shift
dotnet build "$here/BingoMaker.sln" -c Release -v q -nologo >&2
# Paths given relative to where the command was typed still name the same file after the cd.
args=()
for arg in "$@"; do
  if [ -e "$arg" ]; then arg=$(realpath "$arg"); fi
  args+=("$arg")
done
export PATH="$here/stubs:$PATH"
cd "$here/$part/bin/Release/net48"
exec mono "$program.exe" "${args[@]}"
