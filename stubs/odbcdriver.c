/*
 * Stand-in ODBC driver (not the real one): the Windows drivers that DatabaseUpdater
 * recognises (odbcjt32.dll, sqlsrv32.dll, myodbc3.dll) can't be had here. Built once for
 * each, it answers SQL_DRIVER_NAME with the DRIVER_NAME given at build time (through
 * SQLGetInfoW too when built with WIDE, for a Unicode driver) and turns "select top N rest"
 * into "select rest limit N" for SQLExecDirect; every other call is served by the Debian
 * ODBC driver it is linked against (see stubs/setup.sh).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sql.h>
#include <sqlext.h>
#include <sqlucode.h>

static void put(void *d, long *k, unsigned c, int w)
{
	if(w)
		((SQLWCHAR *)d)[*k] = c;
	else
		((char *)d)[*k] = c;
	(*k)++;
}

static const char *blanks(const char *s, const char *end)
{
	while(s < end && (*s == ' ' || *s == '\t' || *s == '\r' || *s == '\n'))
		s++;
	return s;
}

/* The text after the lowercase word at s and the blanks that follow it, or NULL. */
static const char *word(const char *s, const char *end, const char *text)
{
	for(; *text; text++, s++)
		if(s >= end || (*s | 32) != *text)
			return NULL;
	return blanks(s, end) > s ? blanks(s, end) : NULL;
}

/* A new copy of the statement with its TOP moved to a LIMIT, or NULL when it has none. */
static char *untop(const char *s, SQLINTEGER *n)
{
	const char *end = s + (*n == SQL_NTS ? (SQLINTEGER)strlen(s) : *n), *p, *d;
	char *out;
	p = word(blanks(s, end), end, "select");
	if(!p || !(p = d = word(p, end, "top")))
		return NULL;
	while(p < end && *p >= '0' && *p <= '9')
		p++;
	if(p == d || blanks(p, end) == p)
		return NULL;
	out = malloc(end - s + 16);
	*n = sprintf(out, "select %.*s limit %.*s", (int)(end - blanks(p, end)), blanks(p, end), (int)(p - d), d);
	return out;
}

SQLRETURN SQL_API SQLExecDirect(SQLHSTMT stmt, SQLCHAR *text, SQLINTEGER len)
{
	SQLRETURN (*real)(SQLHSTMT, SQLCHAR *, SQLINTEGER) = dlsym(RTLD_NEXT, "SQLExecDirect");
	SQLINTEGER n = len;
	char *sql = untop((const char *)text, &n);
	SQLRETURN ret = sql ? real(stmt, (SQLCHAR *)sql, n) : real(stmt, text, len);
	free(sql);
	return ret;
}

/* Writes DRIVER_NAME in units of w bytes; max and *len count bytes. */
static SQLRETURN driverName(SQLPOINTER value, SQLSMALLINT max, SQLSMALLINT *len, int w)
{
	long k = 0, j, n = strlen(DRIVER_NAME), size = w ? sizeof(SQLWCHAR) : 1;
	if(len)
		*len = n * size;
	if(!value)
		return SQL_SUCCESS;
	if(max < size)
		return SQL_SUCCESS_WITH_INFO;
	for(j = 0; j < n && (j + 2) * size <= max; j++)
		put(value, &k, DRIVER_NAME[j], w);
	put(value, &k, 0, w);
	return j < n ? SQL_SUCCESS_WITH_INFO : SQL_SUCCESS;
}

SQLRETURN SQL_API SQLGetInfo(SQLHDBC dbc, SQLUSMALLINT type, SQLPOINTER value, SQLSMALLINT max, SQLSMALLINT *len)
{
	SQLRETURN (*real)(SQLHDBC, SQLUSMALLINT, SQLPOINTER, SQLSMALLINT, SQLSMALLINT *) = dlsym(RTLD_NEXT, "SQLGetInfo");
	return type == SQL_DRIVER_NAME ? driverName(value, max, len, 0) : real(dbc, type, value, max, len);
}

#ifdef WIDE
SQLRETURN SQL_API SQLGetInfoW(SQLHDBC dbc, SQLUSMALLINT type, SQLPOINTER value, SQLSMALLINT max, SQLSMALLINT *len)
{
	SQLRETURN (*real)(SQLHDBC, SQLUSMALLINT, SQLPOINTER, SQLSMALLINT, SQLSMALLINT *) = dlsym(RTLD_NEXT, "SQLGetInfoW");
	return type == SQL_DRIVER_NAME ? driverName(value, max, len, 1) : real(dbc, type, value, max, len);
}
#endif
