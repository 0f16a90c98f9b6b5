/* Stand-in for CTHIDRpA.dll (not a part of the program): the HID control object, served through
   DllGetClassObject. Open succeeds for a "device" record of the devices file:
   device|VID (hex)|PID (hex)|serial|product name|supported-command register 5|X-Plus mode|config string
   The product string, register 5 and the config string come from that record; the X-Plus mode starts
   from it and is kept as set. */
#include "stub.h"

#define S_OK 0u
#define E_NOINTERFACE 0x80004002u
#define E_FAIL 0x80004005u
#define E_HANDLE 0x80070006u
#define E_INVALIDARG 0x80070057u
#define CLASS_E_CLASSNOTAVAILABLE 0x80040111u
#define CONFIG_STRING_CHARS 256

static const uint8_t CLSID_CCTHIDRpA[16] = {0xC5, 0x71, 0x58, 0x33, 0x55, 0x0D, 0xF6, 0x4F, 0x9C, 0xE9, 0xF5, 0xA3, 0x47, 0x9F, 0x1D, 0x1F};
static const uint8_t IID_IUnknown[16] = {0, 0, 0, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46};
static const uint8_t IID_ICTHIDRpA[16] = {0x50, 0x38, 0xDE, 0x66, 0xBF, 0x3D, 0xD7, 0x4F, 0x95, 0x6F, 0x3B, 0x0E, 0x0A, 0x5A, 0xD5, 0x6C};
static int LiveObjects;

typedef struct hid hid;
typedef struct
{
    uint32_t (*QueryInterface)(hid *, const void *, void **);
    uint32_t (*AddRef)(hid *);
    uint32_t (*Release)(hid *);
    uint32_t (*Initialize)(hid *, uint32_t, uint32_t);
    uint32_t (*Shutdown)(hid *, uint32_t);
    uint32_t (*RegisterNotificationCallback)(hid *, void *, void *, uint32_t, void *, uint16_t *);
    uint32_t (*UnregisterNotificationCallback)(hid *, uint32_t);
    uint32_t (*Open)(hid *, uint16_t, uint16_t, const wchar16 *, uint16_t, uint16_t, const wchar16 *, int32_t *, uint32_t);
    uint32_t (*Close)(hid *, uint32_t);
    uint32_t (*GetProductString)(hid *, wchar16 *, uint64_t, uint32_t);
    uint32_t (*GetSupportedCommands)(hid *, uint8_t *, uint8_t *, uint8_t *, uint8_t *, uint8_t *, uint8_t *, uint8_t *, uint8_t *, uint32_t);
    uint32_t (*GetGeneralControlParam)(hid *, uint32_t, void *, uint32_t);
    uint32_t (*SetGeneralControlParam)(hid *, uint32_t, void *, uint32_t);
} hid_vtbl;

struct hid
{
    const hid_vtbl *vtbl;
    int refs;
    int initialized;
    void *callback;
    int opened;
    record device;
    uint32_t xplus_mode;
};

static uint32_t QueryInterface(hid *self, const void *iid, void **ppv)
{
    if (memcmp(iid, IID_IUnknown, 16) != 0 && memcmp(iid, IID_ICTHIDRpA, 16) != 0)
    {
        *ppv = NULL;
        return E_NOINTERFACE;
    }
    *ppv = self;
    self->refs++;
    return S_OK;
}

static uint32_t AddRef(hid *self)
{
    return ++self->refs;
}

static uint32_t Release(hid *self)
{
    int refs = --self->refs;
    if (refs == 0)
    {
        free(self);
        LiveObjects--;
    }
    return refs;
}

static uint32_t Initialize(hid *self, uint32_t interfaces, uint32_t flags)
{
    self->initialized = 1;
    return S_OK;
}

static uint32_t Shutdown(hid *self, uint32_t flags)
{
    self->initialized = 0;
    return S_OK;
}

static uint32_t RegisterNotificationCallback(hid *self, void *proc, void *user, uint32_t flags, void *reserved, uint16_t *handle)
{
    if (!self->initialized || !proc)
        return E_INVALIDARG;
    self->callback = proc;
    *handle = 1;
    return S_OK;
}

static uint32_t UnregisterNotificationCallback(hid *self, uint32_t flags)
{
    self->callback = NULL;
    return S_OK;
}

