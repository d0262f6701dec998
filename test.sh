#!/usr/bin/env bash
# Installs what is missing, builds the solution in Release and runs every test with Mono's
# xunit console runner under xvfb-run. Its last line is "N passed, N failed".
set -u -o pipefail
cd "$(dirname "$0")"

need=()
for pkg in mono-devel libgdiplus xvfb xauth fonts-dejavu-core; do
  dpkg -s "$pkg" >/dev/null 2>&1 || need+=("$pkg")
done
if [ ${#need[@]} -gt 0 ]; then
  apt-get update || exit 1
  DEBIAN_FRONTEND=noninteractive apt-get install -y "${need[@]}" || exit 1
fi

dotnet restore BingoMaker.sln || exit 1
dotnet build BingoMaker.sln -c Release --no-restore || exit 1

packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
tests=tests/BingoMaker.Tests/bin/Release/net48/BingoMaker.Tests.dll

# The tests run in a home of their own, so settings, the key file and the log stay apart.
home=$(mktemp -d)
out=$(mktemp)
HOME="$home" xvfb-run -a mono "$runner" "$tests" -noshadow -parallel none 2>&1 | tee "$out"
status=${PIPESTATUS[0]}
summary=$(grep -E 'Total: [0-9]+' "$out" | tail -n 1)
total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
rm -rf "$home" "$out"
if [ -z "$summary" ]; then
  echo "0 passed, 0 failed"
  exit 1
fi
failed=$((failed + errors))
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$status" -eq 0 ] && [ "$failed" -eq 0 ]
