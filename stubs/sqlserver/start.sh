#!/bin/sh
# Stand-in for Microsoft SQL Server: starts Debian's PostgreSQL 15 (its own cluster under
# $PBC_SQLSERVER_DATA, default /tmp/pbc-sqlserver, remade when init.sql changes; port 5433 on a
# Unix socket there only)
# and front.py, which listens on 127.0.0.1:5432 (psqlodbc's default port), speaks PostgreSQL's
# wire protocol to psqlodbc and hands each T-SQL statement on translated. Builds odbc.c and
# registers it as the ODBC driver "SQL Server" (psqlodbc underneath) so CAccessDB's connection
# string works. Login sa / sa.
# Does nothing that is already done; logs go to $PBC_SQLSERVER_DATA/*.log.
set -e
here=$(cd "$(dirname "$0")" && pwd)
dir=${PBC_SQLSERVER_DATA:-/tmp/pbc-sqlserver}
bin=/usr/lib/postgresql/15/bin
as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
mkdir -p "$dir"; [ "$(id -u)" = 0 ] && chown postgres "$dir"
if [ -f "$dir/pg/PG_VERSION" ] && [ "$here/init.sql" -nt "$dir/pg/PG_VERSION" ]; then
	sh "$here/stop.sh"; rm -rf "$dir/pg"
fi
if [ ! -f "$dir/pg/PG_VERSION" ]; then
	as_pg "$bin/initdb" -D "$dir/pg" -U postgres -E UTF8 --locale=C.UTF-8 -A trust >/dev/null
	printf 'local all postgres trust\nlocal all all scram-sha-256\n' | as_pg tee "$dir/pg/pg_hba.conf" >/dev/null
	as_pg "$bin/pg_ctl" -D "$dir/pg" -l "$dir/pg.log" -w -o "-p 5433 -k $dir -c listen_addresses=''" start >/dev/null
	as_pg "$bin/psql" -q -h "$dir" -p 5433 -U postgres -d template1 -v ON_ERROR_STOP=1 -f "$here/init.sql" >/dev/null
	as_pg "$bin/pg_ctl" -D "$dir/pg" -w stop >/dev/null
fi
if ! as_pg "$bin/pg_ctl" -D "$dir/pg" status >/dev/null 2>&1; then
	as_pg "$bin/pg_ctl" -D "$dir/pg" -l "$dir/pg.log" -w -o "-p 5433 -k $dir -c listen_addresses=''" start >/dev/null
fi
drv=$(ls /usr/lib/*/odbc/psqlodbcw.so | head -n 1)
so=$dir/sqlserver-odbc.so
[ "$so" -nt "$here/odbc.c" ] || gcc -shared -fPIC -O2 -o "$so" "$here/odbc.c" -Wl,--no-as-needed "$drv" -Wl,-rpath,"$(dirname "$drv")" -ldl
if ! odbcinst -q -d -n "SQL Server" 2>/dev/null | grep -qx "Driver=$so"; then
	while odbcinst -q -d -n "SQL Server" >/dev/null 2>&1 && odbcinst -u -d -n "SQL Server" >/dev/null 2>&1; do :; done
	printf '[SQL Server]\nDescription=SQL Server stand-in (psqlodbc with odbc.c, to front.py)\nDriver=%s\n' "$so" | odbcinst -i -d -r >/dev/null
fi
if [ -f "$dir/front.pid" ] && kill -0 "$(cat "$dir/front.pid")" 2>/dev/null; then exit 0; fi
PBC_SQLSERVER_DATA=$dir nohup /usr/bin/python3 "$here/front.py" >>"$dir/front.log" 2>&1 &
echo $! > "$dir/front.pid"
for i in $(seq 50); do
	/usr/bin/python3 -c 'import socket; socket.create_connection(("127.0.0.1", 5432), 1)' 2>/dev/null && exit 0
	sleep 0.2
done
echo "SQL Server stand-in did not start (see $dir/front.log)" >&2; exit 1
