#!/usr/bin/env bash
# Builds the solution, starts the stand-ins the tests talk to, and runs every test under Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build pbcmainui.slnx -nologo -v q
bash stubs/sqlserver/start.sh
bash stubs/ldap/start.sh
bash stubs/server/start.sh
bash stubs/smtp/start.sh
nuget=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
cp "$nuget"/xunit.runner.console/2.9.3/tools/net48/* bin/
export MONO_IOMAP=all
export FONTCONFIG_FILE="$PWD/stubs/fonts/fonts.conf"  # the Windows fonts the forms name, as IPAGothic
export SystemRoot=/tmp/pbcsrv  # %SystemRoot%\TEMP: the server stand-in's /tmp/pbcsrv/TEMP
export MONO_REGISTRY_PATH="${MONO_REGISTRY_PATH:-$(mktemp -d)}"
rc=0
rm -f bin/TestResults.xml
timeout 2700 xvfb-run -a mono bin/xunit.console.exe bin/pbcmainui.Tests.dll -noshadow -xml bin/TestResults.xml "$@" || rc=$?
if [ -f bin/TestResults.xml ]; then
  /usr/bin/python3 -c 'import sys,xml.etree.ElementTree as E
a=E.parse(sys.argv[1]).getroot().findall("assembly")
print("%d passed, %d failed, %d skipped" % (sum(int(x.get("passed")) for x in a), sum(int(x.get("failed"))+int(x.get("errors",0)) for x in a), sum(int(x.get("skipped")) for x in a)))' bin/TestResults.xml
fi
exit $rc
