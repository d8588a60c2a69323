/* Stand-in for the Windows Installer (msi.dll): the calls DRATAVIO's MsiSetup makes, on Mono. */
/*
 * A package is a text file of "Property=Value" lines ('#' starts a comment): ProductName,
 * ProductVersion, Manufacturer, ProductCode, UpgradeCode, optionally TARGETDIR; "File=" lines name files
 * (relative to the package) that an install copies into TARGETDIR. The command line of
 * MsiInstallProduct sets properties (TARGETDIR="..."); without TARGETDIR the install fails (1603).
 * Installed products are registered the way the Windows Installer does it, in Mono's registry files (MONO_REGISTRY_PATH,
 * else /etc/mono/registry): HKLM\SOFTWARE\Classes\Installer\{Products,Features,UpgradeCodes} under
 * packed codes (HKCR\Installer is linked to it, as Windows merges HKCR from HKLM\SOFTWARE\Classes)
 * and HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{ProductCode}. Install, the
 * related-products query and removal all read and write that registration, so they agree.
 */
#define _XOPEN_SOURCE 700
#include <ctype.h>
#include <errno.h>
#include <ftw.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define ERROR_SUCCESS 0u
#define ERROR_INVALID_PARAMETER 87u
#define ERROR_MORE_DATA 234u
#define ERROR_NO_MORE_ITEMS 259u
#define ERROR_INVALID_HANDLE 6u
#define ERROR_INSTALL_FAILURE 1603u
#define ERROR_UNKNOWN_PRODUCT 1605u
#define ERROR_INSTALL_PACKAGE_OPEN_FAILED 1619u
#define ERROR_INSTALL_PACKAGE_INVALID 1620u

#define INSTALLMESSAGE_ERROR 0x01000000u
#define INSTALLMESSAGE_INFO 0x04000000u
#define INSTALLSTATE_ABSENT 2

typedef int (*INSTALLUI_HANDLER)(void *context, unsigned int type, const char *message);

#define MAXPROPS 64
#define MAXFILES 32
#define MAXHANDLES 16
#define VLEN 1024

typedef struct {
    int used;
    char path[PATH_MAX];
    int nprops;
    char name[MAXPROPS][64];
    char value[MAXPROPS][VLEN];
    int nfiles;
    char file[MAXFILES][VLEN];
} package;

static package s_packages[MAXHANDLES];
static unsigned int s_uiLevel = 1;
static INSTALLUI_HANDLER s_handler = NULL;
static unsigned int s_filter = 0;
static void *s_context = NULL;

/* ---- helpers ------------------------------------------------------------------------------ */

static void message(unsigned int type, const char *fmt, const char *a, const char *b)
{
    char text[3 * VLEN];
    snprintf(text, sizeof text, fmt, a ? a : "", b ? b : "");
    if (s_handler && (s_filter & (1u << (type >> 24))))
        s_handler(s_context, type, text);
}

static void slashes(char *s)
{
    for (; *s; s++)
        if (*s == '\\') *s = '/';
}

static void lower(char *s)
{
    for (; *s; s++) *s = (char)tolower((unsigned char)*s);
}

static void trim(char *s)
{
    size_t n = strlen(s);
    while (n && isspace((unsigned char)s[n - 1])) s[--n] = 0;
    size_t i = 0;
    while (isspace((unsigned char)s[i])) i++;
    memmove(s, s + i, strlen(s + i) + 1);
}

static int is_guid(const char *g)
{
    static const char *form = "{XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX}";
    if (!g || strlen(g) != 38) return 0;
    for (int i = 0; i < 38; i++)
        if (form[i] == 'X' ? !isxdigit((unsigned char)g[i]) : g[i] != form[i]) return 0;
    return 1;
}

static const int s_groups[] = { 8, 4, 4, 2, 2, 2, 2, 2, 2, 2, 2 };

/* {12345678-...} -> packed form (groups reversed), upper case; out has room for 33 chars */
static void pack(const char *guid, char *out)
{
    char hex[33];
    int n = 0, pos = 0, o = 0;
    for (const char *p = guid; *p; p++)
        if (isxdigit((unsigned char)*p)) hex[n++] = (char)toupper((unsigned char)*p);
    hex[n] = 0;
    for (int g = 0; g < 11; g++) {
        for (int i = s_groups[g] - 1; i >= 0; i--) out[o++] = hex[pos + i];
        pos += s_groups[g];
    }
    out[o] = 0;
}

