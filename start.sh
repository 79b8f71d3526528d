#!/usr/bin/env bash
# Builds the site, starts MariaDB when it is not answering, loads db/schema.sql and
# serves http://127.0.0.1:8080/DumpComponentInfoInDB.aspx (nginx + fastcgi-mono-server4) until stopped.
set -e
cd "$(dirname "$0")"
dotnet build src -nologo -v q
if ! mysqladmin ping > /dev/null 2>&1
then
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    mysqld_safe > /dev/null &
    until mysqladmin ping > /dev/null 2>&1; do sleep 1; done
fi
mysql < db/schema.sql
trap 'kill 0' EXIT
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD" -c nginx.conf
