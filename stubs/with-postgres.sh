#!/usr/bin/env bash
# Stand-in for a Mimer SQL server: runs COMMAND... against a throwaway PostgreSQL 15 on 127.0.0.1,
# with MIMER_CONNECTION set to its connection string, and stops it when the command ends.
set -e
bin=/usr/lib/postgresql/15/bin
if [ ! -x $bin/postgres ]; then
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql-15
fi
dir=$(mktemp -d)
port=$((20000 + RANDOM % 20000))
as_server() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
[ "$(id -u)" = 0 ] && chown postgres "$dir"
as_server $bin/initdb -D "$dir/data" -U mimer -A trust >/dev/null
as_server $bin/pg_ctl -D "$dir/data" -l "$dir/log" -w -o "-k $dir -c listen_addresses=127.0.0.1 -p $port" start >/dev/null
trap 'as_server $bin/pg_ctl -D "$dir/data" -m fast stop >/dev/null; rm -rf "$dir"' EXIT
export MIMER_CONNECTION="Host=127.0.0.1;Port=$port;Username=mimer;Database=postgres"
"$@"
