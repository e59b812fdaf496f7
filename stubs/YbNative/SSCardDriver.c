/* Stand-in for the social-security card readers' libraries Libs/SSCardDriver.dll,
   Libs/GZSSCardDriver.dll and Libs/GZSSCardDriverss.dll, which GzOrgReadCard calls (devices that
   can't be had here). Both steps answer that no card is present: the text holds no
   '|'-separated card fields, so the reader's caller reports it and the dialog's typed-number
   query is the way on. Returns -1. */
#include <string.h>

static long no_card(char *pOutInfo)
{
    strcpy(pOutInfo, "未检测到社保卡，请录入证件号码查询");
    return -1;
}

long iReadCardBas_HSM_Step1(int iType, char *pOutInfo)
{
    (void)iType;
    return no_card(pOutInfo);
}

long iReadCardBas_HSM_Step2(char *pKey, char *pOutInfo)
{
    (void)pKey;
    return no_card(pOutInfo);
}
