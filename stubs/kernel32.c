/*
 * Stand-in for the Windows kernel32 GetPrivateProfileString, which INI.cs calls through
 * [DllImport("kernel32")]. Built by gcc as libkernel32.so beside the program, where Mono looks
 * for it. Windows rules that INI.cs relies on: "\" in the path is read as "/"; section and key
 * match without regard to case; the value is trimmed; a missing file, section or key gives the
 * default; the result is cut to size-1 bytes (not inside a UTF-8 character) and terminated; the
 * return value is the count of bytes copied.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s))
        s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return s;
}

static int copy_out(const char *value, char *buffer, int size)
{
    int n = (int)strlen(value);
    if (size <= 0)
        return 0;
    if (n > size - 1) {
        n = size - 1;
        while (n > 0 && ((unsigned char)value[n] & 0xC0) == 0x80)
            n--;
    }
    memcpy(buffer, value, n);
    buffer[n] = '\0';
    return n;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buffer, int size, const char *path)
{
    char line[4096];
    char *unix_path = strdup(path ? path : "");
    char *p;
    FILE *f;
    int in_section = 0, result = -1;

    for (p = unix_path; *p; p++)
        if (*p == '\\')
            *p = '/';
    f = fopen(unix_path, "r");
    free(unix_path);
    if (f) {
        while (result < 0 && fgets(line, sizeof line, f)) {
            char *s = trim(line), *eq;
            if (*s == '[') {
                char *close = strchr(s, ']');
                if (close) {
                    *close = '\0';
                    in_section = strcasecmp(trim(s + 1), section) == 0;
                }
            } else if (in_section && (eq = strchr(s, '=')) != NULL) {
                *eq = '\0';
                if (strcasecmp(trim(s), key) == 0)
                    result = copy_out(trim(eq + 1), buffer, size);
            }
        }
        fclose(f);
    }
    return result < 0 ? copy_out(def ? def : "", buffer, size) : result;
}
