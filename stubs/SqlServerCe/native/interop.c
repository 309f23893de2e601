/*
 * Stands in for the native SQLite.Interop library that the managed System.Data.SQLite calls
 * (the package ships it for linux-x64 only). Built with gcc against the system libsqlite3: this
 * file implements the *_interop entry points from their managed signatures; forwarders.c
 * (generated at build time from `monodis --implmap`) forwards the plain sqlite3_* ones.
 * names.h (generated too) maps each function below to its hashed entry name.
 */
#include <stdint.h>
#include <string.h>
#include <sqlite3.h>
#include "names.h"

static int utf16_bytes(const void *p)
{
    const uint16_t *s = p;
    int n = 0;
    if (!s) return 0;
    while (s[n]) n++;
    return n * 2;
}

static const char *with_len8(const char *p, int *plen)
{
    *plen = p ? (int)strlen(p) : 0;
    return p;
}

static const void *with_len16(const void *p, int *plen)
{
    *plen = utf16_bytes(p);
    return p;
}

/* ---- strings with their byte length ---- */

const char *sqlite3_bind_parameter_name_interop(sqlite3_stmt *stmt, int i, int *plen)
{ return with_len8(sqlite3_bind_parameter_name(stmt, i), plen); }

const char *sqlite3_column_database_name_interop(sqlite3_stmt *stmt, int i, int *plen)
{ return with_len8(sqlite3_column_database_name(stmt, i), plen); }

const void *sqlite3_column_database_name16_interop(sqlite3_stmt *stmt, int i, int *plen)
{ return with_len16(sqlite3_column_database_name16(stmt, i), plen); }

const char *sqlite3_column_decltype_interop(sqlite3_stmt *stmt, int i, int *plen)
{ return with_len8(sqlite3_column_decltype(stmt, i), plen); }

const void *sqlite3_column_decltype16_interop(sqlite3_stmt *stmt, int i, int *plen)
{ return with_len16(sqlite3_column_decltype16(stmt, i), plen); }

const char *sqlite3_column_name_interop(sqlite3_stmt *stmt, int i, int *plen)
{ return with_len8(sqlite3_column_name(stmt, i), plen); }

const void *sqlite3_column_name16_interop(sqlite3_stmt *stmt, int i, int *plen)
{ return with_len16(sqlite3_column_name16(stmt, i), plen); }

const char *sqlite3_column_origin_name_interop(sqlite3_stmt *stmt, int i, int *plen)
{ return with_len8(sqlite3_column_origin_name(stmt, i), plen); }

const void *sqlite3_column_origin_name16_interop(sqlite3_stmt *stmt, int i, int *plen)
{ return with_len16(sqlite3_column_origin_name16(stmt, i), plen); }

const char *sqlite3_column_table_name_interop(sqlite3_stmt *stmt, int i, int *plen)
{ return with_len8(sqlite3_column_table_name(stmt, i), plen); }

const void *sqlite3_column_table_name16_interop(sqlite3_stmt *stmt, int i, int *plen)
{ return with_len16(sqlite3_column_table_name16(stmt, i), plen); }

const unsigned char *sqlite3_column_text_interop(sqlite3_stmt *stmt, int i, int *plen)
{
    const unsigned char *p = sqlite3_column_text(stmt, i);
    *plen = sqlite3_column_bytes(stmt, i);
    return p;
}

const void *sqlite3_column_text16_interop(sqlite3_stmt *stmt, int i, int *plen)
{
    const void *p = sqlite3_column_text16(stmt, i);
    *plen = sqlite3_column_bytes16(stmt, i);
    return p;
}

const char *sqlite3_errmsg_interop(sqlite3 *db, int *plen)
{ return with_len8(sqlite3_errmsg(db), plen); }

const unsigned char *sqlite3_value_text_interop(sqlite3_value *val, int *plen)
{
    const unsigned char *p = sqlite3_value_text(val);
    *plen = sqlite3_value_bytes(val);
    return p;
}

const void *sqlite3_value_text16_interop(sqlite3_value *val, int *plen)
{
    const void *p = sqlite3_value_text16(val);
    *plen = sqlite3_value_bytes16(val);
    return p;
}

