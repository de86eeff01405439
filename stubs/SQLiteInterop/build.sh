#!/usr/bin/env bash
# Stand-in build step: puts libSQLite.Interop.so (the native half of System.Data.SQLite) at $1.
# On x86-64 Linux the package's own library is used; elsewhere it is built from interop.c and
# trampolines over the system's libsqlite3 (needs mono's mcs, gcc and libsqlite3-dev).
set -euo pipefail
out="$1"; dll="$2"; native="$3"
here=$(cd "$(dirname "$0")" && pwd)
arch=$(uname -m)
mkdir -p "$(dirname "$out")"
if [ "$arch" = x86_64 ] && [ -f "$native" ]; then
  cp "$native" "$out"
  exit 0
fi
work=$(dirname "$out")/sqlite-interop-build
mkdir -p "$work"
mcs -nologo "$here/gen.cs" -out:"$work/gen.exe"
mono "$work/gen.exe" "$dll" "$arch" > "$work/trampolines.S"
gcc -shared -fPIC -O2 -Wl,--no-undefined -o "$out" "$here/interop.c" "$work/trampolines.S" -lsqlite3
