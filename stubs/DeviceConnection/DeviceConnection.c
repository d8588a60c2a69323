/* Stand-in for the matrix device's native library DeviceConnection.dll and the device behind it. */
/* The device's pages come from a data file (DEVICECONNECTION_DATA, else DeviceConnection.txt beside
   this library), one page record a line as LLRead answers it: fields separated by ';', fields 0-12
   hex (type, change loclevel, current loclevel, flow, matrix, read column, read row, write column,
   write row, channel, channel count, control byte) and the identifier, then the type's own fields.
   Reads are answered from the records, writes change the records of their write address (in memory,
   for the life of the process). */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAXREC 512
#define RECLEN 256
#define MAXF 48

static char records[MAXREC][RECLEN];
static int nrecords = -1;
static int connected = 0;
static int programmode = 0, productionmode = 0;
static unsigned char calibration[6];
static char lasterror[256] = "";
static char loadedpath[1024] = "";

static void fail(int *err, int code, const char *msg)
{
    *err = code;
    snprintf(lasterror, sizeof lasterror, "%s", msg);
}

/* Splits a copy of rec into fields; returns the count. */
static int split(char *copy, char **f)
{
    int n = 0;
    char *p = copy;
    f[n++] = p;
    while ((p = strchr(p, ';')) != NULL && n < MAXF) {
        *p++ = 0;
        f[n++] = p;
    }
    return n;
}

static long hexfield(const char *rec, int idx)
{
    char copy[RECLEN], *f[MAXF];
    strcpy(copy, rec);
    if (split(copy, f) <= idx) return -1;
    return strtol(f[idx], NULL, 16);
}

static int load(int *err)
{
    char path[1024], line[1024];
    const char *env = getenv("DEVICECONNECTION_DATA");
    FILE *fp;
    if (env && *env) {
        snprintf(path, sizeof path, "%s", env);
    } else {
        Dl_info info;
        char lib[1024];
        dladdr((void *)load, &info);
        snprintf(lib, sizeof lib, "%s", info.dli_fname);
        snprintf(path, sizeof path, "%s/DeviceConnection.txt", dirname(lib));
    }
    /* The pages are read once a data file; naming another file in the setting loads that one. */
    if (nrecords >= 0 && strcmp(path, loadedpath) == 0) return 0;
    fp = fopen(path, "r");
    if (!fp) {
        char msg[1100];
        snprintf(msg, sizeof msg, "Device data file not found: %s", path);
        fail(err, 9, msg);
        return -1;
    }
    nrecords = 0;
    snprintf(loadedpath, sizeof loadedpath, "%s", path);
    while (fgets(line, sizeof line, fp) && nrecords < MAXREC) {
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == 0 || line[0] == '#') continue;
        snprintf(records[nrecords++], RECLEN, "%s", line);
    }
    fclose(fp);
    return 0;
}

/* The value field (type-specific) of a record: the number of the field, -1 if none. */
static int valuefield(char type)
{
    switch (type) {
    case '3': case '6': case '8': case '2': return 16;
    case '4': case '7': case 'A': return 15;
    case '5': return 14;
    case '9': return 13;
    }
    return -1;
}

/* Finds a number page value at (matrix 0, channel, row, column); -1 if there is none. */
static long pagevalue(int channel, int row, int column)
{
    for (int i = 0; i < nrecords; i++) {
        if (hexfield(records[i], 4) == 0 && hexfield(records[i], 9) == channel &&
            hexfield(records[i], 6) == row && hexfield(records[i], 5) == column) {
            char copy[RECLEN], *f[MAXF];
            strcpy(copy, records[i]);
            if (split(copy, f) > 16) return strtol(f[16], NULL, 10);
        }
    }
    return -1;
}

void initConnection(int *err, int category, int type, const char *device, int baud, int primary, int secondary)
{
    *err = 0;
    if (load(err)) return;
    if (device == NULL || *device == 0) {
        fail(err, 1, "No interface given");
        return;
    }
    /* The device answers at the primary or secondary address of one of its computing units
       (pages 9/1 and 9/2 of matrix 0). */
    int found = 0, any = 0;
    for (int ch = 0; ch < 16; ch++) {
        long p = pagevalue(ch, 9, 1), s = pagevalue(ch, 9, 2);
        if (p < 0 && s < 0) continue;
        any = 1;
        if ((p >= 0 && p == primary) || (s >= 0 && s == secondary)) found = 1;
    }
    if (any && !found) {
        char msg[200];
        snprintf(msg, sizeof msg, "No device answers at primary address %d / secondary address %d on %s", primary, secondary, device);
        fail(err, 2, msg);
        return;
    }
    connected = 1;
    programmode = productionmode = 0;
}

void closeConnection(int *err)
{
    *err = 0;
    if (!connected) {
        fail(err, 3, "Not connected");
        return;
    }
    connected = 0;
}

