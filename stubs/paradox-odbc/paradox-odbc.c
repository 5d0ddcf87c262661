/*
 * Stand-in for the Microsoft Paradox ODBC driver, which exists only on Windows: a small ODBC
 * driver for unixODBC that reads Paradox tables through pxlib.  It serves what Color2Mif's
 * CColorFactory asks of it through System.Data.Odbc, and no more: a connection to the folder
 * that Dbq (else DefaultDir) names, and "SELECT * FROM <table>" on <table>.db of that folder,
 * with its BLOB file <table>.mb, file names matched without regard to case as on Windows.
 * Alpha and memo fields are text, BLOB and Bytes fields binary, number fields numbers; values
 * are given as text (SQL_C_CHAR, SQL_C_WCHAR) or binary (SQL_C_BINARY), in parts where the
 * caller's buffer is short.
 */
#include <dirent.h>
#include <iconv.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sql.h>
#include <sqlext.h>
#include <paradox.h>

/* pxlib's own parts of PX_open_blob_fp, exported by libpx but not declared in paradox.h. */
pxstream_t *px_stream_new_file(pxdoc_t *pxdoc, int mode, int close, FILE *fp);
size_t px_mb_read(pxblob_t *p, pxstream_t *dummy, size_t len, void *buffer);
int px_mb_seek(pxblob_t *p, pxstream_t *dummy, long offset, int whence);
long px_mb_tell(pxblob_t *p, pxstream_t *dummy);
mbhead_t *get_mb_head(pxblob_t *pxblob, pxstream_t *pxs);

/* The one diagnostic record that a handle holds after a failed call. */
typedef struct
{
   char state[6];
   char message[512];
} diag_t;

typedef struct
{
   diag_t diag;
   char folder[4096];
} dbc_t;

typedef struct
{
   diag_t diag;
   dbc_t *dbc;
   pxdoc_t *px;
   int numrecords;
   int record;          /* the current record, -1 before the first fetch */
   int numcols;
   char **data;         /* the current record's values: text, bytes, or numbers as text */
   SQLLEN *len;         /* their lengths in bytes, SQL_NULL_DATA for a null */
   int getcol;          /* the column that SQLGetData last read, and how far */
   SQLLEN offset;
   int done;
} stmt_t;

static SQLRETURN fail(diag_t *diag, const char *state, const char *message, const char *name)
{
   strcpy(diag->state, state);
   snprintf(diag->message, sizeof diag->message, "[Paradox stand-in]%s%s", message, name ? name : "");
   return SQL_ERROR;
}

/* Finds a file of the folder whose name matches name + ext without regard to case. */
static int find_file(const char *folder, const char *name, const char *ext, char *path, size_t size)
{
   char wanted[1024];
   struct dirent *entry;
   DIR *dir = opendir(folder);
   int found = 0;

   snprintf(wanted, sizeof wanted, "%s%s", name, ext);
   while (dir && !found && (entry = readdir(dir)) != NULL)
   {
      if (strcasecmp(entry->d_name, wanted) == 0)
      {
         snprintf(path, size, "%s/%s", folder, entry->d_name);
         found = 1;
      }
   }
   if (dir)
      closedir(dir);
   return found;
}

/* Gives the value of a key=value; pair of a connection string, or "" where the key is missing. */
static void get_attribute(const char *connection, const char *key, char *value, size_t size)
{
   size_t keylen = strlen(key);
   const char *p = connection;

   value[0] = '\0';
   while (*p)
   {
      const char *end = strchr(p, ';');
      size_t pairlen = end ? (size_t)(end - p) : strlen(p);
      if (pairlen > keylen && strncasecmp(p, key, keylen) == 0 && p[keylen] == '=')
      {
         snprintf(value, size, "%.*s", (int)(pairlen - keylen - 1), p + keylen + 1);
         return;
      }
      p += pairlen + (end ? 1 : 0);
   }
}

static void free_record(stmt_t *st)
{
   for (int i = 0; st->data && i < st->numcols; i++)
   {
      free(st->data[i]);
      st->data[i] = NULL;
   }
}

