#!/usr/bin/env bash
# Stops the SQL Server stand-in started by scripts/db-start.sh (and PostgreSQL with --all).
RUN="${SQLSTUB_RUN:-/tmp/evvafen-sqlstub}"
if [ -f "$RUN/sqlserver.pid" ]; then kill "$(cat "$RUN/sqlserver.pid")" 2>/dev/null || true; rm -f "$RUN/sqlserver.pid"; fi
if [ "${1:-}" = "--all" ]; then pg_ctlcluster 15 main stop || true; fi
