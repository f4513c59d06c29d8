#!/bin/bash
# Sets up this machine's database hosts, run as root: the Debian packages the README's
# commands need, the stand-in ODBC drivers of odbcdriver.c, MariaDB with its events
# database, and the DSNs EventsMySQL, EventsAccess, EventsSQLServer and EventsMariaDB.
set -e
cd "$(dirname "$0")"
packages="mono-devel xvfb xauth mariadb-server odbc-mariadb libsqliteodbc unixodbc unixodbc-dev sqlite3"
if [ "$(dpkg-query -W -f '${db:Status-Abbrev}\n' $packages 2> /dev/null | grep -c ^ii)" != "$(echo $packages | wc -w)" ]; then
	apt-get update -qq
	DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $packages > /dev/null
fi
odbc=/usr/lib/$(gcc -print-multiarch)/odbc
lib=/usr/local/lib/odbc-standins
data=/var/lib/events-standins
mkdir -p $lib $data
build() # name, Windows driver file name, Debian driver, extra flags
{
	if [ ! -f $lib/$1.so ] || [ odbcdriver.c -nt $lib/$1.so ]; then
		gcc -shared -fPIC -O2 -o $lib/$1.so odbcdriver.c -DDRIVER_NAME="\"$2\"" $4 \
			-Wl,--no-as-needed -L$odbc -l:$3 -Wl,-rpath,$odbc -ldl
	fi
}
build odbcjt32 odbcjt32.dll libsqlite3odbc.so
build sqlsrv32 sqlsrv32.dll libsqlite3odbc.so
build myodbc3 myodbc3.dll libmaodbc.so -DWIDE
if ! odbcinst -q -s -n EventsMariaDB > /dev/null 2>&1; then
	odbcinst -i -d -r > /dev/null <<EOT
[Access Stand-in]
Driver=$lib/odbcjt32.so
[SQL Server Stand-in]
Driver=$lib/sqlsrv32.so
[MySQL Stand-in]
Driver=$lib/myodbc3.so
EOT
	odbcinst -i -s -l -r > /dev/null <<EOT
[EventsAccess]
Driver=Access Stand-in
Database=$data/access.db
[EventsSQLServer]
Driver=SQL Server Stand-in
Database=$data/sqlserver.db
[EventsMySQL]
Driver=MySQL Stand-in
Server=localhost
Database=events
[EventsMariaDB]
Driver=MariaDB Unicode
Server=localhost
Database=events
EOT
fi
mariadb-admin ping > /dev/null 2>&1 || service mariadb start > /dev/null
mariadb <<EOT
CREATE DATABASE IF NOT EXISTS events;
CREATE USER IF NOT EXISTS events@localhost IDENTIFIED BY 'events';
GRANT ALL ON events.* TO events@localhost;
CREATE TABLE IF NOT EXISTS events.systemevents (ID int auto_increment PRIMARY KEY, Message text);
EOT
for db in access sqlserver; do
	sqlite3 $data/$db.db "CREATE TABLE IF NOT EXISTS systemevents (ID COUNTER PRIMARY KEY, Message MEMO);"
done
