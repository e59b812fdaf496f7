/* Stand-in for Libs/NationECCode.dll, the national medical-insurance e-certificate library whose
   NationEcTrans the Guizhou, HeiLongJiang and LiaoNing card dialogs call (the real one, with its
   code scanner, can't be had here).
   NationEcTrans hands inputData to requestUrl, the e-certificate service address the caller
   takes from its setting, and copies the reply into outData (the callers give 2048 bytes).
   Returns "0" when done; "-1" when the service can't be reached, with a failure answer in outData
   that the callers read as one: code 39998 (Guizhou's table: system error or blocked request),
   infcode -1 and err_msg (HeiLongJiang). */
#include "yb_centre.h"
#include <stdlib.h>
#include <string.h>

#define OUT_SIZE 2048

const char *NationEcTrans(const char *requestUrl, const char *inputData, char *outData)
{
    char *reply;
    size_t n;
    if (yb_post(requestUrl, inputData, strlen(inputData), &reply, &n) != 0) {
        strcpy(outData, "{\"code\":\"39998\",\"infcode\":\"-1\",\"err_msg\":\"电子凭证服务无法连接\"}");
        return "-1";
    }
    if (n > OUT_SIZE - 1) n = OUT_SIZE - 1;
    memcpy(outData, reply, n);
    outData[n] = '\0';
    free(reply);
    return "0";
}
