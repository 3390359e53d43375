#!/bin/sh
# Starts the server stand-in (server.py) in the background unless it already runs.
# Pipe /tmp/pbcsrv/pipe, sub-manager port $1 (default 1024) on 127.0.0.1, log /tmp/pbcsrv/server.log.
# /tmp/pbcsrv/TEMP is the server's %SystemRoot%\TEMP (SystemRoot=/tmp/pbcsrv for the program),
# where the program leaves pbcUI2Sv.tmp for DELSUBMANAGER and COLLECTLOG.
DIR=/tmp/pbcsrv
mkdir -p $DIR/TEMP
if [ -f $DIR/server.pid ] && kill -0 "$(cat $DIR/server.pid)" 2>/dev/null; then exit 0; fi
rm -f $DIR/pipe
nohup /usr/bin/python3 "$(dirname "$0")/server.py" "$@" >>$DIR/server.out 2>&1 &
echo $! >$DIR/server.pid
i=0
while [ ! -S $DIR/pipe ] && [ $i -lt 50 ]; do sleep 0.1; i=$((i+1)); done
[ -S $DIR/pipe ]
