#!/bin/sh
# Stand-in helper for the servo controller's serial line: runs a command with ptyshim.so
# preloaded, so that Mono's SerialPort can open the simulator's pseudo-terminal (see
# ptyshim.c). The shim is built with gcc the first time.
# Usage: stubs/servo/withshim.sh COMMAND [ARGS...]
d=$(cd "$(dirname "$0")" && pwd)
so="${TMPDIR:-/tmp}/cymera-ptyshim-$(id -u).so"
[ "$so" -nt "$d/ptyshim.c" ] || gcc -shared -fPIC -o "$so" "$d/ptyshim.c" -ldl || exit 1
LD_PRELOAD="$so${LD_PRELOAD:+:$LD_PRELOAD}" exec "$@"
