#!/usr/bin/env bash
# SimWebLink: ./run.sh test (install, build, tests) | wcf (TestWCF, in a terminal) | site (web site at http://127.0.0.1:8080/)
#   | sql (the SQL Server and Windows sign-in stand-ins)
set -e
cd "$(dirname "$0")"
. stubs/kerberos.sh env
install() {
  missing=""
  for p in mono-complete nginx mono-fastcgi-server4 sqlite3 krb5-kdc krb5-admin-server krb5-user; do dpkg -s $p >/dev/null 2>&1 || missing="$missing $p"; done
  [ -z "$missing" ] || { apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q $missing; }
  dotnet build SimWebLink.slnx -nologo -v q
}
site() {
  root=$PWD/SimWebLinkWeb/src run=$PWD/SimWebLinkWeb/obj
  [ -f $root/App_Data/aspnetdb.sqlite ] || sqlite3 $root/App_Data/aspnetdb.sqlite < $root/App_Data/aspnetdb.sql
  while pkill -f "/socket=tcp:127.0.0.1:9000"; do sleep 1; done
  while pkill -f "SimWebLinkWeb/obj/nginx.conf"; do sleep 1; done
  sed "s#@ROOT@#$root#" SimWebLinkWeb/nginx.conf > $run/nginx.conf
  nohup fastcgi-mono-server4 /applications=/:$root /socket=tcp:127.0.0.1:9000 > $run/fastcgi.log 2>&1 &
  nginx -p $run -c $run/nginx.conf
  curl -sf -o /dev/null --retry 90 --retry-delay 1 --retry-all-errors http://127.0.0.1:8080/About.aspx
  echo "Site is up at http://127.0.0.1:8080/"
}
sql() {
  stubs/kerberos.sh
  while pkill -f "SqlServer.exe 1433"; do sleep 1; done
  nohup mono stubs/SqlServer/bin/Debug/SqlServer.exe 1433 stubs/SqlServer/obj/SimWebLink.sqlite > stubs/SqlServer/obj/sqlserver.log 2>&1 &
  for i in $(seq 30); do (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null && break; sleep 1; done
  echo "SQL Server stand-in is up at localhost:1433"
}
case "$1" in
  test)
    install
    sql
    site
    mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/bin/Debug/SimWebLink.Tests.dll ;;
  wcf)
    install >/dev/null
    mono TestWCF/bin/Debug/TestWCF.exe ;;
  site)
    install >/dev/null
    site ;;
  sql)
    install >/dev/null
    sql ;;
  *) echo "usage: $0 test|wcf|site|sql"; exit 2 ;;
esac
