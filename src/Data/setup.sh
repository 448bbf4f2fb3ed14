#!/bin/sh
# Creates the role, the database and the table that the App.config connection strings name.
set -e
su postgres -c "psql -q -v ON_ERROR_STOP=1" <<'SQL'
SELECT 'CREATE ROLE talsanix LOGIN PASSWORD ''talsanix''' WHERE NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'talsanix')\gexec
SELECT 'CREATE DATABASE talsanix OWNER talsanix' WHERE NOT EXISTS (SELECT FROM pg_database WHERE datname = 'talsanix')\gexec
SQL
PGPASSWORD=talsanix psql -q -v ON_ERROR_STOP=1 -h localhost -U talsanix -d talsanix -f "$(dirname "$0")/schema.sql"
