/*
 * Stand-in for the Windows CE device's DLLs (coredll.dll in all its spellings, and phone.dll),
 * so that the program runs on Mono here. Mono loads it through the dllmap in stubs/coredll.config.
 *
 * - The registry functions do real work: keys and values live in one text file, named by the
 *   environment variable COREDLL_REGISTRY (default: ~/.coredll-registry), that survives rebuilds
 *   and restarts as a device's registry does. Lines: "K<TAB>key path" and
 *   "V<TAB>key path<TAB>value name<TAB>type<TAB>hex data".
 * - PlaySound, CreateProcess, ShellExecuteEx, PhoneMakeCall and SHCreateShortcut do not reach a
 *   device: each writes one line to standard error naming what the device was asked to do (also
 *   appended to the file named by COREDLL_LOG, when that is set).
 * - GlobalMemoryStatus and GetSystemMemoryDivision report this machine's memory.
 */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <stdint.h>
#include <sys/sysinfo.h>
#include <unistd.h>

#define ERROR_SUCCESS 0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_PARAMETER 87
#define ERROR_MORE_DATA 234
#define ERROR_NO_MORE_ITEMS 259

/* ---------- the registry file ---------- */

typedef struct { char kind; char *key; char *name; unsigned type; unsigned char *data; unsigned size; } Entry;

static Entry *entries;
static int count;

static const char *registry_file(void)
{
    static char path[4096];
    const char *env = getenv("COREDLL_REGISTRY");
    if (env && *env) return env;
    snprintf(path, sizeof path, "%s/.coredll-registry", getenv("HOME") ? getenv("HOME") : ".");
    return path;
}

static void clear_entries(void)
{
    for (int i = 0; i < count; i++) { free(entries[i].key); free(entries[i].name); free(entries[i].data); }
    free(entries); entries = NULL; count = 0;
}

static Entry *add_entry(char kind, const char *key, const char *name)
{
    entries = realloc(entries, (count + 1) * sizeof(Entry));
    Entry *e = &entries[count++];
    memset(e, 0, sizeof *e);
    e->kind = kind; e->key = strdup(key); e->name = strdup(name ? name : "");
    return e;
}

static void load(void)
{
    clear_entries();
    FILE *f = fopen(registry_file(), "r");
    if (!f) return;
    char *line = NULL; size_t cap = 0; ssize_t n;
    while ((n = getline(&line, &cap, f)) > 0) {
        while (n > 0 && (line[n - 1] == '\n' || line[n - 1] == '\r')) line[--n] = 0;
        char *field[5] = {0}; int k = 0; char *p = line;
        field[k++] = p;
        while (k < 5 && (p = strchr(p, '\t'))) { *p++ = 0; field[k++] = p; }
        if (field[0][0] == 'K' && k >= 2) add_entry('K', field[1], "");
        else if (field[0][0] == 'V' && k == 5) {
            Entry *e = add_entry('V', field[1], field[2]);
            e->type = (unsigned)strtoul(field[3], NULL, 10);
            e->size = (unsigned)strlen(field[4]) / 2;
            e->data = malloc(e->size + 1);
            for (unsigned i = 0; i < e->size; i++) sscanf(field[4] + 2 * i, "%2hhx", &e->data[i]);
        }
    }
    free(line);
    fclose(f);
}

static int save(void)
{
    FILE *f = fopen(registry_file(), "w");
    if (!f) return -1;
    for (int i = 0; i < count; i++) {
        Entry *e = &entries[i];
        if (e->kind == 'K') { fprintf(f, "K\t%s\n", e->key); continue; }
        fprintf(f, "V\t%s\t%s\t%u\t", e->key, e->name, e->type);
        for (unsigned j = 0; j < e->size; j++) fprintf(f, "%02x", e->data[j]);
        fputc('\n', f);
    }
    fclose(f);
    return 0;
}

/* ---------- keys and handles ---------- */

static char *handles[256];

static const char *root_name(uintptr_t h)
{
    switch (h) {
    case 0x80000000u: return "HKEY_CLASSES_ROOT";
    case 0x80000001u: return "HKEY_CURRENT_USER";
    case 0x80000002u: return "HKEY_LOCAL_MACHINE";
    case 0x80000003u: return "HKEY_USERS";
    }
    if (h >= 0x1000 && h < 0x1000 + 256) return handles[h - 0x1000];
    return NULL;
}