static void unpack(const char *packed, char *out)
{
    char hex[33];
    int pos = 0, o = 0;
    for (int g = 0; g < 11; g++) {
        for (int i = s_groups[g] - 1; i >= 0; i--) hex[o++] = (char)toupper((unsigned char)packed[pos + i]);
        pos += s_groups[g];
    }
    hex[32] = 0;
    sprintf(out, "{%.8s-%.4s-%.4s-%.4s-%.12s}", hex, hex + 8, hex + 12, hex + 16, hex + 20);
}

static int mkdirs(const char *dir)
{
    char tmp[PATH_MAX];
    snprintf(tmp, sizeof tmp, "%s", dir);
    for (char *p = tmp + 1; *p; p++)
        if (*p == '/') {
            *p = 0;
            if (mkdir(tmp, 0755) && errno != EEXIST) return -1;
            *p = '/';
        }
    return (mkdir(tmp, 0755) && errno != EEXIST) ? -1 : 0;
}

static int rm_entry(const char *path, const struct stat *sb, int flag, struct FTW *ftw)
{
    (void)sb; (void)flag; (void)ftw;
    return remove(path);
}

static void rmtree(const char *dir)
{
    nftw(dir, rm_entry, 16, FTW_DEPTH | FTW_PHYS);
}

/* ---- Mono registry files ------------------------------------------------------------------ */

static const char *store(void)
{
    const char *s = getenv("MONO_REGISTRY_PATH");
    return (s && *s) ? s : "/etc/mono/registry";
}

/* HKCR\Installer, linked to HKLM\SOFTWARE\Classes\Installer when it does not exist yet */
static void installer_dir(const char *sub, const char *code, char *out)
{
    char link[PATH_MAX], target[PATH_MAX];
    struct stat st;
    snprintf(link, sizeof link, "%s/ClassesRoot/installer", store());
    if (lstat(link, &st)) {
        snprintf(target, sizeof target, "%s/LocalMachine/software/classes/installer", store());
        mkdirs(target);
        snprintf(target, sizeof target, "%s/ClassesRoot", store());
        mkdirs(target);
        symlink("../LocalMachine/software/classes/installer", link);
    }
    snprintf(out, PATH_MAX, "%s/%s/%s", link, sub, code);
    lower(out + strlen(link));
}

static void uninstall_dir(const char *productCode, char *out)
{
    snprintf(out, PATH_MAX, "%s/LocalMachine/software/microsoft/windows/currentversion/uninstall/%s", store(), productCode);
    lower(out + strlen(store()) + strlen("/LocalMachine"));
}

static void xml_escape(FILE *f, const char *s)
{
    for (; *s; s++) {
        if (*s == '&') fputs("&amp;", f);
        else if (*s == '<') fputs("&lt;", f);
        else if (*s == '>') fputs("&gt;", f);
        else if (*s == '"') fputs("&quot;", f);
        else fputc(*s, f);
    }
}

static void xml_unescape(char *s)
{
    static const char *ent[] = { "&amp;", "&", "&lt;", "<", "&gt;", ">", "&quot;", "\"", "&apos;", "'" };
    char *o = s;
    while (*s) {
        int done = 0;
        for (int i = 0; i < 10 && !done; i += 2)
            if (!strncmp(s, ent[i], strlen(ent[i]))) { *o++ = ent[i + 1][0]; s += strlen(ent[i]); done = 1; }
        if (!done) *o++ = *s++;
    }
    *o = 0;
}

/* writes the string values of a key (values.xml as Mono keeps them) */
static int write_values(const char *dir, int n, const char *names[], const char *values[])
{
    char file[PATH_MAX];
    if (mkdirs(dir)) return -1;
    snprintf(file, sizeof file, "%s/values.xml", dir);
    FILE *f = fopen(file, "w");
    if (!f) return -1;
    fputs("<values>\n", f);
    for (int i = 0; i < n; i++) {
        fputs("<value name=\"", f);
        xml_escape(f, names[i]);
        if (values[i] && *values[i]) {
            fputs("\"\ntype=\"string\">", f);
            xml_escape(f, values[i]);
            fputs("</value>\n", f);
        } else
            fputs("\"\ntype=\"string\"/>\n", f);
    }
    fputs("</values>\n", f);
    return fclose(f);
}

