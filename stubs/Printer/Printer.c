/* Stand-in for the print system (libcups.so.2) Mono's System.Drawing prints through: one printer. */
/* The printer "TALRILIA-PrintFile" (A4, 300 dpi) stores every job it gets, the PostScript file
   Mono renders, as <title>-<job>.ps in the folder the setting PRINTER_SPOOL names (else /tmp).
   Mono finds this library instead of the system's when LD_LIBRARY_PATH starts with its folder. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define PRINTER "TALRILIA-PrintFile"

typedef struct { char *name, *instance; int is_default, num_options; void *options; } cups_dest_t;
typedef struct { char *name, *value; } cups_option_t;
typedef struct { char marked; char choice[41]; char text[81]; char *code; void *option; } ppd_choice_t;
typedef struct { char conflicted; char keyword[41]; char defchoice[41]; char text[81];
                 int ui, section; float order; int num_choices; ppd_choice_t *choices; } ppd_option_t;
typedef struct { int marked; char name[42]; float width, length, left, bottom, right, top; } ppd_size_t;
typedef struct { int language_level, color_device, variable_sizes, accurate_screens, contone_only, landscape,
                 model_number, manual_copies, throughput, colorspace; char *patches; int num_emulations;
                 void *emulations; char *jcl_begin, *jcl_ps, *jcl_end, *lang_encoding, *lang_version, *modelname,
                 *ttrasterizer, *manufacturer, *product, *nickname, *shortnickname; int num_groups; void *groups;
                 int num_sizes; ppd_size_t *sizes; } ppd_file_t;

static int jobs = 0;

int cupsGetDests(cups_dest_t **dests)
{
    cups_dest_t *d = calloc(1, sizeof(cups_dest_t));
    d->name = strdup(PRINTER);
    d->is_default = 1;
    *dests = d;
    return 1;
}

void cupsFreeDests(int num, cups_dest_t *dests)
{
    for (int i = 0; i < num; i++) free(dests[i].name);
    free(dests);
}

const char *cupsGetDefault(void)
{
    return PRINTER;
}

/* The printer's description: written to a file, as the print system hands it out. */
const char *cupsGetPPD(const char *printer)
{
    static char path[64];
    if (printer == NULL || strcmp(printer, PRINTER) != 0) return NULL;
    strcpy(path, "/tmp/printerXXXXXX");
    int fd = mkstemp(path);
    if (fd < 0) return NULL;
    const char *ppd = "*PPD-Adobe: \"4.3\"\n*ModelName: \"" PRINTER "\"\n*DefaultPageSize: A4\n*DefaultResolution: 300dpi\n";
    if (write(fd, ppd, strlen(ppd)) < 0) { close(fd); return NULL; }
    close(fd);
    return path;
}

static ppd_choice_t choice(const char *name)
{
    ppd_choice_t c;
    memset(&c, 0, sizeof c);
    c.marked = 1;
    strcpy(c.choice, name);
    strcpy(c.text, name);
    return c;
}

static ppd_option_t option(const char *keyword, ppd_choice_t *c)
{
    ppd_option_t o;
    memset(&o, 0, sizeof o);
    strcpy(o.keyword, keyword);
    strcpy(o.defchoice, c->choice);
    strcpy(o.text, keyword);
    o.num_choices = 1;
    o.choices = c;
    return o;
}

typedef struct { ppd_file_t file; ppd_size_t size; ppd_choice_t choices[3]; ppd_option_t options[3]; } ppd_t;

void *ppdOpenFile(const char *filename)
{
    FILE *fp = fopen(filename, "r");
    if (fp == NULL) return NULL;
    fclose(fp);
    /* The description file cupsGetPPD made is not needed any more (Mono leaves it). */
    if (strncmp(filename, "/tmp/printer", 12) == 0) unlink(filename);
    ppd_t *p = calloc(1, sizeof(ppd_t));
    p->file.language_level = 2;
    p->file.manufacturer = p->file.modelname = p->file.nickname = p->file.shortnickname = p->file.product = PRINTER;
    p->size.marked = 1;
    strcpy(p->size.name, "A4");
    p->size.width = 595; p->size.length = 842;
    p->size.left = 18; p->size.bottom = 36; p->size.right = 577; p->size.top = 806;
    p->file.num_sizes = 1;
    p->file.sizes = &p->size;
    const char *keys[3] = { "PageSize", "Resolution", "InputSlot" }, *vals[3] = { "A4", "300dpi", "Auto" };
    for (int i = 0; i < 3; i++) {
        p->choices[i] = choice(vals[i]);
        p->options[i] = option(keys[i], &p->choices[i]);
    }
    return p;
}

void *ppdFindOption(void *ppd, const char *keyword)
{
    ppd_t *p = ppd;
    for (int i = 0; p && keyword && i < 3; i++)
        if (strcmp(p->options[i].keyword, keyword) == 0) return &p->options[i];
    return NULL;
}

void ppdClose(void *ppd)
{
    free(ppd);
}

/* "name=value name2=value2" into options */
int cupsParseOptions(const char *arg, int num, cups_option_t **options)
{
    char *copy, *tok, *save;
    if (arg == NULL) return num;
    copy = strdup(arg);
    for (tok = strtok_r(copy, " ", &save); tok; tok = strtok_r(NULL, " ", &save)) {
        char *eq = strchr(tok, '=');
        *options = realloc(*options, (num + 1) * sizeof(cups_option_t));
        if (eq) *eq = 0;
        (*options)[num].name = strdup(tok);
        (*options)[num].value = strdup(eq ? eq + 1 : "");
        num++;
    }
    free(copy);
    return num;
}

void cupsFreeOptions(int num, cups_option_t *options)
{
    for (int i = 0; i < num; i++) { free(options[i].name); free(options[i].value); }
    free(options);
}

long cupsTempFd(char *filename, int len)
{
    char path[64] = "/tmp/printjobXXXXXX";
    int fd = mkstemp(path);
    snprintf(filename, len, "%s", path);
    return fd;
}

/* The job: its file is kept in the spool folder. */
int cupsPrintFile(const char *printer, const char *filename, const char *title, int num, cups_option_t *options)
{
    const char *spool = getenv("PRINTER_SPOOL");
    char target[1024], buf[8192], name[200];
    size_t n;
    int i;
    if (printer == NULL || strcmp(printer, PRINTER) != 0) return 0;
    snprintf(name, sizeof name, "%s", (title && *title) ? title : "job");
    for (i = 0; name[i]; i++) if (name[i] == '/' || name[i] == ' ') name[i] = '_';
    snprintf(target, sizeof target, "%s/%s-%d.ps", (spool && *spool) ? spool : "/tmp", name, ++jobs);
    FILE *in = fopen(filename, "rb"), *out = in ? fopen(target, "wb") : NULL;
    if (!out) { if (in) fclose(in); return 0; }
    while ((n = fread(buf, 1, sizeof buf, in)) > 0) fwrite(buf, 1, n, out);
    fclose(in);
    fclose(out);
    return jobs;
}
