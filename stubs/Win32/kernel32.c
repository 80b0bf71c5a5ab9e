/*
 * Stands in for the Windows kernel32.dll INI readers GetPrivateProfileStringW and
 * GetPrivateProfileSectionNamesW (UTF-16 strings), which Setup's IniWrapper uses to read SLA.ini.
 * The file is read as UTF-8 text: [section] lines, key=value lines, ';' comments; names compare
 * without case, and Windows path separators in the file name are accepted.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

typedef uint16_t WCHAR;

static char *to_utf8(const WCHAR *s)
{
    size_t n = 0, i = 0;
    char *out, *p;
    if (!s)
        return NULL;
    while (s[n])
        n++;
    out = p = malloc(n * 3 + 1);
    for (i = 0; i < n; i++) {
        unsigned c = s[i];
        if (c < 0x80) {
            *p++ = (char)c;
        } else if (c < 0x800) {
            *p++ = (char)(0xC0 | (c >> 6));
            *p++ = (char)(0x80 | (c & 0x3F));
        } else {
            *p++ = (char)(0xE0 | (c >> 12));
            *p++ = (char)(0x80 | ((c >> 6) & 0x3F));
            *p++ = (char)(0x80 | (c & 0x3F));
        }
    }
    *p = 0;
    return out;
}

/* Appends UTF-8 text to a UTF-16 buffer of cap characters; returns the new length. */
static int put_utf16(WCHAR *out, int len, int cap, const char *s)
{
    const unsigned char *u = (const unsigned char *)s;
    while (*u && len < cap) {
        unsigned c = *u++;
        if (c >= 0xE0 && u[0] && u[1]) {
            c = ((c & 0x0F) << 12) | ((u[0] & 0x3F) << 6) | (u[1] & 0x3F);
            u += 2;
        } else if (c >= 0xC0 && u[0]) {
            c = ((c & 0x1F) << 6) | (u[0] & 0x3F);
            u += 1;
        }
        out[len++] = (WCHAR)c;
    }
    return len;
}

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s))
        s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1]))
        *--e = 0;
    return s;
}

static FILE *open_ini(const WCHAR *fileName)
{
    char *name = to_utf8(fileName), *p;
    FILE *f;
    if (!name)
        return NULL;
    for (p = name; *p; p++)
        if (*p == '\\')
            *p = '/';
    f = fopen(name, "r");
    free(name);
    return f;
}

int GetPrivateProfileStringW(const WCHAR *section, const WCHAR *key, const WCHAR *def,
                             WCHAR *ret, int size, const WCHAR *fileName)
{
    char line[4096];
    char *sec = to_utf8(section), *k = to_utf8(key), *d = to_utf8(def);
    const char *value = d ? d : "";
    char *found = NULL;
    int in = 0, len;
    FILE *f = open_ini(fileName);

    while (f && sec && k && !found && fgets(line, sizeof line, f)) {
        char *t = trim(line), *eq;
        if (*t == '[') {
            char *end = strchr(t, ']');
            if (end)
                *end = 0;
            in = strcasecmp(trim(t + 1), sec) == 0;
        } else if (in && *t != ';' && (eq = strchr(t, '=')) != NULL) {
            *eq = 0;
            if (strcasecmp(trim(t), k) == 0)
                found = strdup(trim(eq + 1));
        }
    }
    if (f)
        fclose(f);
    if (found)
        value = found;
    len = size > 0 ? put_utf16(ret, 0, size - 1, value) : 0;
    if (size > 0)
        ret[len] = 0;
    free(found);
    free(sec);
    free(k);
    free(d);
    return len;
}

/* Section names, each ended by a null character, and a final null; size is in characters. */
int GetPrivateProfileSectionNamesW(WCHAR *buffer, int size, const WCHAR *fileName)
{
    char line[4096];
    int len = 0;
    FILE *f = open_ini(fileName);

    if (size < 2) {
        if (f)
            fclose(f);
        return 0;
    }
    while (f && fgets(line, sizeof line, f)) {
        char *t = trim(line), *end;
        if (*t != '[' || (end = strchr(t, ']')) == NULL)
            continue;
        *end = 0;
        len = put_utf16(buffer, len, size - 2, trim(t + 1));
        buffer[len++] = 0;
        if (len >= size - 1)
            break;
    }
    if (f)
        fclose(f);
    if (len >= size - 1)
        len = size - 2;
    buffer[len] = 0;
    buffer[len + 1] = 0;
    return len;
}
