#!/usr/bin/env bash
# Starts the local PostgreSQL cluster if it is not running and gives the postgres user the password the server stand-in uses.
set -euo pipefail
ver=$(ls /usr/lib/postgresql | sort -n | tail -1)
pg_lsclusters -h | grep -q online || pg_ctlcluster "$ver" main start
for i in $(seq 30); do su postgres -c "psql -qAtc 'select 1'" >/dev/null 2>&1 && break; sleep 1; done
su postgres -c "psql -qc \"ALTER USER postgres PASSWORD 'pdm'\"" >/dev/null
