/* Stand-in for CTAudEp.dll (not a part of the program), with the members AudEpUtil and DeviceManager
   call. Adapters and endpoints come from the "endpoint" records of the devices file:
   endpoint|adapter name|endpoint ID|flow|state|type|device control|VID (hex)|PID (hex)|serial
   flow: 1 render, 2 capture; state: 1 active, 2 disabled, 4 not present, 8 unplugged; type: the
   CTAUDENDPOINTTYPE bits; device control: 1 when the endpoint supports it. An adapter is the set of
   endpoints that name it, in the order of the file. The structures are laid out as CTAudEpLibrary.cs
   declares them on 64-bit. */
#include "stub.h"

enum
{
    Success = 0,
    BadParam = 3,
    NotFound = 7
};
#define DATAFLOW_ALL 3
#define MISC_ONLY_SUPPORTED_PDT 0x200
#define MISC_SUPPORTDEVICECONTROL 0x400
#define PRODUCT_USB 3
#define MAX_ENDPOINTS 64

typedef struct
{
    uint32_t dwSize;
    wchar16 *lpwszFriendlyName, *lpwszFriendlyName_MarketingName, *lpwszReserved1, *lpwszReserved2, *lpwszReserved3;
    void *pvCTProprietaryCOMInterface;
    wchar16 *lpwszCustomID;
    uint32_t dwReserved[3], enumReserved[3];
} adapter;

typedef struct
{
    uint32_t dwSize;
    wchar16 *lpwszID, *lpwszManufacturer, *lpwszFriendlyName, *lpwszDesc, *lpwszAudioAdapterFriendlyName;
    uint32_t dataflowAudEndpoint, typeAudEndpoint;
    wchar16 *lpwszDirectSoundGUID, *lpwszFriendlyName_MarketingName, *lpwszAudioAdapterFriendlyName_MarketingName;
    void *lpguidSoundCoreCOMClassID;
    wchar16 *lpwszReserved2, *lpwszReserved3, *lpwszReserved4;
    void *pvCTProprietaryCOMInterface;
    uint32_t dwReserved1, dwReserved2, dwFlagMask, enumReserved1, enumReserved2, stateCTAudEndpoint;
} endpoint;

typedef struct
{
    uint32_t dwReserved, dwCount;
    void *pArray;
    uint32_t dwSizePerArrayElement;
} collection;

typedef struct
{
    uint32_t typeCTProductID;
    uint32_t dwVendorID, dwProductID, dwUnused1, dwUnused2;
} product;

/* The adapter chosen last, per software ID. */
#define MAX_CHOICES 32
static char ChoiceSoftware[MAX_CHOICES][FIELD_SIZE], ChoiceAdapter[MAX_CHOICES][FIELD_SIZE];
static int ChoiceCount;
static void *NotifyProc;

static int read_endpoints(record *out)
{
    record all[MAX_ENDPOINTS];
    int i, n = read_records("endpoint", all, MAX_ENDPOINTS), kept = 0;
    for (i = 0; i < n; i++)
        if (all[i].count >= 10)
            out[kept++] = all[i];
    return kept;
}

static uint32_t field(const record *r, int i, int base)
{
    return (uint32_t)strtoul(r->field[i], NULL, base);
}

/* A product list with entries lets only USB endpoints of those VID and PID pass. */
static int product_listed(const record *r, const collection *products)
{
    uint32_t i;
    if (!products || products->dwCount == 0 || !products->pArray)
        return 1;
    for (i = 0; i < products->dwCount; i++)
    {
        const product *p = (const product *)((const char *)products->pArray + i * products->dwSizePerArrayElement);
        if (p->typeCTProductID == PRODUCT_USB && p->dwVendorID == field(r, 7, 16) && p->dwProductID == field(r, 8, 16))
            return 1;
    }
    return 0;
}

