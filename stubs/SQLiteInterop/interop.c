/*
 * Stand-in for the native SQLite.Interop library that System.Data.SQLite loads, for machines
 * where its package ships none (Linux on Arm). It is built over the system's libsqlite3:
 * trampolines.S (made by gen.cs from the managed library's DllImport attributes) forwards each
 * hashed entry point to the sqlite3_* function of the same method name; the functions below are
 * the ones libsqlite3 does not have. Used only by the SQLite replacement of the report database.
 */
#include <sqlite3.h>
#include <stdlib.h>
#include <string.h>

static const char *text_with_length(const char *text, int *len)
{
    *len = text ? (int)strlen(text) : 0;
    return text;
}

static const void *text16_with_length(const void *text, int *len)
{
    int n = 0;
    if (text)
    {
        const unsigned short *p = (const unsigned short *)text;
        while (p[n]) n++;
    }
    *len = n * 2;
    return text;
}

/* Strings handed back with their length in bytes. */
const char *sqlite3_bind_parameter_name_interop(sqlite3_stmt *stmt, int index, int *len) { return text_with_length(sqlite3_bind_parameter_name(stmt, index), len); }
const char *sqlite3_column_database_name_interop(sqlite3_stmt *stmt, int index, int *len) { return text_with_length(sqlite3_column_database_name(stmt, index), len); }
const void *sqlite3_column_database_name16_interop(sqlite3_stmt *stmt, int index, int *len) { return text16_with_length(sqlite3_column_database_name16(stmt, index), len); }
const char *sqlite3_column_decltype_interop(sqlite3_stmt *stmt, int index, int *len) { return text_with_length(sqlite3_column_decltype(stmt, index), len); }
const void *sqlite3_column_decltype16_interop(sqlite3_stmt *stmt, int index, int *len) { return text16_with_length(sqlite3_column_decltype16(stmt, index), len); }
const char *sqlite3_column_name_interop(sqlite3_stmt *stmt, int index, int *len) { return text_with_length(sqlite3_column_name(stmt, index), len); }
const void *sqlite3_column_name16_interop(sqlite3_stmt *stmt, int index, int *len) { return text16_with_length(sqlite3_column_name16(stmt, index), len); }
const char *sqlite3_column_origin_name_interop(sqlite3_stmt *stmt, int index, int *len) { return text_with_length(sqlite3_column_origin_name(stmt, index), len); }
const void *sqlite3_column_origin_name16_interop(sqlite3_stmt *stmt, int index, int *len) { return text16_with_length(sqlite3_column_origin_name16(stmt, index), len); }
const char *sqlite3_column_table_name_interop(sqlite3_stmt *stmt, int index, int *len) { return text_with_length(sqlite3_column_table_name(stmt, index), len); }
const void *sqlite3_column_table_name16_interop(sqlite3_stmt *stmt, int index, int *len) { return text16_with_length(sqlite3_column_table_name16(stmt, index), len); }
const char *sqlite3_errmsg_interop(sqlite3 *db, int *len) { return text_with_length(sqlite3_errmsg(db), len); }

const unsigned char *sqlite3_column_text_interop(sqlite3_stmt *stmt, int index, int *len)
{
    const unsigned char *text = sqlite3_column_text(stmt, index);
    *len = sqlite3_column_bytes(stmt, index);
    return text;
}

const void *sqlite3_column_text16_interop(sqlite3_stmt *stmt, int index, int *len)
{
    const void *text = sqlite3_column_text16(stmt, index);
    *len = sqlite3_column_bytes16(stmt, index);
    return text;
}

const unsigned char *sqlite3_value_text_interop(sqlite3_value *value, int *len)
{
    const unsigned char *text = sqlite3_value_text(value);
    *len = sqlite3_value_bytes(value);
    return text;
}

const void *sqlite3_value_text16_interop(sqlite3_value *value, int *len)
{
    const void *text = sqlite3_value_text16(value);
    *len = sqlite3_value_bytes16(value);
    return text;
}

int sqlite3_prepare_interop(sqlite3 *db, const char *sql, int nBytes, sqlite3_stmt **stmt, const char **remain, int *nRemain)
{
    int rc = sqlite3_prepare_v2(db, sql, nBytes, stmt, remain);
    *nRemain = (*remain) ? nBytes - (int)(*remain - sql) : 0;
    return rc;
}