/* ---- statements and connections ---- */

int sqlite3_prepare_interop(sqlite3 *db, const char *sql, int nbytes, sqlite3_stmt **stmt,
                            const char **tail, int *plen)
{
    int rc = sqlite3_prepare_v2(db, sql, nbytes, stmt, tail);
    /* the managed side reads the length of the SQL text that is left */
    *plen = *tail ? (int)strlen(*tail) : 0;
    return rc;
}

int sqlite3_table_column_metadata_interop(sqlite3 *db, const char *dbName, const char *tableName,
                                          const char *columnName, const char **dataType,
                                          const char **collSeq, int *notNull, int *primaryKey,
                                          int *autoInc, int *dtLen, int *csLen)
{
    int rc = sqlite3_table_column_metadata(db, dbName, tableName, columnName, dataType, collSeq,
                                           notNull, primaryKey, autoInc);
    *dtLen = *dataType ? (int)strlen(*dataType) : 0;
    *csLen = *collSeq ? (int)strlen(*collSeq) : 0;
    return rc;
}

int sqlite3_malloc_size_interop(void *p)
{ return (int)sqlite3_msize(p); }

int sqlite3_close_interop(sqlite3 *db)
{ return sqlite3_close_v2(db); }

int sqlite3_finalize_interop(sqlite3_stmt *stmt)
{ return sqlite3_finalize(stmt); }

int sqlite3_reset_interop(sqlite3_stmt *stmt)
{ return sqlite3_reset(stmt); }

int sqlite3_changes_interop(sqlite3 *db)
{ return sqlite3_changes(db); }

int sqlite3_backup_finish_interop(sqlite3_backup *p)
{ return sqlite3_backup_finish(p); }

int sqlite3_blob_close_interop(sqlite3_blob *p)
{ return sqlite3_blob_close(p); }

int sqlite3_create_function_interop(sqlite3 *db, const char *name, int nArg, int textRep, void *user,
                                    void (*func)(sqlite3_context *, int, sqlite3_value **),
                                    void (*step)(sqlite3_context *, int, sqlite3_value **),
                                    void (*final)(sqlite3_context *), int needCollSeq)
{
    (void)needCollSeq; /* collation lookups from functions are not offered */
    return sqlite3_create_function(db, name, nArg, textRep, user, func, step, final);
}

/* ---- this library's own build ---- */

const char *interop_libversion(void)
{ return SQLITE_VERSION; }

const char *interop_sourceid(void)
{ return SQLITE_SOURCE_ID; }

/* none of the optional interop features are built in */
int interop_compileoption_used(const char *name)
{ (void)name; return 0; }

const char *interop_compileoption_get(int n)
{ (void)n; return 0; }

/* ---- string functions the Entity Framework provider's SQL calls ---- */

/* length in bytes of the UTF-8 character starting at p */
static int u8len(const unsigned char *p)
{
    if (*p < 0x80) return 1;
    if ((*p & 0xE0) == 0xC0) return 2;
    if ((*p & 0xF0) == 0xE0) return 3;
    return 4;
}

/* byte offset of the n-th character (0-based), or the length when the text is shorter */
static int u8offset(const unsigned char *s, int len, int n)
{
    int off = 0;
    while (n-- > 0 && off < len) off += u8len(s + off);
    return off < len ? off : len;
}

static int u8count(const unsigned char *s, int len)
{
    int n = 0, off = 0;
    while (off < len) { off += u8len(s + off); n++; }
    return n;
}

static int any_null(int argc, sqlite3_value **argv)
{
    int i;
    for (i = 0; i < argc; i++)
        if (sqlite3_value_type(argv[i]) == SQLITE_NULL) return 1;
    return 0;
}

/* CHARINDEX(search, text [, start]): 1-based character position of search in text at or after
   start, 0 when it does not occur */
