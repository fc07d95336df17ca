/* Stand-in for System.Data.SQLite's native SQLite.Interop library on Linux (built by SQLite.Interop.targets):
   the *_interop functions and overload names the managed assembly imports, each over Debian's libsqlite3. */
#include <string.h>
#include <sqlite3.h>

#define EXPORT __attribute__((visibility("default")))

static void last_rows_affected(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
    sqlite3_result_int(ctx, sqlite3_changes(sqlite3_context_db_handle(ctx)));
}

static int opened(int rc, sqlite3 *db)
{
    if (rc == SQLITE_OK)
        rc = sqlite3_create_function(db, "last_rows_affected", 0, SQLITE_UTF8, 0, last_rows_affected, 0, 0);
    return rc;
}

static const char *text(const char *s, int *len) { *len = s ? (int)strlen(s) : 0; return s; }

static const void *text16(const void *s, int *len)
{
    const unsigned short *p = s;
    int n = 0;
    while (p && p[n]) n++;
    *len = n * 2;
    return s;
}

EXPORT const char *interop_libversion(void) { return sqlite3_libversion(); }
EXPORT const char *interop_sourceid(void) { return sqlite3_sourceid(); }
EXPORT const char *interop_compileoption_get(int n) { return sqlite3_compileoption_get(n); }
EXPORT int interop_compileoption_used(const char *name) { return sqlite3_compileoption_used(name); }

EXPORT int sqlite3_open_interop(const char *file, const char *vfs, int flags, int extFuncs, sqlite3 **db)
{
    return opened(sqlite3_open_v2(file, db, flags, vfs), *db);
}

EXPORT int sqlite3_open16_interop(const char *file, const char *vfs, int flags, int extFuncs, sqlite3 **db)
{
    return sqlite3_open_interop(file, vfs, flags, extFuncs, db);
}

EXPORT int sqlite3_close_interop(sqlite3 *db) { return sqlite3_close_v2(db); }
EXPORT int sqlite3_changes_interop(sqlite3 *db) { return sqlite3_changes(db); }
EXPORT int sqlite3_finalize_interop(sqlite3_stmt *stmt) { return sqlite3_finalize(stmt); }
EXPORT int sqlite3_reset_interop(sqlite3_stmt *stmt) { return sqlite3_reset(stmt); }
EXPORT int sqlite3_blob_close_interop(sqlite3_blob *blob) { return sqlite3_blob_close(blob); }
EXPORT int sqlite3_backup_finish_interop(sqlite3_backup *b) { return sqlite3_backup_finish(b); }
EXPORT int sqlite3_malloc_size_interop(void *p) { return (int)sqlite3_msize(p); }

EXPORT int sqlite3_prepare_interop(sqlite3 *db, const char *sql, int nbytes, sqlite3_stmt **stmt, const char **tail, int *len)
{
    int rc = sqlite3_prepare_v2(db, sql, nbytes, stmt, tail);
    *len = *tail ? nbytes - (int)(*tail - sql) : 0;
    return rc;
}

