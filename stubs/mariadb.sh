#!/usr/bin/env bash
# Stand-in for the VelmeTo database server: installs Debian's MariaDB when it is missing, starts
# it, creates the database velmeto and its user, and loads VelmeTo.shared/schema.sql.
set -euo pipefail
cd "$(dirname "$0")/.."
if ! command -v mariadbd >/dev/null; then
    apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q mariadb-server
fi
if ! mariadb-admin ping >/dev/null 2>&1; then
    service mariadb start
fi
mariadb -e "CREATE DATABASE IF NOT EXISTS velmeto;
  CREATE USER IF NOT EXISTS 'velmeto'@'localhost' IDENTIFIED BY 'velmeto';
  GRANT ALL ON velmeto.* TO 'velmeto'@'localhost';"
mariadb velmeto < VelmeTo.shared/schema.sql
