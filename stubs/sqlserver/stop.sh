#!/bin/sh
# Stops the SQL Server stand-in (front.py and its PostgreSQL) that start.sh started.
dir=${PBC_SQLSERVER_DATA:-/tmp/pbc-sqlserver}
if [ -f "$dir/front.pid" ]; then
	pid=$(cat "$dir/front.pid")
	kill "$pid" 2>/dev/null
	for i in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
	rm -f "$dir/front.pid"
fi
if [ -f "$dir/pg/PG_VERSION" ]; then
	if [ "$(id -u)" = 0 ]; then runuser -u postgres -- /usr/lib/postgresql/15/bin/pg_ctl -D "$dir/pg" -w stop >/dev/null 2>&1
	else /usr/lib/postgresql/15/bin/pg_ctl -D "$dir/pg" -w stop >/dev/null 2>&1; fi
fi
exit 0
