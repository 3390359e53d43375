#!/bin/sh
# Stops the Active Directory stand-in (slapd) that start.sh started.
dir=${PBC_LDAP_DIR:-/tmp/pbc-ldap}
[ -f "$dir/slapd.pid" ] && kill "$(cat "$dir/slapd.pid")" 2>/dev/null
rm -f "$dir/slapd.pid"; exit 0
