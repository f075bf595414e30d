/* Stand-in for the registry functions of the Windows advapi32 library, which Linux lacks:
   RegOpenKeyExA, RegQueryValueExA and RegCloseKey, built with gcc as libadvapi32.so.
   The registry is the folder that the environment variable ADVAPI32_REGISTRY names: a subfolder
   is a key (HKEY_LOCAL_MACHINE\SOFTWARE\... as nested folders), a file is a value. A file that
   holds "dword:" and eight hex digits is a REG_DWORD, any other a REG_SZ. A key whose folder has
   no write permission is one that only an administrator may change: opening it for a right that
   changes it is denied, as for a standard user. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define HKEY_LOCAL_MACHINE ((int)0x80000002u)
#define ERROR_SUCCESS 0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_ENOUGH_MEMORY 8
#define ERROR_MORE_DATA 234
#define REG_SZ 1
#define REG_DWORD 4
#define MAX_KEYS 64
#define CHANGE_RIGHTS 0xD0026 /* KEY_SET_VALUE, KEY_CREATE_SUB_KEY, KEY_CREATE_LINK, DELETE, WRITE_DAC, WRITE_OWNER */

static char *keys[MAX_KEYS]; /* the folder of each open key; its handle is its index + 1 */

static char *open_key(int hKey)
{
    return hKey > 0 && hKey <= MAX_KEYS ? keys[hKey - 1] : NULL;
}

int RegOpenKeyExA(int hKey, const char *lpSubKey, int ulOptions, int samDesired, int *phkResult)
{
    const char *registry = getenv("ADVAPI32_REGISTRY");
    char path[4096], *c;
    struct stat st;
    int i;

    if (hKey == HKEY_LOCAL_MACHINE) {
        if (!registry)
            return ERROR_FILE_NOT_FOUND;
        snprintf(path, sizeof path, "%s/HKEY_LOCAL_MACHINE/%s", registry, lpSubKey);
    } else if (open_key(hKey)) {
        snprintf(path, sizeof path, "%s/%s", open_key(hKey), lpSubKey);
    } else {
        return ERROR_INVALID_HANDLE;
    }
    for (c = path; *c; c++)
        if (*c == '\\')
            *c = '/';
    if (stat(path, &st) != 0 || !S_ISDIR(st.st_mode))
        return ERROR_FILE_NOT_FOUND;
    if ((samDesired & CHANGE_RIGHTS) && !(st.st_mode & 0222))
        return ERROR_ACCESS_DENIED;
    for (i = 0; i < MAX_KEYS && keys[i]; i++)
        ;
    if (i == MAX_KEYS)
        return ERROR_NOT_ENOUGH_MEMORY;
    keys[i] = strdup(path);
    *phkResult = i + 1;
    return ERROR_SUCCESS;
}

int RegQueryValueExA(int hKey, const char *lpValueName, int lpReserved, int *lpType,
                     unsigned char *lpData, int *lpcbData)
{
    char path[4096], *text;
    unsigned long dword;
    long length;
    int size, result = ERROR_SUCCESS;
    FILE *file;

    if (!open_key(hKey))
        return ERROR_INVALID_HANDLE;
    snprintf(path, sizeof path, "%s/%s", open_key(hKey), lpValueName);
    file = fopen(path, "rb");
    if (!file)
        return ERROR_FILE_NOT_FOUND;
    fseek(file, 0, SEEK_END);
    length = ftell(file);
    rewind(file);
    text = calloc(length + 1, 1);
    length = fread(text, 1, length, file);
    fclose(file);

    if (length == 14 && strncmp(text, "dword:", 6) == 0 && strspn(text + 6, "0123456789abcdefABCDEF") == 8) {
        dword = strtoul(text + 6, NULL, 16);
        text[0] = dword & 0xFF; /* low byte first */
        text[1] = (dword >> 8) & 0xFF;
        text[2] = (dword >> 16) & 0xFF;
        text[3] = (dword >> 24) & 0xFF;
        size = 4;
        if (lpType)
            *lpType = REG_DWORD;
    } else {
        size = length + 1; /* with its closing NUL */
        if (lpType)
            *lpType = REG_SZ;
    }
    if (lpData && *lpcbData < size)
        result = ERROR_MORE_DATA;
    else if (lpData)
        memcpy(lpData, text, size);
    *lpcbData = size;
    free(text);
    return result;
}

int RegCloseKey(int hKey)
{
    if (!open_key(hKey))
        return ERROR_INVALID_HANDLE;
    free(keys[hKey - 1]);
    keys[hKey - 1] = NULL;
    return ERROR_SUCCESS;
}
