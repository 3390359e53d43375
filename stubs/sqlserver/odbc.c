/* Part of the SQL Server stand-in: the ODBC driver registered as "SQL Server". It is psqlodbc
 * (linked in; every ODBC function not defined here is psqlodbc's) except that a column front.py
 * marks as T-SQL tinyint (PostgreSQL type "char" in the row description) is described as an
 * unsigned SQL_TINYINT, so .NET reads it as Byte as it does from SQL Server. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <string.h>
#include <sql.h>
#include <sqlext.h>

typedef SQLRETURN (*colattr_fn)(SQLHSTMT, SQLUSMALLINT, SQLUSMALLINT, SQLPOINTER, SQLSMALLINT, SQLSMALLINT *, SQLLEN *);
typedef SQLRETURN (*describe_fn)(SQLHSTMT, SQLUSMALLINT, SQLPOINTER, SQLSMALLINT, SQLSMALLINT *, SQLSMALLINT *, SQLULEN *, SQLSMALLINT *, SQLSMALLINT *);

static int tinyint(SQLHSTMT stmt, SQLUSMALLINT col)
{
	colattr_fn real = (colattr_fn)dlsym(RTLD_NEXT, "SQLColAttribute");
	char name[16] = "";
	return SQL_SUCCEEDED(real(stmt, col, SQL_DESC_TYPE_NAME, name, sizeof name, NULL, NULL)) && strcmp(name, "char") == 0;
}

static SQLRETURN colattr(const char *fn, SQLHSTMT stmt, SQLUSMALLINT col, SQLUSMALLINT field, SQLPOINTER cattr, SQLSMALLINT len, SQLSMALLINT *outlen, SQLLEN *num)
{
	SQLRETURN r = ((colattr_fn)dlsym(RTLD_NEXT, fn))(stmt, col, field, cattr, len, outlen, num);
	if (SQL_SUCCEEDED(r) && num && tinyint(stmt, col)) {
		if (field == SQL_DESC_CONCISE_TYPE || field == SQL_DESC_TYPE || field == SQL_COLUMN_TYPE) *num = SQL_TINYINT;
		if (field == SQL_DESC_UNSIGNED) *num = SQL_TRUE;
	}
	return r;
}

static SQLRETURN describe(const char *fn, SQLHSTMT stmt, SQLUSMALLINT col, SQLPOINTER name, SQLSMALLINT len, SQLSMALLINT *namelen, SQLSMALLINT *type, SQLULEN *size, SQLSMALLINT *digits, SQLSMALLINT *nullable)
{
	SQLRETURN r = ((describe_fn)dlsym(RTLD_NEXT, fn))(stmt, col, name, len, namelen, type, size, digits, nullable);
	if (SQL_SUCCEEDED(r) && type && tinyint(stmt, col)) {
		*type = SQL_TINYINT;
		if (size) *size = 3;
	}
	return r;
}

SQLRETURN SQL_API SQLColAttribute(SQLHSTMT s, SQLUSMALLINT c, SQLUSMALLINT f, SQLPOINTER a, SQLSMALLINT l, SQLSMALLINT *o, SQLLEN *n)
{ return colattr("SQLColAttribute", s, c, f, a, l, o, n); }
SQLRETURN SQL_API SQLColAttributeW(SQLHSTMT s, SQLUSMALLINT c, SQLUSMALLINT f, SQLPOINTER a, SQLSMALLINT l, SQLSMALLINT *o, SQLLEN *n)
{ return colattr("SQLColAttributeW", s, c, f, a, l, o, n); }
SQLRETURN SQL_API SQLDescribeCol(SQLHSTMT s, SQLUSMALLINT c, SQLCHAR *n, SQLSMALLINT l, SQLSMALLINT *nl, SQLSMALLINT *t, SQLULEN *z, SQLSMALLINT *d, SQLSMALLINT *u)
{ return describe("SQLDescribeCol", s, c, n, l, nl, t, z, d, u); }
SQLRETURN SQL_API SQLDescribeColW(SQLHSTMT s, SQLUSMALLINT c, SQLWCHAR *n, SQLSMALLINT l, SQLSMALLINT *nl, SQLSMALLINT *t, SQLULEN *z, SQLSMALLINT *d, SQLSMALLINT *u)
{ return describe("SQLDescribeColW", s, c, n, l, nl, t, z, d, u); }
