/*
 * Holds one hospital user row from the local cache, with account, name, input codes, contact and
 * department, and GetTable names the cache table it comes from.
 */
namespace RenneZa.His.Common.HisCache
{
    public class CachedUser : LocalCachedBase
    {
        public override string GetTable()
        {
            // Read from HisLocalCacheUtil on every call instead of being kept in a static field.
            return HisLocalCacheUtil.Hospital_User;
        }

        public long Id { get; set; }
        public string UserAcct { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
        public string PyCode { get; set; }
        public string WbCode { get; set; }
        public string Sex { get; set; }
        public string Telphone { get; set; }
        public long? DeptCode { get; set; }
        public string HospitalCode { get; set; }
    }
}
