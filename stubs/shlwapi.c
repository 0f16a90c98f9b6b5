/* Stand-in for shlwapi.dll (not a part of the program): StrCmpLogicalW and StrFormatByteSize. */
#include <wctype.h>
#include "stub.h"

static int is_digit(wchar16 c)
{
    return c >= '0' && c <= '9';
}

/* Runs of digits compare by their value, everything else by character without regard to case. */
int StrCmpLogicalW(const wchar16 *x, const wchar16 *y)
{
    while (*x && *y)
    {
        if (is_digit(*x) && is_digit(*y))
        {
            const wchar16 *a = x, *b = y;
            size_t la, lb;
            while (*a == '0')
                a++;
            while (*b == '0')
                b++;
            for (x = a; is_digit(*x); x++)
                ;
            for (y = b; is_digit(*y); y++)
                ;
            la = x - a;
            lb = y - b;
            if (la != lb)
                return la < lb ? -1 : 1;
            for (; a < x; a++, b++)
                if (*a != *b)
                    return *a < *b ? -1 : 1;
        }
        else
        {
            wint_t a = towlower(*x++), b = towlower(*y++);
            if (a != b)
                return a < b ? -1 : 1;
        }
    }
    return *x ? 1 : *y ? -1 : 0;
}

/* "532 bytes" below 1 KB, else three significant digits, cut rather than rounded: "1.50 KB",
   "15.0 KB", "150 KB". The runtime passes the buffer in UTF-8 here. */
char *StrFormatByteSize(int64_t size, char *buffer, uint32_t buffer_size)
{
    static const char *Units[] = {"KB", "MB", "GB", "TB", "PB", "EB"};
    double value = (double)size;
    int unit = -1;
    if (size < 1024)
    {
        snprintf(buffer, buffer_size, "%lld bytes", (long long)size);
        return buffer;
    }
    while (value >= 1024 && unit < 5)
    {
        value /= 1024;
        unit++;
    }
    if (value < 10)
        snprintf(buffer, buffer_size, "%.2f %s", (double)(int64_t)(value * 100) / 100, Units[unit]);
    else if (value < 100)
        snprintf(buffer, buffer_size, "%.1f %s", (double)(int64_t)(value * 10) / 10, Units[unit]);
    else
        snprintf(buffer, buffer_size, "%d %s", (int)value, Units[unit]);
    return buffer;
}
