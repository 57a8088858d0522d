#!/bin/bash
# Starts the local MariaDB server if it isn't running, and creates the database, the user and the table
# that src/App.config names (DataBaseOwner, DataBaseUser, DataBasePW).
set -e
cd "$(dirname "$0")"
mariadb-admin ping >/dev/null 2>&1 || service mariadb start
mariadb <<'SQL'
CREATE DATABASE IF NOT EXISTS mellezo;
CREATE USER IF NOT EXISTS 'mellezo'@'localhost' IDENTIFIED BY 'mellezo';
GRANT ALL ON mellezo.* TO 'mellezo'@'localhost';
SQL
mariadb mellezo < src/KQ0P0DOK.sql
