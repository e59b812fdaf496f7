using System.Globalization;
using System.Resources;

namespace RenneZa.Common.Util
{
    /// <summary>
    /// Strongly typed access to the code tables in Resource1.resx.
    /// </summary>
    internal class Resource1
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("RenneZa.Common.Util.Resource1", typeof(Resource1).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// 拼音码表：每行“汉字 拼音”
        /// </summary>
        internal static string pycode => ResourceManager.GetString("pycode", CultureInfo.InvariantCulture);

        /// <summary>
        /// 五笔码表：每行“汉字 五笔首码”
        /// </summary>
        internal static string wbcode => ResourceManager.GetString("wbcode", CultureInfo.InvariantCulture);
    }
}
