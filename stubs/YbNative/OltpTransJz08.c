/* Stand-in for OltpTransJz08.dll, the JinZhou insurance centre's transaction library that
   JinZhouLiXiuYbPlug calls (the real one can't be had here).
   JzTransData hands the package text in str to the insurance-centre address of the setting
   YB_CENTRE_URL (with ?msgType=..&packageType=..) and writes the reply back into str, at most
   packageLength bytes. com (the reader port) is not used. Returns 0 when done, -1 when the
   centre can't be reached. */
#include "yb_centre.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

long JzTransData(unsigned int msgType, unsigned int packageType, unsigned int packageLength, char *str, const char *com)
{
    const char *base = yb_centre_url();
    char *url, *reply;
    size_t n;
    int rc;
    (void)com;
    if (base == NULL) return -1;
    url = malloc(strlen(base) + 64);
    sprintf(url, "%s%cmsgType=%u&packageType=%u", base, strchr(base, '?') ? '&' : '?', msgType, packageType);
    rc = yb_post(url, str, strlen(str), &reply, &n);
    free(url);
    if (rc != 0) return -1;
    if (n > packageLength) n = packageLength;
    memcpy(str, reply, n);
    str[n] = '\0';
    free(reply);
    return 0;
}