/* reads the values of a key; returns the count, names/values get up to max entries */
static int read_values(const char *dir, char names[][VLEN], char values[][VLEN], int max)
{
    char file[PATH_MAX], buf[65536];
    snprintf(file, sizeof file, "%s/values.xml", dir);
    FILE *f = fopen(file, "r");
    if (!f) return 0;
    size_t len = fread(buf, 1, sizeof buf - 1, f);
    fclose(f);
    buf[len] = 0;
    int n = 0;
    char *p = buf;
    while (n < max && (p = strstr(p, "<value name=\""))) {
        p += 13;
        char *q = strchr(p, '"');
        if (!q) break;
        snprintf(names[n], VLEN, "%.*s", (int)(q - p), p);
        xml_unescape(names[n]);
        char *close = strchr(q, '>');
        if (!close) break;
        values[n][0] = 0;
        if (close[-1] != '/') {
            char *end = strstr(close, "</value>");
            if (!end) break;
            snprintf(values[n], VLEN, "%.*s", (int)(end - close - 1), close + 1);
            xml_unescape(values[n]);
            p = end;
        } else
            p = close;
        n++;
    }
    return n;
}

static int read_value(const char *dir, const char *name, char *out)
{
    static char names[MAXPROPS][VLEN], values[MAXPROPS][VLEN];
    int n = read_values(dir, names, values, MAXPROPS);
    for (int i = 0; i < n; i++)
        if (!strcmp(names[i], name)) { strcpy(out, values[i]); return 1; }
    out[0] = 0;
    return 0;
}

static int dir_exists(const char *dir)
{
    struct stat st;
    return !stat(dir, &st) && S_ISDIR(st.st_mode);
}

/* ---- packages ----------------------------------------------------------------------------- */

static const char *prop(package *p, const char *name)
{
    for (int i = 0; i < p->nprops; i++)
        if (!strcmp(p->name[i], name)) return p->value[i];
    return "";
}

static void set_prop(package *p, const char *name, const char *value)
{
    for (int i = 0; i < p->nprops; i++)
        if (!strcmp(p->name[i], name)) { snprintf(p->value[i], VLEN, "%s", value); return; }
    if (p->nprops < MAXPROPS) {
        snprintf(p->name[p->nprops], 64, "%s", name);
        snprintf(p->value[p->nprops++], VLEN, "%s", value);
    }
}

static int load_package(const char *path, package *p)
{
    char line[2 * VLEN];
    memset(p, 0, sizeof *p);
    snprintf(p->path, sizeof p->path, "%s", path);
    slashes(p->path);
    FILE *f = fopen(p->path, "r");
    if (!f) return -1;
    while (fgets(line, sizeof line, f)) {
        trim(line);
        char *eq = strchr(line, '=');
        if (!line[0] || line[0] == '#' || line[0] == ';' || !eq) continue;
        *eq = 0;
        trim(line);
        trim(eq + 1);
        if (!strcmp(line, "File")) {
            if (p->nfiles < MAXFILES) snprintf(p->file[p->nfiles++], VLEN, "%s", eq + 1);
        } else
            set_prop(p, line, eq + 1);
    }
    fclose(f);
    return 0;
}

/* command line: NAME=value or NAME="value with blanks" */
static void apply_command_line(package *p, const char *cmd)
{
    char name[64], value[VLEN];
    const char *s = cmd ? cmd : "";
    while (*s) {
        while (isspace((unsigned char)*s)) s++;
        int n = 0;
        while (*s && *s != '=' && !isspace((unsigned char)*s) && n < 63) name[n++] = *s++;
        name[n] = 0;
        if (*s != '=') { while (*s && !isspace((unsigned char)*s)) s++; continue; }
        s++;
        n = 0;
        if (*s == '"') {
            s++;
            while (*s && *s != '"' && n < VLEN - 1) value[n++] = *s++;
            if (*s == '"') s++;
        } else
            while (*s && !isspace((unsigned char)*s) && n < VLEN - 1) value[n++] = *s++;
        value[n] = 0;
        trim(value);
        if (name[0]) set_prop(p, name, value);
    }
}

static int copy_file(const char *src, const char *dst)
{
    char buf[8192];
    size_t n;
    FILE *in = fopen(src, "rb");
    if (!in) return -1;
    FILE *out = fopen(dst, "wb");
    if (!out) { fclose(in); return -1; }
    while ((n = fread(buf, 1, sizeof buf, in)) > 0) fwrite(buf, 1, n, out);
    fclose(in);
    return fclose(out);
}

/* ---- msi.dll ------------------------------------------------------------------------------ */

unsigned int MsiSetInternalUI(unsigned int level, void *hwnd)
{
    (void)hwnd;
    unsigned int old = s_uiLevel;
    s_uiLevel = level;
    return old;
}

INSTALLUI_HANDLER MsiSetExternalUI(INSTALLUI_HANDLER handler, unsigned int filter, void *context)
{
    INSTALLUI_HANDLER old = s_handler;
    s_handler = handler;
    s_filter = filter;
    s_context = context;
    return old;
}

