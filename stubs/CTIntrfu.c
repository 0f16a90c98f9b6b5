/* Stand-in for CTIntrfu.dll (not a part of the program): loads the COM class library it is given,
   asks its DllGetClassObject for the class factory and creates the object through it. */
#include <dlfcn.h>
#include "stub.h"

enum
{
    Success,
    CannotLoadLibrary,
    UnrecognizedLibrary,
    CannotCreateComponent,
    CannotCreateInterface
};

#define MAX_LIBRARIES 16
static void *Loaded[MAX_LIBRARIES];

uint32_t CTCreateInstanceEx(const void *rclsid, void *outer, uint32_t context, const void *riid, const wchar16 *category_ext,
                            const wchar16 *category_dir, const wchar16 *lib_file, const wchar16 *side_by_side, void **ppv)
{
    char path[4096];
    void *lib;
    uint32_t (*get_class_object)(const void *, const void *, void **);
    factory *f = NULL;
    uint32_t result;
    int i;

    to_utf8(lib_file, path, sizeof path);
    lib = dlopen(path, RTLD_NOW);
    if (!lib)
        return CannotLoadLibrary;
    get_class_object = (uint32_t (*)(const void *, const void *, void **))dlsym(lib, "DllGetClassObject");
    if (!get_class_object)
    {
        dlclose(lib);
        return UnrecognizedLibrary;
    }
    if (get_class_object(rclsid, NULL, (void **)&f) != 0)
        result = CannotCreateComponent;
    else
    {
        result = f->vtbl->CreateInstance(f, outer, riid, ppv) == 0 ? Success : CannotCreateInterface;
        f->vtbl->Release(f);
    }
    for (i = 0; i < MAX_LIBRARIES; i++)
        if (Loaded[i] == NULL || Loaded[i] == lib)
            break;
    if (i < MAX_LIBRARIES && Loaded[i] == NULL)
        Loaded[i] = lib;
    else
        dlclose(lib);
    return result;
}

/* Unloads each library whose DllCanUnloadNow answers S_OK. */
void CTFreeUnusedLibrariesEx(void)
{
    int i;
    for (i = 0; i < MAX_LIBRARIES; i++)
    {
        uint32_t (*can_unload)(void);
        if (Loaded[i] == NULL)
            continue;
        can_unload = (uint32_t (*)(void))dlsym(Loaded[i], "DllCanUnloadNow");
        if (can_unload && can_unload() == 0)
        {
            dlclose(Loaded[i]);
            Loaded[i] = NULL;
        }
    }
}
