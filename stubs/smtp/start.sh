#!/bin/sh
# Stand-in for the mail server: starts Debian's aiosmtpd on 127.0.0.1:25 (the port the report
# mail is sent to) with keep.py, which keeps each mail as an .eml file per recipient in
# $PBC_SMTP_DIR (default /tmp/pbc-smtp/mail). Does nothing if it is already running.
here=$(cd "$(dirname "$0")" && pwd)
dir=${PBC_SMTP_DIR:-/tmp/pbc-smtp}
mkdir -p "$dir/mail"
if [ -f "$dir/smtp.pid" ] && kill -0 "$(cat "$dir/smtp.pid")" 2>/dev/null; then exit 0; fi
PYTHONPATH="$here" /usr/bin/python3 -m aiosmtpd -n -c keep.Keep "$dir/mail" -l 127.0.0.1:25 >"$dir/smtp.log" 2>&1 &
echo $! > "$dir/smtp.pid"
for i in $(seq 50); do
	/usr/bin/python3 -c "import socket; socket.create_connection(('127.0.0.1', 25)).close()" 2>/dev/null && exit 0
	sleep 0.2
done
echo "aiosmtpd did not start" >&2; exit 1