/* The full path of hKey\sub with single backslashes and no leading or trailing one. */
static char *full_path(uintptr_t h, const char *sub)
{
    const char *root = root_name(h);
    if (!root) return NULL;
    size_t len = strlen(root) + (sub ? strlen(sub) : 0) + 2;
    char *out = malloc(len), *o = out;
    o += sprintf(o, "%s\\", root);
    for (const char *s = sub ? sub : ""; *s; s++) {
        if (*s == '\\') { if (o[-1] != '\\') *o++ = '\\'; }
        else *o++ = *s;
    }
    if (o[-1] == '\\') o--;
    *o = 0;
    return out;
}

static int is_root(const char *path) { return strchr(path, '\\') == NULL; }

static int key_exists(const char *path)
{
    if (is_root(path)) return 1;
    for (int i = 0; i < count; i++)
        if (entries[i].kind == 'K' && strcasecmp(entries[i].key, path) == 0) return 1;
    return 0;
}

static uintptr_t new_handle(char *path)
{
    for (int i = 0; i < 256; i++)
        if (!handles[i]) { handles[i] = path; return 0x1000 + i; }
    free(path);
    return 0;
}

static Entry *find_value(const char *key, const char *name)
{
    for (int i = 0; i < count; i++)
        if (entries[i].kind == 'V' && strcasecmp(entries[i].key, key) == 0
            && strcasecmp(entries[i].name, name ? name : "") == 0) return &entries[i];
    return NULL;
}

int RegCreateKeyEx(uintptr_t hKey, const char *sub, uint32_t reserved, const char *cls, uint32_t options,
                   uint32_t sam, void *sa, uintptr_t *result, uint32_t *disposition)
{
    char *path = full_path(hKey, sub);
    if (!path) return ERROR_INVALID_PARAMETER;
    load();
    int existed = key_exists(path);
    if (!existed) {
        /* Parents are created with the key, as the device does. */
        for (char *p = strchr(path, '\\'); p; p = strchr(p + 1, '\\')) {
            *p = 0;
            if (!key_exists(path)) add_entry('K', path, "");
            *p = '\\';
        }
        add_entry('K', path, "");
        save();
    }
    if (disposition) *disposition = existed ? 2 : 1;
    *result = new_handle(path);
    return ERROR_SUCCESS;
}

int RegOpenKeyEx(uintptr_t hKey, const char *sub, uint32_t options, uint32_t sam, uintptr_t *result)
{
    char *path = full_path(hKey, sub);
    if (!path) return ERROR_INVALID_PARAMETER;
    load();
    if (!key_exists(path)) { free(path); return ERROR_FILE_NOT_FOUND; }
    *result = new_handle(path);
    return ERROR_SUCCESS;
}

int RegCloseKey(uintptr_t hKey)
{
    if (hKey >= 0x1000 && hKey < 0x1000 + 256 && handles[hKey - 0x1000]) {
        free(handles[hKey - 0x1000]);
        handles[hKey - 0x1000] = NULL;
    }
    return ERROR_SUCCESS;
}

int RegQueryValueEx(uintptr_t hKey, const char *name, void *reserved, uint32_t *type, unsigned char *data, uint32_t *size)
{
    const char *key = root_name(hKey);
    if (!key) return ERROR_INVALID_PARAMETER;
    load();
    Entry *e = find_value(key, name);
    if (!e) return ERROR_INVALID_PARAMETER;
    if (type) *type = e->type;
    if (data) {
        if (!size || *size < e->size) { if (size) *size = e->size; return ERROR_MORE_DATA; }
        memcpy(data, e->data, e->size);
    }
    if (size) *size = e->size;
    return ERROR_SUCCESS;
}

int RegSetValueEx(uintptr_t hKey, const char *name, uint32_t reserved, uint32_t type, const unsigned char *data, uint32_t size)
{
    const char *key = root_name(hKey);
    if (!key) return ERROR_INVALID_PARAMETER;
    load();
    Entry *e = find_value(key, name);
    if (!e) e = add_entry('V', key, name);
    free(e->data);
    e->type = type;
    e->size = data ? size : 0;
    e->data = malloc(e->size + 1);
    if (e->size) memcpy(e->data, data, e->size);
    return save() == 0 ? ERROR_SUCCESS : ERROR_INVALID_PARAMETER;
}

static void remove_entry(int i)
{
    free(entries[i].key); free(entries[i].name); free(entries[i].data);
    memmove(&entries[i], &entries[i + 1], (count - i - 1) * sizeof(Entry));
    count--;
}

