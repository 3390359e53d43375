#!/bin/sh
# Stops the mail server stand-in started by start.sh.
dir=${PBC_SMTP_DIR:-/tmp/pbc-smtp}
[ -f "$dir/smtp.pid" ] && kill "$(cat "$dir/smtp.pid")" 2>/dev/null; rm -f "$dir/smtp.pid"
