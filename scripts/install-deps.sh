#!/usr/bin/env bash
# Installs from Debian's packages what the build, the programs and the tests need and is missing:
# Mono with Windows Forms, Xvfb, libgdiplus and PostgreSQL 15.
set -e
need=()
for p in mono-devel libmono-system-windows-forms4.0-cil libgdiplus xvfb xauth postgresql; do
  dpkg -s "$p" >/dev/null 2>&1 || need+=("$p")
done
if [ ${#need[@]} -gt 0 ]; then
  echo "installing: ${need[*]}"
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -q >/dev/null || true
  apt-get install -y -q "${need[@]}" >/dev/null
fi
