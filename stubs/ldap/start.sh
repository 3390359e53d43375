#!/bin/sh
# Stand-in for the Active Directory domain controller: starts Debian's slapd on
# ldap://127.0.0.1:389 (the port the program's "LDAP://<IP>" paths use) with its own config
# and data under $PBC_LDAP_DIR (default /tmp/pbc-ldap), the AD attributes of ad.schema and a
# fresh copy of directory.ldif. The administrator (sAMAccountName Administrator, password
# Passw0rd) is the rootdn, so it may also change the directory (ldapmodify -D ... -w ...).
# Does nothing if it is already running.
set -e
here=$(cd "$(dirname "$0")" && pwd)
dir=${PBC_LDAP_DIR:-/tmp/pbc-ldap}
if [ -f "$dir/slapd.pid" ] && kill -0 "$(cat "$dir/slapd.pid")" 2>/dev/null; then exit 0; fi
rm -rf "$dir/data"; mkdir -p "$dir/data"
cat > "$dir/slapd.conf" <<CONF
include /etc/ldap/schema/core.schema
include /etc/ldap/schema/cosine.schema
include $here/ad.schema
pidfile $dir/slapd.pid
modulepath /usr/lib/ldap
moduleload back_mdb
database mdb
suffix "DC=example,DC=local"
rootdn "CN=Administrator,CN=Users,DC=example,DC=local"
directory $dir/data
access to attrs=userPassword by anonymous auth by * none
access to * by * read
CONF
slapadd -q -f "$dir/slapd.conf" -l "$here/directory.ldif"
slapd -h ldap://127.0.0.1:389/ -f "$dir/slapd.conf"
for i in $(seq 50); do
	ldapsearch -x -H ldap://127.0.0.1:389/ -b "DC=example,DC=local" -s base dn >/dev/null 2>&1 && exit 0
	sleep 0.2
done
echo "slapd did not start" >&2; exit 1