unsigned int MsiOpenPackageEx(const char *path, unsigned int options, unsigned int *handle)
{
    (void)options;
    if (!path || !handle) return ERROR_INVALID_PARAMETER;
    for (int i = 0; i < MAXHANDLES; i++)
        if (!s_packages[i].used) {
            if (load_package(path, &s_packages[i])) return ERROR_INSTALL_PACKAGE_OPEN_FAILED;
            s_packages[i].used = 1;
            *handle = (unsigned int)(i + 1);
            return ERROR_SUCCESS;
        }
    return ERROR_INSTALL_FAILURE;
}

unsigned int MsiOpenPackage(const char *path, unsigned int *handle)
{
    return MsiOpenPackageEx(path, 0, handle);
}

unsigned int MsiCloseHandle(unsigned int handle)
{
    if (handle < 1 || handle > MAXHANDLES || !s_packages[handle - 1].used) return ERROR_INVALID_HANDLE;
    s_packages[handle - 1].used = 0;
    return ERROR_SUCCESS;
}

unsigned int MsiGetProductProperty(unsigned int handle, const char *name, char *buf, unsigned int *len)
{
    if (handle < 1 || handle > MAXHANDLES || !s_packages[handle - 1].used) return ERROR_INVALID_HANDLE;
    if (!name || !len) return ERROR_INVALID_PARAMETER;
    const char *v = prop(&s_packages[handle - 1], name);
    unsigned int n = (unsigned int)strlen(v);
    if (!buf || *len <= n) { *len = n; return buf ? ERROR_MORE_DATA : ERROR_SUCCESS; }
    strcpy(buf, v);
    *len = n;
    return ERROR_SUCCESS;
}

unsigned int MsiEnumRelatedProducts(const char *upgradeCode, unsigned int reserved, unsigned int index, char *productBuf)
{
    static char names[MAXPROPS][VLEN], values[MAXPROPS][VLEN];
    char cuc[33], dir[PATH_MAX], prod[PATH_MAX];
    (void)reserved;
    if (!is_guid(upgradeCode) || !productBuf) return ERROR_INVALID_PARAMETER;
    pack(upgradeCode, cuc);
    installer_dir("upgradecodes", cuc, dir);
    int n = read_values(dir, names, values, MAXPROPS);
    unsigned int found = 0;
    for (int i = 0; i < n; i++) {
        if (strlen(names[i]) != 32) continue;
        installer_dir("products", names[i], prod);
        if (!dir_exists(prod)) continue;
        if (found++ == index) { unpack(names[i], productBuf); return ERROR_SUCCESS; }
    }
    return ERROR_NO_MORE_ITEMS;
}

