#!/bin/sh
# Starts CymeRaExe under Mono: ./cymera.sh [--sim]
# The ASCOM driver finds the program by its process name, which under Mono is the name of the
# runtime binary, so the program runs under a copy of mono named CymeRaExe. --sim also starts the
# servo controller stand-in (stubs/servo/servosim.py) on the port that CymeRa.cfg names.
cd "$(dirname "$0")"
bin=001_CymeRa/bin/Debug/net48
[ -f $bin/CymeRaExe.exe ] || dotnet build CymeRa.sln || exit 1
cp -u "$(readlink -f "$(command -v mono)")" $bin/CymeRaExe
sim=""
if [ "$1" = --sim ]; then
  port=$(sed -n 's/^ComPort=//p' /usr/share/CymeRa/CalreBex/CymeRa.cfg 2>/dev/null | tr -d '\r')
  python3 stubs/servo/servosim.py "${port:-/dev/ttyUSB0}" --control 5099 & sim=$!
  sleep 1
fi
stubs/servo/withshim.sh $bin/CymeRaExe $bin/CymeRaExe.exe
[ -z "$sim" ] || kill $sim
