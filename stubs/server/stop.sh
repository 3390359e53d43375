#!/bin/sh
# Stops the server stand-in started by start.sh.
DIR=/tmp/pbcsrv
[ -f $DIR/server.pid ] && kill "$(cat $DIR/server.pid)" 2>/dev/null
rm -f $DIR/server.pid $DIR/pipe
exit 0
