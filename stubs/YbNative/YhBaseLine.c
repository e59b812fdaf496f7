/* Stand-in for Libs/YhBaseLine.dll, the Guizhou insurance gateway library whose yh_baselinecall
   GzOrgYbPlug.CallService and CallServiceYD call for the transactions verified locally (3204, ...;
   the real one can't be had here).
   yh_baselinecall hands the caller's JSON text in inByt to the insurance-centre address of the
   setting YB_CENTRE_URL and copies the reply into outByt (the callers give 1024 bytes). inByt comes
   without a length or terminator, so it ends at the brace that closes its first one.
   Returns the reply's length when done; -1, with the reason in outByt, when the centre can't be
   reached or the reply does not fit. */
#include "yb_centre.h"
#include <stdlib.h>
#include <string.h>

#define OUT_SIZE 1024

static size_t json_len(const char *s)
{
    size_t i = 0;
    int depth = 0, quoted = 0;
    for (;; i++) {
        char c = s[i];
        if (c == '\0') return i;
        if (quoted) {
            if (c == '\\') i++;
            else if (c == '"') quoted = 0;
        } else if (c == '"') {
            quoted = 1;
        } else if (c == '{' || c == '[') {
            depth++;
        } else if ((c == '}' || c == ']') && --depth == 0) {
            return i + 1;
        }
    }
}

static int fail(char *outByt, const char *msg)
{
    strcpy(outByt, msg);
    return -1;
}

int yh_baselinecall(const char *inByt, char *outByt)
{
    char *reply;
    size_t n;
    if (yb_post(yb_centre_url(), inByt, json_len(inByt), &reply, &n) != 0)
        return fail(outByt, "医保中心无法连接");
    if (n > OUT_SIZE - 1) {
        free(reply);
        return fail(outByt, "医保中心返回超出缓冲区");
    }
    memcpy(outByt, reply, n);
    outByt[n] = '\0';
    free(reply);
    return (int)n;
}