/* Opens the BLOB file of a table for reading as PX_set_blob_file does, but without the list of
 * its blocks that only writing needs: pxlib 0.6.8 overruns its stack while building that list. */
static void open_blob_file(pxdoc_t *px, const char *path)
{
   FILE *fp = fopen(path, "rb");
   pxblob_t *blob;

   if (fp == NULL)
      return;
   blob = PX_new_blob(px);
   blob->mb_stream = px_stream_new_file(px, pxfFileRead, px_true, fp);
   blob->read = px_mb_read;
   blob->seek = px_mb_seek;
   blob->tell = px_mb_tell;
   blob->mb_head = get_mb_head(blob, blob->mb_stream);
}

static void close_cursor(stmt_t *st)
{
   free_record(st);
   free(st->data);
   free(st->len);
   st->data = NULL;
   st->len = NULL;
   st->numcols = 0;
   if (st->px)
   {
      PX_close(st->px);
      PX_delete(st->px);
      st->px = NULL;
   }
}

SQLRETURN SQL_API SQLAllocHandle(SQLSMALLINT type, SQLHANDLE input, SQLHANDLE *output)
{
   if (type == SQL_HANDLE_ENV)
   {
      PX_boot();
      *output = calloc(1, sizeof(diag_t));
   }
   else if (type == SQL_HANDLE_DBC)
      *output = calloc(1, sizeof(dbc_t));
   else if (type == SQL_HANDLE_STMT)
   {
      stmt_t *st = calloc(1, sizeof(stmt_t));
      st->dbc = input;
      *output = st;
   }
   else
      return SQL_ERROR;
   return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLFreeHandle(SQLSMALLINT type, SQLHANDLE handle)
{
   if (type == SQL_HANDLE_STMT)
      close_cursor(handle);
   free(handle);
   return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLSetEnvAttr(SQLHENV env, SQLINTEGER attribute, SQLPOINTER value, SQLINTEGER length)
{
   return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLSetConnectAttr(SQLHDBC dbc, SQLINTEGER attribute, SQLPOINTER value, SQLINTEGER length)
{
   return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLSetStmtAttr(SQLHSTMT stmt, SQLINTEGER attribute, SQLPOINTER value, SQLINTEGER length)
{
   return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLDriverConnect(SQLHDBC hdbc, SQLHWND hwnd, SQLCHAR *in, SQLSMALLINT inlen,
   SQLCHAR *out, SQLSMALLINT outmax, SQLSMALLINT *outlen, SQLUSMALLINT completion)
{
   dbc_t *dbc = hdbc;
   char connection[8192];
   DIR *dir;

   snprintf(connection, sizeof connection, "%.*s", inlen == SQL_NTS ? (int)strlen((char *)in) : inlen, in);
   get_attribute(connection, "Dbq", dbc->folder, sizeof dbc->folder);
   if (dbc->folder[0] == '\0')
      get_attribute(connection, "DefaultDir", dbc->folder, sizeof dbc->folder);
   if ((dir = opendir(dbc->folder)) == NULL)
      return fail(&dbc->diag, "08001", "The folder can't be opened: ", dbc->folder);
   closedir(dir);
   if (out && outmax > 0)
      snprintf((char *)out, outmax, "%s", connection);
   if (outlen)
      *outlen = strlen(connection);
   return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLDisconnect(SQLHDBC dbc)
{
   return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLGetInfo(SQLHDBC dbc, SQLUSMALLINT type, SQLPOINTER value, SQLSMALLINT size, SQLSMALLINT *length)
{
   if (type != SQL_DRIVER_ODBC_VER)
      return fail(&((dbc_t *)dbc)->diag, "HY096", "Information type not served", NULL);
   if (value)
      snprintf(value, size, "03.00");
   if (length)
      *length = 5;
   return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLExecDirect(SQLHSTMT stmt, SQLCHAR *text, SQLINTEGER textlen)
{
   stmt_t *st = stmt;
   char sql[1024], select[16], star[16], from[16], table[256], rest[16], path[4096];

   close_cursor(st);
   snprintf(sql, sizeof sql, "%.*s", textlen == SQL_NTS ? (int)strlen((char *)text) : (int)textlen, text);
   if (sscanf(sql, "%15s %15s %15s %255s %15s", select, star, from, table, rest) != 4
      || strcasecmp(select, "SELECT") != 0 || strcmp(star, "*") != 0 || strcasecmp(from, "FROM") != 0)
      return fail(&st->diag, "42000", "Only SELECT * FROM <table> is served: ", sql);
   if (!find_file(st->dbc->folder, table, ".db", path, sizeof path))
      return fail(&st->diag, "42S02", "The table can't be found: ", table);

   st->px = PX_new();
   if (PX_open_file(st->px, path) < 0)
   {
      PX_delete(st->px);
      st->px = NULL;
      return fail(&st->diag, "HY000", "The table can't be opened: ", path);
   }
   PX_set_targetencoding(st->px, "UTF-8");
   if (find_file(st->dbc->folder, table, ".mb", path, sizeof path))
      open_blob_file(st->px, path);
   st->numrecords = PX_get_num_records(st->px);
   st->numcols = PX_get_num_fields(st->px);
   st->record = -1;
   st->data = calloc(st->numcols, sizeof(char *));
   st->len = calloc(st->numcols, sizeof(SQLLEN));
   return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLNumResultCols(SQLHSTMT stmt, SQLSMALLINT *count)
{
   *count = ((stmt_t *)stmt)->numcols;
   return SQL_SUCCESS;
}

/* The SQL type of a Paradox field: text, binary, or a number as pxlib gives it. */
static SQLSMALLINT sql_type(char fieldtype)
{
   switch (fieldtype)
   {
   case pxfAlpha: case pxfMemoBLOb: case pxfFmtMemoBLOb: case pxfBCD:
      return SQL_VARCHAR;
   case pxfBLOb: case pxfOLE: case pxfGraphic: case pxfBytes:
      return SQL_LONGVARBINARY;
   case pxfNumber: case pxfCurrency: case pxfTimestamp:
      return SQL_DOUBLE;
   default:
      return SQL_INTEGER;
   }
}

SQLRETURN SQL_API SQLColAttribute(SQLHSTMT stmt, SQLUSMALLINT column, SQLUSMALLINT field,
   SQLPOINTER text, SQLSMALLINT size, SQLSMALLINT *textlen, SQLLEN *number)
{
   stmt_t *st = stmt;

   if (st->px == NULL || column < 1 || column > st->numcols)
      return fail(&st->diag, "07009", "Invalid column number", NULL);
   /* System.Data.Odbc's GetFieldType asks for the type; every other field is 0. */
   if (number)
      *number = field == SQL_DESC_CONCISE_TYPE || field == SQL_DESC_TYPE
         ? sql_type(PX_get_field(st->px, column - 1)->px_ftype) : 0;
   return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLFetch(SQLHSTMT stmt)
{
   stmt_t *st = stmt;
   pxval_t **values;

   if (st->px == NULL)
      return fail(&st->diag, "24000", "Invalid cursor state", NULL);
   free_record(st);
   st->getcol = 0;
   if (++st->record >= st->numrecords)
      return SQL_NO_DATA;
   if ((values = PX_retrieve_record(st->px, st->record)) == NULL)
      return fail(&st->diag, "HY000", "The record can't be read", NULL);
   for (int i = 0; i < st->numcols; i++)
   {
      pxval_t *value = values[i];
      SQLSMALLINT type = sql_type(PX_get_field(st->px, i)->px_ftype);
      if (value->isnull)
         st->len[i] = SQL_NULL_DATA;
      else if (type == SQL_VARCHAR || type == SQL_LONGVARBINARY)
      {
         st->len[i] = value->value.str.len;
         st->data[i] = malloc(st->len[i] + 1);
         memcpy(st->data[i], value->value.str.val, st->len[i]);
         st->data[i][st->len[i]] = '\0';
         st->px->free(st->px, value->value.str.val);
      }
      else
      {
         st->data[i] = malloc(32);
         if (type == SQL_DOUBLE)
            st->len[i] = snprintf(st->data[i], 32, "%.15g", value->value.dval);
         else
            st->len[i] = snprintf(st->data[i], 32, "%ld", value->value.lval);
      }
      st->px->free(st->px, value);
   }
   st->px->free(st->px, values);
   return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLGetData(SQLHSTMT stmt, SQLUSMALLINT column, SQLSMALLINT ctype,
   SQLPOINTER target, SQLLEN size, SQLLEN *indicator)
{
   stmt_t *st = stmt;
   char *source, *wide = NULL;
   SQLLEN total, room, count, terminator;

   if (st->px == NULL || st->record < 0 || st->record >= st->numrecords)
      return fail(&st->diag, "24000", "Invalid cursor state", NULL);
   if (column < 1 || column > st->numcols)
      return fail(&st->diag, "07009", "Invalid column number", NULL);
   if (ctype != SQL_C_CHAR && ctype != SQL_C_WCHAR && ctype != SQL_C_BINARY)
      return fail(&st->diag, "HY003", "Only text and binary values are served", NULL);
   if (st->getcol != column)
   {
      st->getcol = column;
      st->offset = 0;
      st->done = 0;
   }
   if (st->done)
      return SQL_NO_DATA;
   if (st->len[column - 1] == SQL_NULL_DATA)
   {
      *indicator = SQL_NULL_DATA;
      st->done = 1;
      return SQL_SUCCESS;
   }

   source = st->data[column - 1];
   total = st->len[column - 1];
   terminator = ctype == SQL_C_CHAR ? 1 : 0;
   if (ctype == SQL_C_WCHAR)
   {
      /* UTF-8 to the 2-byte SQLWCHAR of unixODBC. */
      size_t inleft = total, outleft = total * 2;
      char *in = source, *out;
      iconv_t cd = iconv_open("UTF-16LE", "UTF-8");
      out = wide = malloc(outleft + 2);
      iconv(cd, &in, &inleft, &out, &outleft);
      iconv_close(cd);
      source = wide;
      total = out - wide;
      terminator = 2;
   }

   room = target == NULL || size < terminator ? 0 : size - terminator;
   if (ctype == SQL_C_WCHAR)
      room -= room % 2;
   count = total - st->offset < room ? total - st->offset : room;
   if (target && size >= terminator)
   {
      memcpy(target, source + st->offset, count);
      memset((char *)target + count, 0, terminator);
   }
   if (indicator)
      *indicator = total - st->offset;
   st->offset += count;
   free(wide);
   if (st->offset < total)
   {
      fail(&st->diag, "01004", "String data, right truncated", NULL);
      return SQL_SUCCESS_WITH_INFO;
   }
   st->done = 1;
   return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLMoreResults(SQLHSTMT stmt)
{
   return SQL_NO_DATA;
}

SQLRETURN SQL_API SQLRowCount(SQLHSTMT stmt, SQLLEN *count)
{
   *count = -1;
   return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLFreeStmt(SQLHSTMT stmt, SQLUSMALLINT option)
{
   if (option == SQL_CLOSE)
      close_cursor(stmt);
   return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLError(SQLHENV env, SQLHDBC dbc, SQLHSTMT stmt, SQLCHAR *state,
   SQLINTEGER *native, SQLCHAR *message, SQLSMALLINT size, SQLSMALLINT *length)
{
   /* Every handle begins with its diag_t, whose one record is taken by this call. */
   diag_t *diag = stmt ? stmt : dbc ? dbc : env;

   if (diag->state[0] == '\0')
      return SQL_NO_DATA;
   strcpy((char *)state, diag->state);
   *native = 0;
   if (message && size > 0)
      snprintf((char *)message, size, "%s", diag->message);
   if (length)
      *length = strlen(diag->message);
   diag->state[0] = '\0';
   return SQL_SUCCESS;
}
