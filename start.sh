#!/usr/bin/env bash
# Builds the program, starts the stand-ins (SQL Server, directory, product server, mail) and runs
# pbcmainui.exe under Mono (under Xvfb when there is no display).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build pbcmainui.slnx -nologo -v q
bash stubs/sqlserver/start.sh
bash stubs/ldap/start.sh
bash stubs/server/start.sh
bash stubs/smtp/start.sh
export MONO_IOMAP=all
export FONTCONFIG_FILE="$PWD/stubs/fonts/fonts.conf"  # the Windows fonts the forms name, as IPAGothic
export SystemRoot=/tmp/pbcsrv  # %SystemRoot%\TEMP: the server stand-in's /tmp/pbcsrv/TEMP
cd bin
if [ -n "${DISPLAY:-}" ]; then exec mono pbcmainui.exe; else exec xvfb-run -a mono pbcmainui.exe; fi