static int endpoint_matches(const record *r, uint32_t flow, uint32_t types, uint32_t states, uint32_t misc)
{
    return (flow == DATAFLOW_ALL || field(r, 3, 0) == flow) && (field(r, 5, 0) & types) && (field(r, 4, 0) & states) &&
           (!(misc & MISC_SUPPORTDEVICECONTROL) || field(r, 6, 0) == 1);
}

static void fill_endpoint(endpoint *e, const record *r)
{
    memset(e, 0, sizeof *e);
    e->dwSize = sizeof *e;
    e->lpwszID = wdup_utf8(r->field[2]);
    e->lpwszManufacturer = wdup_utf8("Creative");
    e->lpwszFriendlyName = wdup_utf8(r->field[1]);
    e->lpwszAudioAdapterFriendlyName = wdup_utf8(r->field[1]);
    e->dataflowAudEndpoint = field(r, 3, 0);
    e->typeAudEndpoint = field(r, 5, 0);
    e->dwFlagMask = field(r, 6, 0) == 1 ? MISC_SUPPORTDEVICECONTROL : 0;
    e->stateCTAudEndpoint = field(r, 4, 0);
}

/* The endpoints of one adapter that pass the filters go into a new array of the collection. */
static void collect_endpoints(const char *adapter_name, uint32_t flow, uint32_t types, uint32_t states, uint32_t misc,
                              const collection *products, collection *out)
{
    record all[MAX_ENDPOINTS];
    int i, n = read_endpoints(all);
    endpoint *list = calloc(n ? n : 1, sizeof(endpoint));
    out->dwCount = 0;
    for (i = 0; i < n; i++)
        if (strcmp(all[i].field[1], adapter_name) == 0 && endpoint_matches(&all[i], flow, types, states, misc) &&
            (!(misc & MISC_ONLY_SUPPORTED_PDT) || product_listed(&all[i], products)))
            fill_endpoint(&list[out->dwCount++], &all[i]);
    out->pArray = list;
    out->dwSizePerArrayElement = sizeof(endpoint);
}

uint32_t CTRegisterNotificationCallback(void *proc, int32_t user_data, void **handle)
{
    if (!proc)
        return BadParam;
    NotifyProc = proc;
    *handle = &NotifyProc;
    return Success;
}

uint32_t CTUnregisterNotificationCallback(void *handle)
{
    if (handle != &NotifyProc || !NotifyProc)
        return BadParam;
    NotifyProc = NULL;
    return Success;
}

/* Each adapter once, when one of its endpoints is in the state mask (and on the product list). */
uint32_t CTGetAudioAdaptersEx6(uint32_t manufacturer, uint32_t misc, uint32_t states, int32_t only_present, void *output_effects,
                               void *input_effects, const collection *products, collection *out)
{
    record all[MAX_ENDPOINTS];
    int i, j, n = read_endpoints(all);
    adapter *list = calloc(n ? n : 1, sizeof(adapter));
    out->dwCount = 0;
    for (i = 0; i < n; i++)
    {
        int seen = 0;
        for (j = 0; j < i; j++)
            seen |= strcmp(all[j].field[1], all[i].field[1]) == 0 && (field(&all[j], 4, 0) & states) && product_listed(&all[j], products);
        if (!seen && (field(&all[i], 4, 0) & states) && product_listed(&all[i], products))
        {
            adapter *a = &list[out->dwCount++];
            a->dwSize = sizeof *a;
            a->lpwszFriendlyName = wdup_utf8(all[i].field[1]);
        }
    }
    out->pArray = list;
    out->dwSizePerArrayElement = sizeof(adapter);
    return Success;
}

static uint32_t release_array(collection *c)
{
    free(c->pArray);
    c->pArray = NULL;
    c->dwCount = 0;
    return Success;
}

uint32_t CTReleaseAudioDeviceEx_AudioAdapterCollection(collection *adapters)
{
    uint32_t i;
    for (i = 0; i < adapters->dwCount; i++)
        free(((adapter *)adapters->pArray)[i].lpwszFriendlyName);
    return release_array(adapters);
}

