#!/usr/bin/env bash
# Starts the database side of EvvaFen: PostgreSQL 15, the SQL Server stand-in (stubs/SqlServer) in front of it,
# and loads the schema 001_EvvaFen/Database/EvvaFen.sql into database EvvaFen2 once.
#
#   scripts/db-start.sh [--reload] [--restart]
#     --reload   drop EvvaFen2 and load the schema again
#     --restart  stop a running stand-in and start the freshly built one
# Environment: SQLSTUB_PORT (1433), EVVAFEN_DB (EvvaFen2), PGPASSWORD (postgres), SQLSTUB_RUN (/tmp/evvafen-sqlstub).
# The program then connects with: Data Source=127.0.0.1,1433;Initial Catalog=EvvaFen2;User Id=sa;Password=any
set -euo pipefail
ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
PORT="${SQLSTUB_PORT:-1433}"
DB="${EVVAFEN_DB:-EvvaFen2}"
RUN="${SQLSTUB_RUN:-/tmp/evvafen-sqlstub}"
export PGPASSWORD="${PGPASSWORD:-postgres}" PGOPTIONS="-c client_min_messages=warning"
export SQLSTUB_PG="Host=127.0.0.1;Port=5432;Username=postgres;Password=$PGPASSWORD"
RELOAD=0; RESTART=0
for a in "$@"; do case "$a" in --reload) RELOAD=1 ;; --restart) RESTART=1 ;; *) echo "unknown option $a" >&2; exit 2 ;; esac; done
mkdir -p "$RUN"

# 1. PostgreSQL (Debian's cluster 15/main), with a password for TCP logins as postgres
if ! command -v pg_ctlcluster >/dev/null; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql-15 >/dev/null
fi
if ! pg_lsclusters -h | awk '$1=="15" && $2=="main"' | grep -q online; then
  setsid pg_ctlcluster 15 main start </dev/null >/dev/null 2>&1 || pg_ctlcluster 15 main start
fi
for i in $(seq 1 60); do pg_isready -q -h 127.0.0.1 -p 5432 && break; sleep 0.5; done
pg_isready -q -h 127.0.0.1 -p 5432 || { echo "PostgreSQL did not start" >&2; exit 1; }
if ! psql -h 127.0.0.1 -U postgres -d postgres -Atc "select 1" >/dev/null 2>&1; then
  su postgres -c "psql -q -c \"ALTER USER postgres PASSWORD '$PGPASSWORD'\"" >/dev/null
fi

# 2. Build the stand-in
dotnet build "$ROOT/stubs/SqlServer/SqlServer.csproj" -c Release -nologo -v q -clp:ErrorsOnly >"$RUN/build.log" 2>&1 \
  || { cat "$RUN/build.log" >&2; exit 1; }
DLL="$ROOT/stubs/SqlServer/bin/Release/net10.0/SqlServer.dll"

# 3. Load the schema once (through the stand-in's translator, --load mode)
loaded() { psql -h 127.0.0.1 -U postgres -d "${DB,,}" -Atc "select count(*) from tds.loaded" 2>/dev/null | grep -qv '^0$'; }
if [ "$RELOAD" = 1 ] || ! loaded; then
  psql -h 127.0.0.1 -U postgres -d postgres -qc "DROP DATABASE IF EXISTS \"${DB,,}\" WITH (FORCE)" >/dev/null
  if ! dotnet "$DLL" --load "$DB" "$ROOT/001_EvvaFen/Database/EvvaFen.sql"; then
    psql -h 127.0.0.1 -U postgres -d postgres -qc "DROP DATABASE IF EXISTS \"${DB,,}\" WITH (FORCE)" >/dev/null
    echo "loading the schema failed" >&2; exit 1
  fi
fi

# 4. Start the stand-in in the background unless it already answers
answers() { (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null; }
if [ "$RESTART" = 1 ] && [ -f "$RUN/sqlserver.pid" ]; then
  kill "$(cat "$RUN/sqlserver.pid")" 2>/dev/null || true; rm -f "$RUN/sqlserver.pid"; sleep 1
fi
if ! answers; then
  setsid nohup dotnet "$DLL" --port "$PORT" </dev/null >>"$RUN/sqlserver.log" 2>&1 &
  echo $! >"$RUN/sqlserver.pid"
  for i in $(seq 1 100); do answers && break; sleep 0.2; done
  answers || { echo "the SQL Server stand-in did not start; see $RUN/sqlserver.log" >&2; tail -20 "$RUN/sqlserver.log" >&2; exit 1; }
fi
echo "SQL Server stand-in on 127.0.0.1,$PORT (database $DB, log $RUN/sqlserver.log)"
