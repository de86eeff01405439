#!/usr/bin/env bash
# Installs what the build and the tests need (where missing), builds every project and runs the
# tests on Mono. Usage: bash build-and-test.sh
set -euo pipefail
cd "$(dirname "$0")"

need=()
command -v mono >/dev/null && command -v mcs >/dev/null || need+=(mono-complete)
command -v gcc >/dev/null || need+=(gcc)
[ -f /usr/include/sqlite3.h ] || need+=(libsqlite3-dev)
if [ ${#need[@]} -gt 0 ]; then
  sudo=""; [ "$(id -u)" = 0 ] || sudo=sudo
  $sudo apt-get update -qq
  DEBIAN_FRONTEND=noninteractive $sudo apt-get install -y -qq "${need[@]}"
fi

dotnet build CDAXmlImport.sln -nologo -v minimal

# The runner is the entry assembly (-noappdomain), so XmlCheck finds the rule plug-ins beside it;
# MONO_IOMAP lets the code's backslash paths resolve.
out=tests/CDAXmlImport.Tests/bin
export MONO_IOMAP=all
set +e
mono "$out/xunit.console.exe" "$out/CDAXmlImport.Tests.dll" -noappdomain -nologo | tee "$out/test-output.txt"
status=${PIPESTATUS[0]}
set -e
summary=$(grep -E "Total: [0-9]+" "$out/test-output.txt" | tail -n 1 || true)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Errors: ([0-9]+), Failed: ([0-9]+).*/\1+\2/' <<<"$summary")
[ -n "$summary" ] && echo "$((total - (failed))) passed, $((failed)) failed"
exit "$status"
