/* Shared by the insurance stand-ins of this folder: hands a message to an insurance-centre
   address over plain HTTP (POST, HTTP/1.0) and gives back the reply's body. */
#ifndef YB_CENTRE_H
#define YB_CENTRE_H
#include <stddef.h>

/* The centre address of the stand-ins that take none from their caller: the setting
   (environment variable) YB_CENTRE_URL, e.g. http://127.0.0.1:8090/fsi. NULL when unset. */
const char *yb_centre_url(void);

/* POSTs len bytes of body to url ("http://host[:port][/path]"). On success returns 0 and sets
   *reply (malloc'd, NUL-terminated, the caller frees it) and *reply_len; -1 when the address is
   missing or not http, or the centre can't be reached. */
int yb_post(const char *url, const char *body, size_t len, char **reply, size_t *reply_len);

#endif