EXPORT const char *sqlite3_errmsg_interop(sqlite3 *db, int *len) { return text(sqlite3_errmsg(db), len); }
EXPORT const char *sqlite3_bind_parameter_name_interop(sqlite3_stmt *s, int i, int *len) { return text(sqlite3_bind_parameter_name(s, i), len); }
EXPORT const char *sqlite3_column_name_interop(sqlite3_stmt *s, int i, int *len) { return text(sqlite3_column_name(s, i), len); }
EXPORT const void *sqlite3_column_name16_interop(sqlite3_stmt *s, int i, int *len) { return text16(sqlite3_column_name16(s, i), len); }
EXPORT const char *sqlite3_column_decltype_interop(sqlite3_stmt *s, int i, int *len) { return text(sqlite3_column_decltype(s, i), len); }
EXPORT const void *sqlite3_column_decltype16_interop(sqlite3_stmt *s, int i, int *len) { return text16(sqlite3_column_decltype16(s, i), len); }
EXPORT const char *sqlite3_column_database_name_interop(sqlite3_stmt *s, int i, int *len) { return text(sqlite3_column_database_name(s, i), len); }
EXPORT const void *sqlite3_column_database_name16_interop(sqlite3_stmt *s, int i, int *len) { return text16(sqlite3_column_database_name16(s, i), len); }
EXPORT const char *sqlite3_column_table_name_interop(sqlite3_stmt *s, int i, int *len) { return text(sqlite3_column_table_name(s, i), len); }
EXPORT const void *sqlite3_column_table_name16_interop(sqlite3_stmt *s, int i, int *len) { return text16(sqlite3_column_table_name16(s, i), len); }
EXPORT const char *sqlite3_column_origin_name_interop(sqlite3_stmt *s, int i, int *len) { return text(sqlite3_column_origin_name(s, i), len); }
EXPORT const void *sqlite3_column_origin_name16_interop(sqlite3_stmt *s, int i, int *len) { return text16(sqlite3_column_origin_name16(s, i), len); }

EXPORT const unsigned char *sqlite3_column_text_interop(sqlite3_stmt *s, int i, int *len)
{
    const unsigned char *t = sqlite3_column_text(s, i);
    *len = sqlite3_column_bytes(s, i);
    return t;
}

EXPORT const void *sqlite3_column_text16_interop(sqlite3_stmt *s, int i, int *len)
{
    const void *t = sqlite3_column_text16(s, i);
    *len = sqlite3_column_bytes16(s, i);
    return t;
}

EXPORT const unsigned char *sqlite3_value_text_interop(sqlite3_value *v, int *len)
{
    const unsigned char *t = sqlite3_value_text(v);
    *len = sqlite3_value_bytes(v);
    return t;
}

EXPORT const void *sqlite3_value_text16_interop(sqlite3_value *v, int *len)
{
    const void *t = sqlite3_value_text16(v);
    *len = sqlite3_value_bytes16(v);
    return t;
}

EXPORT int sqlite3_table_column_metadata_interop(sqlite3 *db, const char *dbName, const char *table, const char *column,
    const char **dataType, const char **collSeq, int *notNull, int *primaryKey, int *autoInc, int *dtLen, int *csLen)
{
    int rc = sqlite3_table_column_metadata(db, dbName, table, column, dataType, collSeq, notNull, primaryKey, autoInc);
    text(*dataType, dtLen);
    text(*collSeq, csLen);
    return rc;
}

EXPORT int sqlite3_create_function_interop(sqlite3 *db, const char *name, int nArg, int textRep, void *app,
    void (*func)(sqlite3_context *, int, sqlite3_value **), void (*step)(sqlite3_context *, int, sqlite3_value **),
    void (*final)(sqlite3_context *), int needCollSeq)
{
    return sqlite3_create_function(db, name, nArg, textRep, app, func, step, final);
}

EXPORT int sqlite3_config_none(int op) { return sqlite3_config(op); }
EXPORT int sqlite3_config_int(int op, int value) { return sqlite3_config(op, value); }
EXPORT int sqlite3_config_log(int op, void (*log)(void *, int, const char *), void *arg) { return sqlite3_config(op, log, arg); }
EXPORT int sqlite3_db_config_charptr(sqlite3 *db, int op, const char *value) { return sqlite3_db_config(db, op, value); }
EXPORT int sqlite3_db_config_int_refint(sqlite3 *db, int op, int value, int *result) { return sqlite3_db_config(db, op, value, result); }
EXPORT int sqlite3_db_config_intptr_two_ints(sqlite3 *db, int op, void *buffer, int size, int count) { return sqlite3_db_config(db, op, buffer, size, count); }
EXPORT int sqlite3_bind_uint(sqlite3_stmt *s, int i, unsigned int value) { return sqlite3_bind_int64(s, i, value); }
EXPORT int sqlite3_bind_uint64(sqlite3_stmt *s, int i, sqlite3_uint64 value) { return sqlite3_bind_int64(s, i, (sqlite3_int64)value); }
