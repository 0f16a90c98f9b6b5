/* Shared by the stand-ins in stubs/ (not a part of the program): UTF-16 strings as the runtime
   passes them, and the simulated devices file. The file is named by the environment variable
   WELLETRO_DEVICES (devices.txt in the working folder when unset); each line not starting with '#'
   is a record whose fields are separated by '|', the first field naming its kind. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef uint16_t wchar16;

/* A COM class factory (IClassFactory) as CTIntrfu.dll asks a class library for one. */
typedef struct factory factory;
typedef struct
{
    uint32_t (*QueryInterface)(factory *, const void *, void **);
    uint32_t (*AddRef)(factory *);
    uint32_t (*Release)(factory *);
    uint32_t (*CreateInstance)(factory *, void *, const void *, void **);
} factory_vtbl;
struct factory
{
    const factory_vtbl *vtbl;
};

#define MAX_FIELDS 12
#define FIELD_SIZE 256

typedef struct
{
    int count;
    char field[MAX_FIELDS][FIELD_SIZE];
} record;

/* UTF-16 to UTF-8 (BMP), cut to fit size bytes with the NUL. */
static inline void to_utf8(const wchar16 *s, char *out, size_t size)
{
    size_t o = 0;
    for (; s && *s; s++)
    {
        unsigned c = *s;
        size_t n = c < 0x80 ? 1 : c < 0x800 ? 2 : 3;
        if (o + n >= size)
            break;
        if (n == 1)
            out[o++] = (char)c;
        else if (n == 2)
        {
            out[o++] = (char)(0xC0 | (c >> 6));
            out[o++] = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            out[o++] = (char)(0xE0 | (c >> 12));
            out[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[o++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[o] = 0;
}

/* UTF-8 to UTF-16: at most count - 1 units and a NUL; returns the units written. */
static inline size_t from_utf8(const char *s, wchar16 *out, size_t count)
{
    size_t o = 0;
    const unsigned char *p = (const unsigned char *)s;
    while (*p && o + 1 < count)
    {
        unsigned c = *p++;
        if (c >= 0xE0 && p[0] && p[1])
        {
            c = ((c & 0x0F) << 12) | ((p[0] & 0x3F) << 6) | (p[1] & 0x3F);
            p += 2;
        }
        else if (c >= 0xC0 && p[0])
            c = ((c & 0x1F) << 6) | (*p++ & 0x3F);
        out[o++] = (wchar16)c;
    }
    if (count > 0)
        out[o] = 0;
    return o;
}

/* A malloc'd UTF-16 copy, which the runtime may free. */
static inline wchar16 *wdup_utf8(const char *s)
{
    size_t n = strlen(s) + 1;
    wchar16 *w = malloc(n * sizeof(wchar16));
    from_utf8(s, w, n);
    return w;
}

/* Reads the records of one kind, at most max of them; returns how many. */
static inline int read_records(const char *kind, record *out, int max)
{
    const char *name = getenv("WELLETRO_DEVICES");
    FILE *f = fopen(name && *name ? name : "devices.txt", "r");
    char line[MAX_FIELDS * FIELD_SIZE];
    int n = 0;
    if (!f)
        return 0;
    while (n < max && fgets(line, sizeof line, f))
    {
        char *start = line, *bar;
        record *r = &out[n];
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == '#' || line[0] == 0)
            continue;
        r->count = 0;
        do
        {
            bar = strchr(start, '|');
            if (bar)
                *bar = 0;
            if (r->count < MAX_FIELDS)
                snprintf(r->field[r->count++], FIELD_SIZE, "%s", start);
            start = bar + 1;
        } while (bar);
        if (strcmp(r->field[0], kind) == 0)
            n++;
    }
    fclose(f);
    return n;
}
