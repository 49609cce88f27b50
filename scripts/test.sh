#!/usr/bin/env bash
# Builds everything and runs the tests on a clean checkout: installs what is missing, starts
# PostgreSQL and the SQL Server stand-in with the schema loaded, then runs the xunit tests.
set -e
cd "$(dirname "$0")/.."
bash scripts/install-deps.sh
# The tests run on a freshly loaded database, so earlier runs leave nothing behind.
bash scripts/db-start.sh --reload
export MONO_IOMAP=all
dotnet build EvvaFen.slnx -v q -nologo
cd tests
xvfb-run -a dotnet test --no-build -nologo "$@"