int sqlite3_table_column_metadata_interop(sqlite3 *db, const char *dbName, const char *tableName, const char *columnName,
    const char **dataType, const char **collSeq, int *notNull, int *primaryKey, int *autoInc, int *dataTypeLen, int *collSeqLen)
{
    int rc = sqlite3_table_column_metadata(db, dbName, tableName, columnName, dataType, collSeq, notNull, primaryKey, autoInc);
    text_with_length(*dataType, dataTypeLen);
    text_with_length(*collSeq, collSeqLen);
    return rc;
}

int sqlite3_malloc_size_interop(void *p) { return sqlite3_msize(p); }
const char *interop_libversion(void) { return sqlite3_libversion(); }
const char *interop_sourceid(void) { return sqlite3_sourceid(); }
int interop_compileoption_used(const char *name) { return sqlite3_compileoption_used(name); }
const char *interop_compileoption_get(int n) { return sqlite3_compileoption_get(n); }

int sqlite3_close_interop(sqlite3 *db) { return sqlite3_close_v2(db); }
int sqlite3_finalize_interop(sqlite3_stmt *stmt) { return sqlite3_finalize(stmt); }
int sqlite3_reset_interop(sqlite3_stmt *stmt) { return sqlite3_reset(stmt); }
int sqlite3_changes_interop(sqlite3 *db) { return sqlite3_changes(db); }
int sqlite3_backup_finish_interop(sqlite3_backup *backup) { return sqlite3_backup_finish(backup); }
int sqlite3_blob_close_interop(sqlite3_blob *blob) { return sqlite3_blob_close(blob); }

int sqlite3_create_function_interop(sqlite3 *db, const char *name, int nArgs, int nType, void *user,
    void (*func)(sqlite3_context *, int, sqlite3_value **), void (*step)(sqlite3_context *, int, sqlite3_value **),
    void (*final)(sqlite3_context *), int needCollSeq)
{
    return sqlite3_create_function(db, name, nArgs, nType, user, func, step, final);
}

/* CHARINDEX(find, text [, start]): 1-based character position of find in text, 0 when absent.
   The EF6 provider's SQL for StartsWith, EndsWith and Contains calls it (and REVERSE below). */
static int utf8_char_length(unsigned char c)
{
    return (c & 0xC0) == 0x80 ? 0 : 1;
}

static void charindex(sqlite3_context *context, int argc, sqlite3_value **argv)
{
    const char *find, *text, *p;
    int start = 1, position = 0, i;
    if (sqlite3_value_type(argv[0]) == SQLITE_NULL || sqlite3_value_type(argv[1]) == SQLITE_NULL)
    {
        sqlite3_result_null(context);
        return;
    }
    find = (const char *)sqlite3_value_text(argv[0]);
    text = (const char *)sqlite3_value_text(argv[1]);
    if (argc > 2) start = sqlite3_value_int(argv[2]);
    for (p = text; *p; p++)
    {
        position += utf8_char_length((unsigned char)*p);
        if (utf8_char_length((unsigned char)*p) && position >= start && strncmp(p, find, strlen(find)) == 0)
        {
            sqlite3_result_int(context, position);
            return;
        }
    }
    i = (*find == 0 && position + 1 >= start) ? position + 1 : 0;
    sqlite3_result_int(context, i);
}

/* REVERSE(text): the characters of text in reverse order; EndsWith compares reversed strings. */
static void reverse(sqlite3_context *context, int argc, sqlite3_value **argv)
{
    const char *text;
    char *result;
    int length, from, to, size;
    if (sqlite3_value_type(argv[0]) == SQLITE_NULL)
    {
        sqlite3_result_null(context);
        return;
    }
    text = (const char *)sqlite3_value_text(argv[0]);
    length = sqlite3_value_bytes(argv[0]);
    result = sqlite3_malloc(length + 1);
    if (!result)
    {
        sqlite3_result_error_nomem(context);
        return;
    }
    for (from = 0, to = length; from < length; from += size)
    {
        for (size = 1; from + size < length && !utf8_char_length((unsigned char)text[from + size]); size++) ;
        to -= size;
        memcpy(result + to, text + from, size);
    }
    result[length] = 0;
    sqlite3_result_text(context, result, length, sqlite3_free);
}

