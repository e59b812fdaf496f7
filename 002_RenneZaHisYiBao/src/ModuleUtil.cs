/*
 * Exposes one public static, non-readonly module identifier initialized to 500000.
 */
namespace RenneZa.His.YiBao
{
    public class ModuleUtil
    {
        public static int MODULE_ID = 500000;
    }
}
