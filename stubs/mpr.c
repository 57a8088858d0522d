/* Stand-in for Windows' mpr.dll, which doesn't exist here: WNetGetUniversalName at level 1
 * (UNIVERSAL_NAME_INFO), as Form1.GetUniversalName calls it. A path on a network mount of this machine
 * (cifs, smb3 or nfs in /proc/mounts) gets the mount's source joined to the rest of the path; any other
 * path gets ERROR_NOT_CONNECTED. Built into libmpr.so, which Mono finds through LD_LIBRARY_PATH. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define ERROR_MORE_DATA 234
#define ERROR_NOT_CONNECTED 2250

uint32_t WNetGetUniversalName(const char *local_path, uint32_t info_level, void *buffer, uint32_t *buffer_size)
{
    char source[4096], target[4096], type[64], name[8192] = "";
    size_t best = 0;
    FILE *mounts = fopen("/proc/mounts", "r");
    while (mounts && fscanf(mounts, "%4095s %4095s %63s %*[^\n]", source, target, type) == 3) {
        size_t length = strlen(target);
        int network = !strcmp(type, "cifs") || !strcmp(type, "smb3") || !strncmp(type, "nfs", 3);
        if (network && length > best && !strncmp(local_path, target, length)
            && (local_path[length] == '/' || local_path[length] == '\0')) {
            best = length;
            snprintf(name, sizeof name, "%s%s", source, local_path + length);
        }
    }
    if (mounts)
        fclose(mounts);
    if (!best)
        return ERROR_NOT_CONNECTED;

    uint32_t needed = sizeof(char *) + strlen(name) + 1;
    if (*buffer_size < needed) {
        *buffer_size = needed;
        return ERROR_MORE_DATA;
    }
    char *text = (char *)buffer + sizeof(char *);
    strcpy(text, name);
    *(char **)buffer = text;
    return 0;
}
