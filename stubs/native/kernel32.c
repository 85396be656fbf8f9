/* Stands in for the three kernel32 calls of TwoWireTools.Native (LoadLibrary, GetProcAddress, FreeLibrary)
 * over dlopen/dlsym/dlclose; mapped by the dllmap in TwoWireTools.dll.config. Backslashes in the path become
 * slashes, and a bare file name is looked up in the current directory as LoadLibrary does; a null handle is
 * not freed (FALSE), as FreeLibrary answers it. */
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>

void *LoadLibrary(const char *dllToLoad)
{
    char path[4096];
    char *c;
    snprintf(path, sizeof(path), "%s%s", strpbrk(dllToLoad, "/\\") ? "" : "./", dllToLoad);
    for (c = path; *c; c++) if (*c == '\\') *c = '/';
    return dlopen(path, RTLD_NOW | RTLD_LOCAL);
}

void *GetProcAddress(void *hModule, const char *procedureName)
{
    return dlsym(hModule, procedureName);
}

int FreeLibrary(void *hModule)
{
    return hModule && dlclose(hModule) == 0;
}
