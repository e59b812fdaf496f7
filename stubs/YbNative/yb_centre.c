/* Shared by the insurance stand-ins of this folder: a plain HTTP/1.0 POST to an
   insurance-centre address (see yb_centre.h). */
#include "yb_centre.h"
#include <netdb.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

static int send_all(int fd, const char *data, size_t len)
{
    ssize_t r;
    while (len > 0) {
        r = send(fd, data, len, MSG_NOSIGNAL);
        if (r <= 0) return -1;
        data += r;
        len -= (size_t)r;
    }
    return 0;
}

const char *yb_centre_url(void)
{
    const char *url = getenv("YB_CENTRE_URL");
    return url != NULL && *url != '\0' ? url : NULL;
}

int yb_post(const char *url, const char *body, size_t len, char **reply, size_t *reply_len)
{
    char host[256], port[16] = "80";
    const char *path, *p;
    size_t hlen;
    struct addrinfo hints, *ai = NULL;
    int fd;
    char *buf = NULL, *head;
    size_t cap = 0, n = 0, bodyStart;
    ssize_t r;

    if (url == NULL || strncmp(url, "http://", 7) != 0) return -1;
    p = url + 7;
    path = strchr(p, '/');
    hlen = path != NULL ? (size_t)(path - p) : strlen(p);
    if (path == NULL) path = "/";
    if (hlen == 0 || hlen >= sizeof host) return -1;
    memcpy(host, p, hlen);
    host[hlen] = '\0';
    if ((p = strchr(host, ':')) != NULL) {
        snprintf(port, sizeof port, "%s", p + 1);
        host[p - host] = '\0';
    }

    memset(&hints, 0, sizeof hints);
    hints.ai_family = AF_UNSPEC;
    hints.ai_socktype = SOCK_STREAM;
    if (getaddrinfo(host, port, &hints, &ai) != 0) return -1;
    fd = socket(ai->ai_family, ai->ai_socktype, ai->ai_protocol);
    if (fd < 0 || connect(fd, ai->ai_addr, ai->ai_addrlen) != 0) {
        if (fd >= 0) close(fd);
        freeaddrinfo(ai);
        return -1;
    }
    freeaddrinfo(ai);

    head = malloc(strlen(path) + strlen(host) + 256);
    sprintf(head, "POST %s HTTP/1.0\r\nHost: %s:%s\r\nContent-Type: application/json; charset=utf-8\r\n"
                  "Content-Length: %zu\r\nConnection: close\r\n\r\n", path, host, port, len);
    if (send_all(fd, head, strlen(head)) != 0 || send_all(fd, body, len) != 0) {
        free(head);
        close(fd);
        return -1;
    }
    free(head);

    for (;;) {
        if (n + 4096 + 1 > cap) {
            cap = cap == 0 ? 8192 : cap * 2;
            buf = realloc(buf, cap);
        }
        r = recv(fd, buf + n, cap - n - 1, 0);
        if (r <= 0) break;
        n += (size_t)r;
    }
    close(fd);
    if (buf == NULL) return -1;
    buf[n] = '\0';
    p = strstr(buf, "\r\n\r\n");
    if (p == NULL) {
        free(buf);
        return -1;
    }
    bodyStart = (size_t)(p - buf) + 4;
    memmove(buf, buf + bodyStart, n - bodyStart + 1);
    *reply = buf;
    *reply_len = n - bodyStart;
    return 0;
}