static void fn_charindex(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
    const unsigned char *z1, *z2;
    int n1, n2, start = 1, pos, off;
    if (any_null(argc, argv)) { sqlite3_result_null(ctx); return; }
    z1 = sqlite3_value_text(argv[0]); n1 = sqlite3_value_bytes(argv[0]);
    z2 = sqlite3_value_text(argv[1]); n2 = sqlite3_value_bytes(argv[1]);
    if (argc == 3 && (start = sqlite3_value_int(argv[2])) < 1) start = 1;
    pos = start;
    for (off = u8offset(z2, n2, start - 1); off + n1 <= n2; off += u8len(z2 + off), pos++) {
        if (memcmp(z2 + off, z1, n1) == 0) { sqlite3_result_int(ctx, pos); return; }
    }
    sqlite3_result_int(ctx, 0);
}

/* LEFTSTR(text, n): the first n characters */
static void fn_leftstr(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
    const unsigned char *z;
    int len, n;
    if (any_null(argc, argv)) { sqlite3_result_null(ctx); return; }
    z = sqlite3_value_text(argv[0]); len = sqlite3_value_bytes(argv[0]);
    n = sqlite3_value_int(argv[1]);
    sqlite3_result_text(ctx, (const char *)z, u8offset(z, len, n < 0 ? 0 : n), SQLITE_TRANSIENT);
}

/* RIGHTSTR(text, n): the last n characters */
static void fn_rightstr(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
    const unsigned char *z;
    int len, n, skip, off;
    if (any_null(argc, argv)) { sqlite3_result_null(ctx); return; }
    z = sqlite3_value_text(argv[0]); len = sqlite3_value_bytes(argv[0]);
    n = sqlite3_value_int(argv[1]);
    skip = u8count(z, len) - (n < 0 ? 0 : n);
    off = u8offset(z, len, skip < 0 ? 0 : skip);
    sqlite3_result_text(ctx, (const char *)z + off, len - off, SQLITE_TRANSIENT);
}

/* REVERSE(text): the characters in reverse order */
static void fn_reverse(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
    const unsigned char *z;
    char *out;
    int len, off = 0, n;
    if (any_null(argc, argv)) { sqlite3_result_null(ctx); return; }
    z = sqlite3_value_text(argv[0]); len = sqlite3_value_bytes(argv[0]);
    out = sqlite3_malloc(len + 1);
    if (!out) { sqlite3_result_error_nomem(ctx); return; }
    while (off < len) {
        n = u8len(z + off);
        if (off + n > len) n = len - off;
        memcpy(out + len - off - n, z + off, n);
        off += n;
    }
    sqlite3_result_text(ctx, out, len, sqlite3_free);
}

static void register_functions(sqlite3 *db)
{
    int flags = SQLITE_UTF8 | SQLITE_DETERMINISTIC;
    sqlite3_create_function(db, "charindex", 2, flags, 0, fn_charindex, 0, 0);
    sqlite3_create_function(db, "charindex", 3, flags, 0, fn_charindex, 0, 0);
    sqlite3_create_function(db, "leftstr", 2, flags, 0, fn_leftstr, 0, 0);
    sqlite3_create_function(db, "rightstr", 2, flags, 0, fn_rightstr, 0, 0);
    sqlite3_create_function(db, "reverse", 1, flags, 0, fn_reverse, 0, 0);
}

/* extFuncs bit 0: the connection wants the extension functions (it is clear when the
   connection string asks for none) */
int sqlite3_open_interop(const char *filename, const char *vfsName, int flags, int extFuncs,
                         sqlite3 **ppdb)
{
    int rc = sqlite3_open_v2(filename, ppdb, flags, vfsName);
    if (rc != SQLITE_OK) {
        sqlite3_close(*ppdb);
        *ppdb = 0;
        return rc;
    }
    if (extFuncs & 1) register_functions(*ppdb);
    return rc;
}

int sqlite3_open16_interop(const char *filename, const char *vfsName, int flags, int extFuncs,
                           sqlite3 **ppdb)
{
    int rc = sqlite3_open_interop(filename, vfsName, flags, extFuncs, ppdb);
    if (rc == SQLITE_OK)
        rc = sqlite3_exec(*ppdb, "PRAGMA encoding = \"UTF-16\"", 0, 0, 0);
    return rc;
}
