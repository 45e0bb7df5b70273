#!/usr/bin/env bash
# Installs what the service needs (PostgreSQL, libgdiplus), starts PostgreSQL on 127.0.0.1, creates
# the role and database of the connection string in src/appsettings.json and loads the schema.
# Safe to run again.
set -euo pipefail
cd "$(dirname "$0")/.."

DB_NAME=library
DB_USER=service
DB_PASSWORD=service

if ! dpkg -s postgresql libgdiplus >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql libgdiplus
fi

version=$(ls /usr/lib/postgresql | sort -n | tail -n 1)
pg_lsclusters -h | awk '{print $1" "$2}' | grep -qx "$version main" || pg_createcluster "$version" main
pg_ctlcluster "$version" main status >/dev/null 2>&1 || pg_ctlcluster "$version" main start

admin() { runuser -u postgres -- psql -v ON_ERROR_STOP=1 -qtA "$@"; }
for _ in $(seq 30); do admin -c 'SELECT 1' >/dev/null 2>&1 && break; sleep 1; done

[ "$(admin -c "SELECT 1 FROM pg_roles WHERE rolname = '$DB_USER'")" = 1 ] ||
    admin -c "CREATE ROLE $DB_USER LOGIN PASSWORD '$DB_PASSWORD'"
[ "$(admin -c "SELECT 1 FROM pg_database WHERE datname = '$DB_NAME'")" = 1 ] ||
    admin -c "CREATE DATABASE $DB_NAME OWNER $DB_USER"

PGOPTIONS="-c client_min_messages=warning" PGPASSWORD=$DB_PASSWORD psql -h 127.0.0.1 -U "$DB_USER" -d "$DB_NAME" -v ON_ERROR_STOP=1 -q \
    -f src/Database/schema.sql
