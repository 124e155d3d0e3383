#!/usr/bin/env bash
# Stand-in for Windows sign-in (Integrated Security=SSPI): a local MIT Kerberos realm with a user
# and the SQL Server service principal MSSQLSvc/localhost:1433 (and MSSQLSvc/localhost, the name
# that Mono's GSSAPI call asks for), its KDC on 127.0.0.1:8888, and a
# ticket for the user. Sourced with "env" it only sets the variables every process needs.
dir="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)/obj/kerberos"
export KRB5_CONFIG=$dir/krb5.conf KRB5_KDC_PROFILE=$dir/kdc.conf KRB5CCNAME=FILE:$dir/ccache
[ "$1" = env ] && return
set -e
if [ ! -f $dir/principal ]; then
  mkdir -p $dir
  cat > $KRB5_CONFIG <<CONF
[libdefaults]
    default_realm = SIMWEBLINK.LOCAL
    dns_lookup_kdc = false
    rdns = false
[realms]
    SIMWEBLINK.LOCAL = {
        kdc = 127.0.0.1:8888
    }
[domain_realm]
    localhost = SIMWEBLINK.LOCAL
CONF
  cat > $KRB5_KDC_PROFILE <<CONF
[kdcdefaults]
    kdc_ports = 8888
    kdc_tcp_ports = 8888
[realms]
    SIMWEBLINK.LOCAL = {
        database_name = $dir/principal
        key_stash_file = $dir/stash
    }
CONF
  kdb5_util create -s -r SIMWEBLINK.LOCAL -P simweblink >/dev/null
  kadmin.local -q "addprinc -pw simweblink simweblink" >/dev/null 2>&1
  for spn in MSSQLSvc/localhost:1433 MSSQLSvc/localhost; do kadmin.local -q "addprinc -randkey $spn" >/dev/null 2>&1; done
fi
pkill -f "krb5kdc -P .*/obj/kerberos/" && sleep 1
krb5kdc -P $dir/krb5kdc.pid
echo simweblink | kinit simweblink >/dev/null
echo "Kerberos ticket for simweblink@SIMWEBLINK.LOCAL in $KRB5CCNAME"