static uint32_t Open(hid *self, uint16_t vid, uint16_t pid, const wchar16 *serial, uint16_t input_len, uint16_t feature_len,
                     const wchar16 *device_path, int32_t *handle, uint32_t flags)
{
    record devices[32];
    char wanted[FIELD_SIZE];
    int i, n = read_records("device", devices, 32);
    if (!self->initialized)
        return E_FAIL;
    to_utf8(serial, wanted, sizeof wanted);
    for (i = 0; i < n; i++)
    {
        record *d = &devices[i];
        if (d->count >= 8 && strtoul(d->field[1], NULL, 16) == vid && strtoul(d->field[2], NULL, 16) == pid &&
            (wanted[0] == 0 || strcmp(wanted, d->field[3]) == 0))
        {
            self->device = *d;
            self->xplus_mode = (uint32_t)strtoul(d->field[6], NULL, 0);
            self->opened = 1;
            *handle = 1;
            return S_OK;
        }
    }
    return E_HANDLE;
}

static uint32_t Close(hid *self, uint32_t flags)
{
    self->opened = 0;
    return S_OK;
}

static uint32_t GetProductString(hid *self, wchar16 *buffer, uint64_t max_length, uint32_t flags)
{
    if (!self->opened)
        return E_HANDLE;
    from_utf8(self->device.field[4], buffer, (size_t)max_length);
    return S_OK;
}

static uint32_t GetSupportedCommands(hid *self, uint8_t *r1, uint8_t *r2, uint8_t *r3, uint8_t *r4, uint8_t *r5, uint8_t *r6,
                                     uint8_t *r7, uint8_t *r8, uint32_t flags)
{
    if (!self->opened)
        return E_HANDLE;
    *r1 = *r2 = *r3 = *r4 = *r6 = *r7 = *r8 = 0;
    *r5 = (uint8_t)strtoul(self->device.field[5], NULL, 0);
    return S_OK;
}

/* Messages: 0 the X-Plus mode (a 32-bit value), 1 the config string (a 256-character buffer). */
static uint32_t GetGeneralControlParam(hid *self, uint32_t message, void *data, uint32_t flags)
{
    if (!self->opened)
        return E_HANDLE;
    if (message == 0)
        memcpy(data, &self->xplus_mode, sizeof self->xplus_mode);
    else if (message == 1)
    {
        /* Mono reads an in-line char array as UTF-8 whatever the structure's CharSet, so the
           string goes into the 512-byte buffer in that form here. */
        memset(data, 0, CONFIG_STRING_CHARS * sizeof(wchar16));
        snprintf(data, CONFIG_STRING_CHARS, "%s", self->device.field[7]);
    }
    else
        return E_INVALIDARG;
    return S_OK;
}

static uint32_t SetGeneralControlParam(hid *self, uint32_t message, void *data, uint32_t flags)
{
    if (!self->opened)
        return E_HANDLE;
    if (message != 0)
        return E_INVALIDARG;
    memcpy(&self->xplus_mode, data, sizeof self->xplus_mode);
    return S_OK;
}

static const hid_vtbl HidVtbl = {QueryInterface, AddRef, Release, Initialize, Shutdown, RegisterNotificationCallback,
                                 UnregisterNotificationCallback, Open, Close, GetProductString, GetSupportedCommands,
                                 GetGeneralControlParam, SetGeneralControlParam};

/* The class factory: one static object whose CreateInstance makes a HID control object. */
static uint32_t FactoryQueryInterface(factory *self, const void *iid, void **ppv)
{
    *ppv = self;
    return S_OK;
}

static uint32_t FactoryRefs(factory *self)
{
    return 1;
}

static uint32_t CreateInstance(factory *self, void *outer, const void *iid, void **ppv)
{
    hid *object = calloc(1, sizeof(hid));
    uint32_t result;
    object->vtbl = &HidVtbl;
    object->refs = 1;
    LiveObjects++;
    result = QueryInterface(object, iid, ppv);
    Release(object);
    return result;
}

static const factory_vtbl FactoryVtbl = {FactoryQueryInterface, FactoryRefs, FactoryRefs, CreateInstance};
static factory Factory = {&FactoryVtbl};

uint32_t DllGetClassObject(const void *clsid, const void *iid, void **ppv)
{
    *ppv = NULL;
    if (memcmp(clsid, CLSID_CCTHIDRpA, 16) != 0)
        return CLASS_E_CLASSNOTAVAILABLE;
    *ppv = &Factory;
    return S_OK;
}

uint32_t DllCanUnloadNow(void)
{
    return LiveObjects == 0 ? S_OK : 1;
}
