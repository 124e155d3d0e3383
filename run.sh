#!/usr/bin/env bash
# SimWebLink: ./run.sh test (install, build, tests) | wcf (TestWCF, in a terminal) | site (web site at http://127.0.0.1:8080/)
set -e
cd "$(dirname "$0")"
install() {
  missing=""
  for p in mono-complete nginx mono-fastcgi-server4 sqlite3; do dpkg -s $p >/dev/null 2>&1 || missing="$missing $p"; done
  [ -z "$missing" ] || { apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q $missing; }
  dotnet build SimWebLink.slnx -nologo -v q
}
site() {
  root=$PWD/003_SimWebLinkWeb/src run=$PWD/003_SimWebLinkWeb/obj
  [ -f $root/App_Data/aspnetdb.sqlite ] || sqlite3 $root/App_Data/aspnetdb.sqlite < $root/App_Data/aspnetdb.sql
  pkill -f "/socket=tcp:127.0.0.1:9000" || true
  pkill -f "SimWebLinkWeb/obj/nginx.conf" || true
  sed "s#@ROOT@#$root#" 003_SimWebLinkWeb/nginx.conf > $run/nginx.conf
  nohup fastcgi-mono-server4 /applications=/:$root /socket=tcp:127.0.0.1:9000 > $run/fastcgi.log 2>&1 &
  nginx -p $run -c $run/nginx.conf
  curl -sf -o /dev/null --retry 90 --retry-delay 1 --retry-all-errors http://127.0.0.1:8080/About.aspx
  echo "Site is up at http://127.0.0.1:8080/"
}
case "$1" in
  test)
    install
    site
    mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/bin/Debug/SimWebLink.Tests.dll ;;
  wcf)
    install >/dev/null
    mono 001_TestWCF/bin/Debug/TestWCF.exe ;;
  site)
    install >/dev/null
    site ;;
  *) echo "usage: $0 test|wcf|site"; exit 2 ;;
esac
