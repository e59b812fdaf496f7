/*
 * Exposes integer module codes as public static fields, which any code can read or reassign.
 */
namespace RenneZa.ThirdParty.Interface
{
    public class ModuleUtil
    {
        //线上模块编码

        //中医馆CHIS
        public static int MODULE_ID = 150000;
        public static int YGT_YSWN = 1;
        public static int AI_AUDIT_HEB = 2;
    }
}
