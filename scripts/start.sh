#!/usr/bin/env bash
# Starts one of the programs on this machine with what it needs: installs what is missing, starts
# PostgreSQL and the SQL Server stand-in (schema loaded once), builds, and runs the program under
# Mono (under Xvfb when there is no display).
#   scripts/start.sh evvafen [/A|/R|/U]     the reconciliation program (login window, or a batch switch)
#   scripts/start.sh auditlogviewer         the audit log viewer
set -e
cd "$(dirname "$0")/.."
case "${1:-evvafen}" in
  evvafen) exe=001_EvvaFen/bin/Debug/net48/EvvaFen.exe ;;
  auditlogviewer) exe=002_AuditLogViewer/bin/Debug/net48/AuditLogViewer.exe ;;
  *) echo "usage: scripts/start.sh evvafen|auditlogviewer [args]" >&2; exit 2 ;;
esac
shift || true
bash scripts/install-deps.sh
bash scripts/db-start.sh
dotnet build EvvaFen.slnx -v q -nologo
export MONO_IOMAP=all
if [ -n "$DISPLAY" ]; then
  exec mono "$exe" "$@"
else
  exec xvfb-run -a mono "$exe" "$@"
fi