uint32_t CTReleaseAudioDeviceEx_AudioEndpointCollection(collection *endpoints)
{
    uint32_t i;
    for (i = 0; i < endpoints->dwCount; i++)
    {
        endpoint *e = &((endpoint *)endpoints->pArray)[i];
        free(e->lpwszID);
        free(e->lpwszManufacturer);
        free(e->lpwszFriendlyName);
        free(e->lpwszAudioAdapterFriendlyName);
    }
    return release_array(endpoints);
}

/* The strings of an adapter handed back by reference belong to the runtime, which frees them. */
uint32_t CTReleaseAudioDeviceEx_AudioAdapter(adapter *a)
{
    return Success;
}

uint32_t CTSetAudioAdapter(const wchar16 *adapter_name, const wchar16 *software_id)
{
    char name[FIELD_SIZE], software[FIELD_SIZE];
    int i;
    to_utf8(adapter_name, name, sizeof name);
    to_utf8(software_id, software, sizeof software);
    if (!name[0])
        return BadParam;
    for (i = 0; i < ChoiceCount && strcmp(ChoiceSoftware[i], software) != 0; i++)
        ;
    if (i == MAX_CHOICES)
        return BadParam;
    if (i == ChoiceCount)
        snprintf(ChoiceSoftware[ChoiceCount++], FIELD_SIZE, "%s", software);
    snprintf(ChoiceAdapter[i], FIELD_SIZE, "%s", name);
    return Success;
}

/* The adapter kept for the software ID while one of its endpoints is in the state mask, with those
   endpoints; no friendly name when there is none. */
uint32_t CTGetLastSelectedAudioAdapterEx3(const wchar16 *software_id, uint32_t states, uint32_t misc, adapter *a, uint32_t flow,
                                          collection *endpoints)
{
    char software[FIELD_SIZE];
    int i;
    to_utf8(software_id, software, sizeof software);
    endpoints->dwCount = 0;
    endpoints->pArray = NULL;
    for (i = 0; i < ChoiceCount && strcmp(ChoiceSoftware[i], software) != 0; i++)
        ;
    if (i == ChoiceCount)
        return Success;
    collect_endpoints(ChoiceAdapter[i], flow, 0xFFFFFFFFu, states, 0, NULL, endpoints);
    if (endpoints->dwCount > 0)
        a->lpwszFriendlyName = wdup_utf8(ChoiceAdapter[i]);
    return Success;
}

uint32_t CTGetAudioEndpointsEx5(uint32_t flow, uint32_t types, const adapter *a, uint32_t manufacturer, uint32_t misc, uint32_t states,
                                void *output_effects, void *input_effects, const collection *products, collection *endpoints)
{
    char name[FIELD_SIZE];
    if (!a || !a->lpwszFriendlyName)
        return BadParam;
    to_utf8(a->lpwszFriendlyName, name, sizeof name);
    collect_endpoints(name, flow, types, states, misc, products, endpoints);
    return Success;
}

/* The USB product of an endpoint and its device's serial, a new string the runtime frees. */
uint32_t CTGetProductIDInfoOfAudioEndpoint(const wchar16 *endpoint_id, int32_t check_ctl, product *info, wchar16 **serial)
{
    record all[MAX_ENDPOINTS];
    char id[FIELD_SIZE];
    int i, n = read_endpoints(all);
    to_utf8(endpoint_id, id, sizeof id);
    for (i = 0; i < n; i++)
        if (strcmp(all[i].field[2], id) == 0)
        {
            memset(info, 0, sizeof *info);
            info->typeCTProductID = PRODUCT_USB;
            info->dwVendorID = field(&all[i], 7, 16);
            info->dwProductID = field(&all[i], 8, 16);
            *serial = wdup_utf8(all[i].field[9]);
            return Success;
        }
    return NotFound;
}
