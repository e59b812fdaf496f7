/*
 * Builds the XML request text as a StringBuilder: a qtyfjs root wraps data and an outer yddjh
 * element holding the given number, the organisation code from Common.His.his.PointOrgCode, and an
 * optional clrType.
 */
using System.Text;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州省职工医疗保险医院接口功能类
    /// 在医保窗口中点击相关医保功能时将会调用此处类的相关功能进行处理
    /// </summary>
    public partial class GzOrgYbPlug : YBBase
    {

        private StringBuilder BuildYdQingSuanInputXml(string clrType, string qingSuanNo)
        {
            StringBuilder sbInputXml = new StringBuilder();

            sbInputXml.AppendLine(@"<qtyfjs>");
            sbInputXml.AppendLine(@" <data>");
            sbInputXml.AppendLine(@"   <yddjh>");
            // The inner element reuses the name yddjh of its enclosing element and carries
            // qingSuanNo as passed in.
            sbInputXml.Append(@"     <yddjh>")
                .Append(qingSuanNo)
                .AppendLine(@"</yddjh>");
            sbInputXml.Append(@"     <jgbm>")
                .Append(Common.His.his.PointOrgCode)
                .AppendLine(@"</jgbm>");
            // When clrType is null or empty, the clrlx element is left out entirely rather than
            // written empty.
            if (!string.IsNullOrEmpty(clrType))
            {
                sbInputXml.Append(@"     <clrlx>")
                    .Append(clrType)
                    .AppendLine(@"</clrlx>");
            }
            sbInputXml.AppendLine(@"   </yddjh>");
            sbInputXml.AppendLine(@" </data>");
            sbInputXml.AppendLine(@"</qtyfjs>");
            // The builder is returned unconverted.
            return sbInputXml;
        }
    }
}
