#!/bin/bash
# Builds the solution and runs every test under Mono and Xvfb; the tests start the stand-ins they need.
set -e
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
export XDG_CONFIG_HOME="$(mktemp -d)"
dotnet build CallRecorder.slnx -nologo -v q
packages="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')"
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" tests/bin/Debug/net48/Tests.dll -parallel none -xml tests/bin/results.xml "$@"
python3 -c "import xml.etree.ElementTree as E; a = E.parse('tests/bin/results.xml').getroot().find('assembly'); print(a.get('passed') + ' passed, ' + a.get('failed') + ' failed')"
