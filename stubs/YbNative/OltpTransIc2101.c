/* Stand-in for OltpTransIc2101.dll, the LiaoNing (HuaXin) insurance centre's transaction library
   that HuaXinYbPlug.CallService calls (the real one can't be had here).
   OltpCallFsi hands the message to the insurance-centre address of the setting YB_CENTRE_URL and
   gives its reply back; OltpReadPSNInfo, the card read, answers that no card is present.
   Lengths travel as decimal text; outDataLength holds the out buffer's size on the way in.
   Returns 0 when done, -1 when the centre can't be reached, -2 when no card is present. */
#include "yb_centre.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static size_t parse_len(const char *text)
{
    size_t v = 0;
    int i;
    for (i = 0; i < 9 && text[i] >= '0' && text[i] <= '9'; i++) v = v * 10 + (size_t)(text[i] - '0');
    return v;
}

static void put_out(unsigned char *outData, char *outDataLength, const char *data, size_t n)
{
    size_t cap = parse_len(outDataLength);
    if (n > cap) n = cap;
    memcpy(outData, data, n);
    sprintf(outDataLength, "%zu", n);
}

int OltpCallFsi(const unsigned char *inData, const unsigned char *inDataLength, unsigned char *outData, char *outDataLength)
{
    char *reply;
    size_t n;
    if (yb_post(yb_centre_url(), (const char *)inData, parse_len((const char *)inDataLength), &reply, &n) != 0) {
        put_out(outData, outDataLength, "", 0);
        return -1;
    }
    put_out(outData, outDataLength, reply, n);
    free(reply);
    return 0;
}

int OltpReadPSNInfo(const unsigned char *inData, const unsigned char *inDataLength, unsigned char *outData, char *outDataLength)
{
    static const char msg[] = "未检测到社保卡，请录入证件号码查询";
    (void)inData;
    (void)inDataLength;
    put_out(outData, outDataLength, msg, sizeof msg - 1);
    return -2;
}