unsigned int MsiInstallProduct(const char *packagePath, const char *commandLine)
{
    package p;
    char target[VLEN], src[PATH_MAX], dst[PATH_MAX], files[4 * VLEN] = "", pkgdir[PATH_MAX];
    char cpc[33], cuc[33], dir[PATH_MAX];

    if (!packagePath || load_package(packagePath, &p)) {
        message(INSTALLMESSAGE_ERROR, "Cannot open package %s%s", packagePath, NULL);
        return ERROR_INSTALL_PACKAGE_OPEN_FAILED;
    }
    apply_command_line(&p, commandLine);
    const char *pc = prop(&p, "ProductCode"), *uc = prop(&p, "UpgradeCode");
    if (!is_guid(pc) || !is_guid(uc)) {
        message(INSTALLMESSAGE_ERROR, "Package %s has no valid ProductCode/UpgradeCode%s", p.path, NULL);
        return ERROR_INSTALL_PACKAGE_INVALID;
    }
    snprintf(target, sizeof target, "%s", prop(&p, "TARGETDIR"));
    slashes(target);
    if (!target[0]) {
        message(INSTALLMESSAGE_ERROR, "%s: TARGETDIR is not set%s", prop(&p, "ProductName"), NULL);
        return ERROR_INSTALL_FAILURE;
    }

    message(INSTALLMESSAGE_INFO, "InstallFiles: %s -> %s", prop(&p, "ProductName"), target);
    if (mkdirs(target)) {
        message(INSTALLMESSAGE_ERROR, "Cannot create folder %s%s", target, NULL);
        return ERROR_INSTALL_FAILURE;
    }
    snprintf(pkgdir, sizeof pkgdir, "%s", p.path);
    char *slash = strrchr(pkgdir, '/');
    if (slash) *slash = 0; else strcpy(pkgdir, ".");
    for (int i = 0; i < p.nfiles; i++) {
        slashes(p.file[i]);
        const char *base = strrchr(p.file[i], '/');
        base = base ? base + 1 : p.file[i];
        snprintf(src, sizeof src, "%s/%s", pkgdir, p.file[i]);
        snprintf(dst, sizeof dst, "%s/%s", target, base);
        if (copy_file(src, dst)) {
            message(INSTALLMESSAGE_ERROR, "Cannot copy %s to %s", src, dst);
            return ERROR_INSTALL_FAILURE;
        }
        message(INSTALLMESSAGE_INFO, "Installed %s%s", dst, NULL);
        if (files[0]) strncat(files, ";", sizeof files - strlen(files) - 1);
        strncat(files, dst, sizeof files - strlen(files) - 1);
    }

    char local[PATH_MAX];
    if (!realpath(p.path, local)) snprintf(local, sizeof local, "%s", p.path);
    pack(pc, cpc);
    pack(uc, cuc);
    const char *pn[] = { "ProductName", "Version", "Publisher", "UpgradeCode", "InstallLocation", "LocalPackage", "Files" };
    const char *pv[] = { prop(&p, "ProductName"), prop(&p, "ProductVersion"), prop(&p, "Manufacturer"), uc, target, local, files };
    installer_dir("products", cpc, dir);
    int rc = write_values(dir, 7, pn, pv);
    const char *fn[] = { "Complete" }, *fv[] = { "" };
    installer_dir("features", cpc, dir);
    rc |= write_values(dir, 1, fn, fv);
    const char *un[] = { cpc }, *uv[] = { "" };
    installer_dir("upgradecodes", cuc, dir);
    rc |= write_values(dir, 1, un, uv);
    char uninst[VLEN];
    snprintf(uninst, sizeof uninst, "MsiExec.exe /X%s", pc);
    const char *an[] = { "DisplayName", "DisplayVersion", "Publisher", "InstallLocation", "UninstallString" };
    const char *av[] = { prop(&p, "ProductName"), prop(&p, "ProductVersion"), prop(&p, "Manufacturer"), target, uninst };
    uninstall_dir(pc, dir);
    rc |= write_values(dir, 5, an, av);
    if (rc) {
        message(INSTALLMESSAGE_ERROR, "Cannot register %s in %s", prop(&p, "ProductName"), store());
        return ERROR_INSTALL_FAILURE;
    }
    message(INSTALLMESSAGE_INFO, "Product: %s -- Installation completed successfully.%s", prop(&p, "ProductName"), NULL);
    return ERROR_SUCCESS;
}

unsigned int MsiConfigureProduct(const char *productCode, int installLevel, int installState)
{
    static char names[MAXPROPS][VLEN], values[MAXPROPS][VLEN];
    char cpc[33], cuc[33], dir[PATH_MAX], name[VLEN], files[4 * VLEN], location[VLEN], uc[VLEN];
    (void)installLevel;
    if (!is_guid(productCode) || installState != INSTALLSTATE_ABSENT) return ERROR_INVALID_PARAMETER;
    pack(productCode, cpc);
    installer_dir("products", cpc, dir);
    if (!dir_exists(dir)) return ERROR_UNKNOWN_PRODUCT;
    read_value(dir, "ProductName", name);
    read_value(dir, "Files", files);
    read_value(dir, "InstallLocation", location);
    read_value(dir, "UpgradeCode", uc);

    message(INSTALLMESSAGE_INFO, "RemoveFiles: %s in %s", name, location);
    for (char *f = strtok(files, ";"); f; f = strtok(NULL, ";"))
        if (!unlink(f)) message(INSTALLMESSAGE_INFO, "Removed %s%s", f, NULL);
    if (location[0]) rmdir(location); /* only when it is empty */

    rmtree(dir);
    installer_dir("features", cpc, dir);
    rmtree(dir);
    uninstall_dir(productCode, dir);
    rmtree(dir);
    if (is_guid(uc)) {
        pack(uc, cuc);
        installer_dir("upgradecodes", cuc, dir);
        int n = read_values(dir, names, values, MAXPROPS), k = 0;
        const char *rest[MAXPROPS], *empty[MAXPROPS];
        for (int i = 0; i < n; i++)
            if (strcmp(names[i], cpc)) { rest[k] = names[i]; empty[k++] = ""; }
        if (k) write_values(dir, k, rest, empty); else rmtree(dir);
    }
    message(INSTALLMESSAGE_INFO, "Product: %s -- Removal completed successfully.%s", name, NULL);
    return ERROR_SUCCESS;
}
