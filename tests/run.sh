#!/bin/bash
# Installs and starts what the tests need (Mono, Xvfb, PostgreSQL), then builds and runs them.
set -euo pipefail
cd "$(dirname "$0")/.."
packages="mono-devel libmono-system-windows-forms4.0-cil xvfb xauth postgresql"
dpkg -s $packages >/dev/null 2>&1 || { apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $packages; }
# Waits for the server, starting it while it is down (a restart by the machine may be under way).
for try in $(seq 30); do
  pg_isready -q && break
  pg_ctlcluster 15 main status >/dev/null || pg_ctlcluster 15 main start || true
  sleep 1
done
bash src/Data/setup.sh
MONO_IOMAP=all xvfb-run -a dotnet test tests
