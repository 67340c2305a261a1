#!/usr/bin/env bash
# Sets up SketchChim's office database on this machine: installs and starts the Firebird 3 server,
# creates the database (schema.sql, data.sql) and its user, puts the Beldadex ini and XML files into
# the configuration folder and writes the registry keys that point the configuration at them.
# Usage: setup.sh [--reset]   (--reset creates the database anew unless another program has it open;
# otherwise an existing one stays)
set -e
cd "$(dirname "$0")"
export DEBIAN_FRONTEND=noninteractive
CONFIG_DIR=${SKETCHCHIM_CONFIG:-/var/lib/sketchchim}
DB_FILE=/var/lib/firebird/3.0/data/sketchchim.fdb
DB_USER=SKETCHCHIM
DB_PASSWORD=sketchchim

if ! command -v isql-fb >/dev/null 2>&1; then
  apt-get update -qq
  apt-get install -y -qq firebird3.0-server firebird3.0-utils >/dev/null
fi
if ! (exec 3<>/dev/tcp/127.0.0.1/3050) 2>/dev/null; then
  service firebird3.0 start >/dev/null
  for i in $(seq 1 30); do (exec 3<>/dev/tcp/127.0.0.1/3050) 2>/dev/null && break; sleep 1; done
fi
SYSDBA_PASSWORD=$(. /etc/firebird/3.0/SYSDBA.password; echo "$ISC_PASSWORD")
isql() { isql-fb -q -ch UTF8 -user SYSDBA -password "$SYSDBA_PASSWORD" "$@"; }

if [ "$1" = "--reset" ] && [ -f "$DB_FILE" ]; then
  # A database another program has open stays as it is.
  echo "DROP DATABASE;" | isql "127.0.0.1:$DB_FILE" 2>/dev/null || true
  [ -f "$DB_FILE" ] && echo "setup: $DB_FILE is in use and stays as it is"
fi
if [ ! -f "$DB_FILE" ]; then
  { echo "CREATE DATABASE '127.0.0.1:$DB_FILE' DEFAULT CHARACTER SET ISO8859_1;"
    cat schema.sql data.sql
    echo "CREATE OR ALTER USER $DB_USER PASSWORD '$DB_PASSWORD';"
    sed -nE 's/^CREATE (TABLE|VIEW) ([A-Z0-9_$]+).*/GRANT ALL ON \2 TO '$DB_USER';/p' schema.sql
    sed -nE 's/^CREATE PROCEDURE ([A-Z0-9_$]+).*/GRANT EXECUTE ON PROCEDURE \1 TO '$DB_USER';/p' schema.sql
    echo "GRANT USAGE ON GENERATOR G\$ID TO $DB_USER;"
    echo "COMMIT;"
  } | isql -bail
fi

mkdir -p "$CONFIG_DIR/DATA"
cp Beldadex.ini jalvoro.xml MEISTER.xml "$CONFIG_DIR/"
for f in ftp.xml; do [ -f "$CONFIG_DIR/$f" ] || cp "$f" "$CONFIG_DIR/"; done

# The registry (Mono keeps it under /etc/mono/registry). The configuration opens the 32-bit view,
# which a 64-bit process finds under Wow6432Node. No key names a licence file.
csharp -e "
var lm = Microsoft.Win32.Registry.LocalMachine;
foreach (var view in new[] { @\"SOFTWARE\", @\"SOFTWARE\Wow6432Node\" }) {
  var k = lm.CreateSubKey(view + @\"\Beldadex\Config\Standard\");
  k.SetValue(\"IniPath\", \"$CONFIG_DIR/\"); k.Close();
  k = lm.CreateSubKey(view + @\"\Beldadex\ProgData\");
  k.SetValue(\"ProgPath\", \"$CONFIG_DIR/\"); k.SetValue(\"DataPath\", \"$CONFIG_DIR/DATA/\"); k.Close();
  k = lm.CreateSubKey(view + @\"\Microsoft\Windows\CurrentVersion\App Paths\Beldadex.exe\");
  k.SetValue(\"\", \"$CONFIG_DIR/Beldadex.exe\"); k.Close();
}"
echo "SketchChim database ready: 127.0.0.1/3050:$DB_FILE, configuration in $CONFIG_DIR"
