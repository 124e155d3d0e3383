#!/usr/bin/env bash
# SimWebLink: ./run.sh test (install, build, tests) | wcf (TestWCF, in a terminal)
set -e
cd "$(dirname "$0")"
install() {
  missing=""
  for p in mono-complete "$@"; do dpkg -s $p >/dev/null 2>&1 || missing="$missing $p"; done
  [ -z "$missing" ] || { apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q $missing; }
  dotnet build SimWebLink.slnx -nologo -v q
}
case "$1" in
  test)
    install
    mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/bin/Debug/SimWebLink.Tests.dll ;;
  wcf)
    install >/dev/null
    mono 001_TestWCF/bin/Debug/TestWCF.exe ;;
  *) echo "usage: $0 test|wcf"; exit 2 ;;
esac