int sqlite3_open_interop(const char *fileName, const char *vfsName, int flags, int extFuncs, sqlite3 **db)
{
    int rc = sqlite3_open_v2(fileName, db, flags & 0xFFFFFF, (vfsName && *vfsName) ? vfsName : NULL);
    if (rc == SQLITE_OK && extFuncs)
    {
        sqlite3_create_function(*db, "CHARINDEX", 2, SQLITE_UTF8 | SQLITE_DETERMINISTIC, NULL, charindex, NULL, NULL);
        sqlite3_create_function(*db, "CHARINDEX", 3, SQLITE_UTF8 | SQLITE_DETERMINISTIC, NULL, charindex, NULL, NULL);
        sqlite3_create_function(*db, "REVERSE", 1, SQLITE_UTF8 | SQLITE_DETERMINISTIC, NULL, reverse, NULL, NULL);
    }
    return rc;
}

int sqlite3_open16_interop(const char *fileName, const char *vfsName, int flags, int extFuncs, sqlite3 **db)
{
    return sqlite3_open_interop(fileName, vfsName, flags, extFuncs, db);
}

/* Collation details and cursors are internal to SQLite; not offered here. */
const char *sqlite3_context_collseq_interop(sqlite3_context *context, int *type, int *enc, int *len)
{
    *type = 0;
    *enc = 0;
    *len = 0;
    return NULL;
}

int sqlite3_context_collcompare_interop(sqlite3_context *context, const void *p1, int p1len, const void *p2, int p2len) { return 0; }
int sqlite3_cursor_rowid_interop(sqlite3_stmt *stmt, int cursor, sqlite3_int64 *rowid) { return SQLITE_ERROR; }
int sqlite3_table_cursor_interop(sqlite3_stmt *stmt, int db, int tableRootPage) { return -1; }

int sqlite3_index_column_info_interop(sqlite3 *db, const char *catalog, const char *indexName, const char *columnName,
    int *sortOrder, int *onError, const char **collation, int *collationLen)
{
    return SQLITE_ERROR;
}

/* Typed forms of the variadic and unsigned calls. */
int sqlite3_bind_uint(sqlite3_stmt *stmt, int index, unsigned int value) { return sqlite3_bind_int64(stmt, index, (sqlite3_int64)value); }
int sqlite3_bind_uint64(sqlite3_stmt *stmt, int index, sqlite3_uint64 value) { return sqlite3_bind_int64(stmt, index, (sqlite3_int64)value); }
int sqlite3_config_none(int op) { return sqlite3_config(op); }
int sqlite3_config_int(int op, int value) { return sqlite3_config(op, value); }
int sqlite3_config_log(int op, void (*func)(void *, int, const char *), void *user) { return sqlite3_config(op, func, user); }
int sqlite3_db_config_charptr(sqlite3 *db, int op, const char *value) { return sqlite3_db_config(db, op, value); }
int sqlite3_db_config_int_refint(sqlite3 *db, int op, int value, int *result) { return sqlite3_db_config(db, op, value, result); }
int sqlite3_db_config_intptr_two_ints(sqlite3 *db, int op, void *ptr, int int0, int int1) { return sqlite3_db_config(db, op, ptr, int0, int1); }
const char *sqlite3_db_filename_bytes(sqlite3 *db, const char *name) { return sqlite3_db_filename(db, name); }

/* Encryption, disposable virtual-table modules and Windows heap calls are not offered. */
int sqlite3_key(sqlite3 *db, const void *key, int keylen) { return SQLITE_ERROR; }
int sqlite3_rekey(sqlite3 *db, const void *key, int keylen) { return SQLITE_ERROR; }
void *sqlite3_create_disposable_module(sqlite3 *db, const char *name, void *module, void *user, void (*destroy)(void *)) { return NULL; }
void sqlite3_dispose_module(void *module) { }
int sqlite3_win32_set_directory(unsigned long type, void *value) { return SQLITE_ERROR; }
int sqlite3_win32_reset_heap(void) { return SQLITE_ERROR; }
int sqlite3_win32_compact_heap(unsigned int *largest) { return SQLITE_ERROR; }