int RegDeleteValue(uintptr_t hKey, const char *name)
{
    const char *key = root_name(hKey);
    if (!key) return ERROR_INVALID_PARAMETER;
    load();
    Entry *e = find_value(key, name);
    if (!e) return ERROR_FILE_NOT_FOUND;
    remove_entry((int)(e - entries));
    save();
    return ERROR_SUCCESS;
}

/* Deletes the key with its values and its sub-keys, as Windows CE does. */
int RegDeleteKey(uintptr_t hKey, const char *sub)
{
    char *path = full_path(hKey, sub);
    if (!path) return ERROR_INVALID_PARAMETER;
    load();
    if (is_root(path) || !key_exists(path)) { free(path); return ERROR_FILE_NOT_FOUND; }
    size_t len = strlen(path);
    for (int i = count - 1; i >= 0; i--)
        if (strncasecmp(entries[i].key, path, len) == 0 && (entries[i].key[len] == 0 || entries[i].key[len] == '\\'))
            remove_entry(i);
    free(path);
    save();
    return ERROR_SUCCESS;
}

/* Writes UTF-8 text as UTF-16 (code points of the basic plane), returns the length in chars. */
static int to_utf16(const char *s, uint16_t *out, int max)
{
    int n = 0;
    const unsigned char *p = (const unsigned char *)s;
    while (*p) {
        unsigned c = *p++;
        if (c >= 0xE0 && p[0] && p[1]) { c = ((c & 0x0F) << 12) | ((p[0] & 0x3F) << 6) | (p[1] & 0x3F); p += 2; }
        else if (c >= 0xC0 && p[0]) { c = ((c & 0x1F) << 6) | (p[0] & 0x3F); p += 1; }
        if (out && n < max) out[n] = (uint16_t)c;
        n++;
    }
    return n;
}

int RegEnumKeyEx(uintptr_t hKey, int index, uint16_t *name, int *nameLen, int reserved, uint16_t *cls, int *clsLen, int ft)
{
    const char *key = root_name(hKey);
    if (!key) return ERROR_INVALID_PARAMETER;
    load();
    size_t len = strlen(key);
    int seen = 0;
    for (int i = 0; i < count; i++) {
        Entry *e = &entries[i];
        if (e->kind != 'K' || strncasecmp(e->key, key, len) != 0 || e->key[len] != '\\'
            || strchr(e->key + len + 1, '\\')) continue;
        if (seen++ < index) continue;
        int n = to_utf16(e->key + len + 1, NULL, 0);
        if (n >= *nameLen) { *nameLen = n + 1; return ERROR_MORE_DATA; }
        to_utf16(e->key + len + 1, name, n);
        name[n] = 0;
        *nameLen = n;
        if (clsLen) *clsLen = 0;
        return ERROR_SUCCESS;
    }
    return ERROR_NO_MORE_ITEMS;
}

int RegEnumValue(uintptr_t hKey, int index, uint16_t *name, int *nameLen, int reserved, int *type, void *data, int *dataLen)
{
    const char *key = root_name(hKey);
    if (!key) return ERROR_INVALID_PARAMETER;
    load();
    int seen = 0;
    for (int i = 0; i < count; i++) {
        Entry *e = &entries[i];
        if (e->kind != 'V' || strcasecmp(e->key, key) != 0 || seen++ < index) continue;
        int n = to_utf16(e->name, NULL, 0);
        if (n >= *nameLen) { *nameLen = n + 1; return ERROR_MORE_DATA; }
        to_utf16(e->name, name, n);
        name[n] = 0;
        *nameLen = n;
        if (type) *type = (int)e->type;
        if (dataLen) *dataLen = (int)e->size;
        return ERROR_SUCCESS;
    }
    return ERROR_NO_MORE_ITEMS;
}

/* ---------- what the device is asked to do ---------- */

/* One line to standard error naming what the device was asked to do; the same line is also
   appended to the file named by COREDLL_LOG when that is set (the tests read it there). */
static void say(const char *fmt, ...)
{
    char line[8192];
    va_list ap;
    va_start(ap, fmt);
    vsnprintf(line, sizeof line, fmt, ap);
    va_end(ap);
    fprintf(stderr, "[device] %s\n", line);
    const char *log = getenv("COREDLL_LOG");
    FILE *f = log && *log ? fopen(log, "a") : NULL;
    if (f) { fprintf(f, "%s\n", line); fclose(f); }
}

