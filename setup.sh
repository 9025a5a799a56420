#!/usr/bin/env bash
# Installs and starts what a run needs; safe to run again: Mono, PostgreSQL 15 with the quiz database,
# and the Azurite storage server's queue (10001) and table (10002) services on 127.0.0.1.
set -e
cd "$(dirname "$0")"
dpkg -s mono-devel postgresql >/dev/null 2>&1 || {
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel postgresql
}
[ -d /etc/postgresql/15/main ] || pg_createcluster 15 main
pg_ctlcluster 15 main status >/dev/null || pg_ctlcluster 15 main start
runuser -u postgres -- psql -qc "CREATE ROLE quiz LOGIN PASSWORD 'quiz'" 2>/dev/null || true
runuser -u postgres -- createdb -O quiz quiz 2>/dev/null || true
PGOPTIONS=--client-min-messages=warning PGPASSWORD=quiz psql -q -h localhost -U quiz -v ON_ERROR_STOP=1 -f BLL/schema.sql quiz

[ -x node_modules/.bin/azurite-queue ] || npm install --no-audit --no-fund
up() { (exec 3<>/dev/tcp/127.0.0.1/$1) 2>/dev/null; }
for service in queue:10001 table:10002; do
    name=${service%:*}
    up ${service#*:} || setsid -f node_modules/.bin/azurite-$name --silent --location .azurite --${name}Host 127.0.0.1 </dev/null >/dev/null 2>&1
done
for i in $(seq 60); do
    up 10001 && up 10002 && exit 0
    sleep 1
done
echo "Azurite did not answer" >&2
exit 1
