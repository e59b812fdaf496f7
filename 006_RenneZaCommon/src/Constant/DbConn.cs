namespace RenneZa.Common.Constant
{
    /// <summary>
    /// Each value is the name of a connection string, not the connection string itself.
    /// </summary>
    public class DbConn
    {

        /// <summary>
        /// cis数据库
        /// </summary>
        public static readonly string Cis = "CisConnectionString";

        /// <summary>
        /// HIS数据库
        /// </summary>
        public static readonly string His = "HISConnectionString";

        /// <summary>
        /// EMR数据库
        /// </summary>
        public static readonly string Emr = "EMRConnectionString";




    }
}