void LLRead(int *err, unsigned char *answer, int matrix, int channel, int column, int row)
{
    *err = 0;
    if (!connected) {
        fail(err, 3, "Not connected");
        return;
    }
    for (int i = 0; i < nrecords; i++) {
        if (hexfield(records[i], 4) == matrix && hexfield(records[i], 9) == channel &&
            hexfield(records[i], 6) == row && hexfield(records[i], 5) == column) {
            memcpy(answer, records[i], strlen(records[i]) + 1);
            return;
        }
    }
    /* An empty position answers as "no page". */
    strcpy((char *)answer, "0;");
}

/* Rebuilds the record with the written items (payload "v1;v2;...") in its value fields. */
static int store(char *rec, const char *data)
{
    char copy[RECLEN], *f[MAXF], items[RECLEN], *it[MAXF], out[RECLEN * 2];
    int n, ni, vf, i;
    strcpy(copy, rec);
    n = split(copy, f);
    snprintf(items, sizeof items, "%s", data);
    ni = split(items, it);
    if (ni > 0 && *it[ni - 1] == 0) ni--;   /* the payload ends with ';' */
    vf = valuefield(f[0][0]);
    if (vf < 0 || ni < 1) return -1;
    char link[RECLEN] = "";
    switch (f[0][0]) {
    case '2': {                 /* texts: as many as the page holds, cut to its length */
        int count = atoi(f[15]), len = atoi(f[14]);
        for (i = 0; i < count && i < ni && 16 + i < n; i++) {
            if ((int)strlen(it[i]) > len) it[i][len] = 0;
            f[16 + i] = it[i];
        }
        break;
    }
    case '9':                   /* links: one list separated by U+00A2 */
        for (i = 0; i < ni; i++) {
            if (i) strcat(link, "\xC2\xA2");
            strncat(link, it[i], sizeof link - strlen(link) - 3);
        }
        f[13] = link;
        break;
    case 'A':                   /* two list indices */
        if (ni < 2) return -1;
        f[15] = it[0];
        f[17] = it[1];
        break;
    default:
        f[vf] = it[0];
    }
    out[0] = 0;
    for (i = 0; i < n; i++) {
        if (i) strcat(out, ";");
        strcat(out, f[i]);
    }
    if (strlen(out) >= RECLEN) return -1;
    strcpy(rec, out);
    return 0;
}

void LLWrite(int *err, int channel, int column, int row, const char *data, int length)
{
    char payload[RECLEN];
    int hits = 0;
    *err = 0;
    if (!connected) {
        fail(err, 3, "Not connected");
        return;
    }
    if (length <= 0 || length >= RECLEN) {
        fail(err, 4, "Invalid data length");
        return;
    }
    snprintf(payload, sizeof payload, "%.*s", length, data);
    for (int i = 0; i < nrecords; i++) {
        if (hexfield(records[i], 9) == channel && hexfield(records[i], 7) == column &&
            hexfield(records[i], 8) == row) {
            if (hexfield(records[i], 2) > hexfield(records[i], 1)) {
                fail(err, 5, "Page is locked at the current loclevel");
                return;
            }
            if (store(records[i], payload)) {
                fail(err, 6, "Data does not fit the page");
                return;
            }
            hits++;
        }
    }
    if (hits == 0) {
        char msg[120];
        snprintf(msg, sizeof msg, "No page at channel %d, column %d, row %d", channel, column, row);
        fail(err, 7, msg);
        return;
    }
    /* "3132" on the program mode page (row 11, column 8) enters programming mode. */
    programmode = (row == 11 && column == 8) ? (strncmp(payload, "3132;", 5) == 0) : programmode;
}

void LLFunction(int *err, unsigned char *answer, unsigned char command, const unsigned char *data, int length)
{
    *err = 0;
    if (!connected) {
        fail(err, 3, "Not connected");
        return;
    }
    switch (command) {
    case 0x0B:                  /* go to production mode */
        if (!programmode) {
            fail(err, 10, "Not in programming mode");
            return;
        }
        productionmode = 1;
        break;
    case 0x08:                  /* reset trailing pointer */
        if (!productionmode) {
            fail(err, 11, "Not in production mode");
            return;
        }
        break;
    case 0x18:                  /* first dates table: end year, start year (BCD), calibrator ID */
        if (!productionmode || length != 6) {
            fail(err, 12, productionmode ? "Invalid dates table" : "Not in production mode");
            return;
        }
        memcpy(calibration, data, 6);
        programmode = productionmode = 0;
        break;
    default:
        fail(err, 13, "Unknown function");
        return;
    }
    answer[0] = 0;
}

void getLastErrorMessage(unsigned char *message)
{
    snprintf((char *)message, 256, "%s", lasterror);
}