/* UTF-16 text from the managed side, as UTF-8 (a static buffer per slot). */
static const char *utf8(const uint16_t *s, int slot)
{
    static char buf[3][4096];
    char *o = buf[slot], *end = buf[slot] + sizeof buf[slot] - 4;
    for (; s && *s && o < end; s++) {
        unsigned c = *s;
        if (c < 0x80) *o++ = (char)c;
        else if (c < 0x800) { *o++ = (char)(0xC0 | (c >> 6)); *o++ = (char)(0x80 | (c & 0x3F)); }
        else { *o++ = (char)(0xE0 | (c >> 12)); *o++ = (char)(0x80 | ((c >> 6) & 0x3F)); *o++ = (char)(0x80 | (c & 0x3F)); }
    }
    *o = 0;
    return buf[slot];
}

int PlaySound(const char *sound, void *module, int flags)
{
    if (sound) say("PlaySound %s", sound);
    else say("PlaySound stop");
    return 1;
}

int CreateProcess(const char *image, const char *cmdline, void *pa, void *ta, int inherit, int flags,
                  void *env, void *dir, void *startup, void *pi)
{
    say("CreateProcess %s %s", image ? image : "", cmdline ? cmdline : "");
    return 1;
}

typedef struct {
    uint32_t cbSize, fMask;
    void *hwnd;
    const uint16_t *lpVerb, *lpFile, *lpParameters, *lpDirectory;
    int32_t nShow;
    void *hInstApp, *lpIDList, *lpClass, *hkeyClass;
    uint32_t dwHotKey;
    void *hIcon, *hProcess;
} ShellExecuteInfo;

/* Opening a .cab package is the device's installer: it is named, not installed. */
int ShellExecuteEx(ShellExecuteInfo *info)
{
    const char *file = utf8(info->lpFile, 1);
    size_t n = strlen(file);
    if (n > 4 && strcasecmp(file + n - 4, ".cab") == 0)
        say("Installer %s (the package is not installed: the device's installer is not rebuilt)", file);
    else
        say("ShellExecuteEx %s %s %s", utf8(info->lpVerb, 0), file, utf8(info->lpParameters, 2));
    return 1;
}

typedef struct { intptr_t cbSize, dwFlags; const uint16_t *pszDestAddress, *pszAppName, *pszCalledParty, *pszComment; } PhoneInfo;

intptr_t PhoneMakeCall(PhoneInfo *info)
{
    say("PhoneMakeCall %s%s", utf8(info->pszDestAddress, 0), info->dwFlags == 2 ? " (prompt before calling)" : "");
    return 0;
}

int SHCreateShortcut(const char *shortcut, const char *target)
{
    say("SHCreateShortcut %s -> %s", shortcut, target);
    return 1;
}

int GetLastError(void) { return 0; }

typedef struct { uint32_t dwLength, dwMemoryLoad, dwTotalPhys, dwAvailPhys, dwTotalPageFile, dwAvailPageFile, dwTotalVirtual, dwAvailVirtual; } MemoryStatus;

static uint32_t clamp32(unsigned long long v) { return v > 0xFFFFFFFFull ? 0xFFFFFFFFu : (uint32_t)v; }

void GlobalMemoryStatus(MemoryStatus *m)
{
    struct sysinfo si;
    sysinfo(&si);
    unsigned long long total = (unsigned long long)si.totalram * si.mem_unit, avail = (unsigned long long)si.freeram * si.mem_unit;
    unsigned long long swap = (unsigned long long)si.totalswap * si.mem_unit, freeswap = (unsigned long long)si.freeswap * si.mem_unit;
    m->dwLength = sizeof *m;
    m->dwMemoryLoad = total ? (uint32_t)(100 - avail * 100 / total) : 0;
    m->dwTotalPhys = clamp32(total);
    m->dwAvailPhys = clamp32(avail);
    m->dwTotalPageFile = clamp32(swap);
    m->dwAvailPageFile = clamp32(freeswap);
    m->dwTotalVirtual = clamp32(total + swap);
    m->dwAvailVirtual = clamp32(avail + freeswap);
}

int GetSystemMemoryDivision(uint32_t *storePages, uint32_t *ramPages, uint32_t *pageSize)
{
    struct sysinfo si;
    sysinfo(&si);
    long page = sysconf(_SC_PAGESIZE);
    *pageSize = (uint32_t)page;
    *ramPages = clamp32((unsigned long long)si.totalram * si.mem_unit / page);
    *storePages = 0;
    return 1;
}
