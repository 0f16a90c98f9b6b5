/* Stand-in for urlmon.dll (not a part of the program): ObtainUserAgentString, built from the
   machine's uname. The runtime passes the buffer in UTF-8 here. */
#include <sys/utsname.h>
#include "stub.h"

#define E_OUTOFMEMORY 0x8007000Eu

uint32_t ObtainUserAgentString(int32_t option, char *buffer, uint32_t *size)
{
    struct utsname name;
    char agent[512];
    size_t length;
    if (uname(&name) != 0)
        return 0x80004005u;
    snprintf(agent, sizeof agent, "Mozilla/5.0 (%s %s; %s)", name.sysname, name.release, name.machine);
    length = strlen(agent);
    if (length + 1 > *size)
    {
        *size = (uint32_t)(length + 1);
        return E_OUTOFMEMORY;
    }
    memcpy(buffer, agent, length + 1);
    *size = (uint32_t)length;
    return 0;
}
