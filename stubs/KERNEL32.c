/* Stand-in for KERNEL32.DLL (not a part of the program): GetPrivateProfileStringW for one section
   and key, as Windows reads an ini file. */
#include <ctype.h>
#include <strings.h>
#include "stub.h"

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s))
        s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = 0;
    return s;
}

/* Section and key names match without regard to case; a value in matching quotes loses them. The
   default serves when the file, the section or the key is missing. At most size - 1 characters are
   copied, and the count copied is returned. */
uint32_t GetPrivateProfileStringW(const wchar16 *app_name, const wchar16 *key_name, const wchar16 *default_value,
                                  wchar16 *returned, uint32_t size, const wchar16 *file_name)
{
    char path[4096], section[256], key[256], line[4096], value[4096];
    int in_section = 0, found = 0;
    FILE *f;

    to_utf8(file_name, path, sizeof path);
    to_utf8(app_name, section, sizeof section);
    to_utf8(key_name, key, sizeof key);
    to_utf8(default_value, value, sizeof value);
    snprintf(value, sizeof value, "%s", trim(value));

    f = fopen(path, "r");
    while (f && !found && fgets(line, sizeof line, f))
    {
        char *text = trim(line), *equals;
        if (text[0] == '[')
        {
            char *close = strchr(text, ']');
            if (close)
                *close = 0;
            in_section = strcasecmp(trim(text + 1), section) == 0;
        }
        else if (in_section && text[0] != ';' && (equals = strchr(text, '=')) != NULL)
        {
            char *v;
            size_t n;
            *equals = 0;
            if (strcasecmp(trim(text), key) != 0)
                continue;
            v = trim(equals + 1);
            n = strlen(v);
            if (n >= 2 && (v[0] == '"' || v[0] == '\'') && v[n - 1] == v[0])
            {
                v[n - 1] = 0;
                v++;
            }
            snprintf(value, sizeof value, "%s", v);
            found = 1;
        }
    }
    if (f)
        fclose(f);
    return size == 0 ? 0 : (uint32_t)from_utf8(value, returned, size);
}
