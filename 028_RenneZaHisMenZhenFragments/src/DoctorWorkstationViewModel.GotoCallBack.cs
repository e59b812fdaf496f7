using RenneZa.His.Common;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao;
using RenneZa.Common.Util;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's GotoCallBack: nothing calls it; it names ZhujiService, which no part has
        /// <summary>
        /// Opens the configured management page in Chrome for the selected patient. Does nothing
        /// when the setting is blank.
        /// </summary>
        void GotoCallBack(object param)
        {
            var jbgkUrl = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100123);
            if (string.IsNullOrWhiteSpace(jbgkUrl))
            {
                return;
            }

            // A setting of the form "marker;address" whose first segment equals the marker opens
            // that address as-is, without patient data.
            if (ZhujiService.ZHUJI_JBGLKLL.Equals(jbgkUrl.Split(';')[0]))
            {
                WdCommUtil.OpenChromeBrowserUrl(jbgkUrl.Split(';')[1] ?? "");
                return;
            }

            // 取当前选中的就诊信息
            var jiuZhenItem = SelectedJiuZhenItem == null ? SelectedJieSuJiuZhenItem : (SelectedJieSuJiuZhenItem == null ? SelectedJiuZhenItem : SelectedJiuZhenItem);

            // In-treatment selection wins over settled when both are set, so this is reached only
            // when neither list has one.
            if (jiuZhenItem == null)
            {
                Messager.Warning("取当前病人信息失败");
                return;
            }

            try
            {
                // Dynamic because the item may come from either list. It must expose ID and JZID,
                // and a missing member is caught below.
                string id = ((dynamic)jiuZhenItem).ID;
                if (string.IsNullOrWhiteSpace(id))
                {
                    throw new Exception("取当前病人ID失败");
                }

                if (string.IsNullOrWhiteSpace(jbgkUrl))
                {
                    throw new Exception("取基本管控URL失败，请联系管理员");
                }

                if (string.IsNullOrWhiteSpace(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PlatformCode))
                {
                    throw new Exception("取机构代码失败，请联系管理员");
                }

                var sb = new StringBuilder();
                sb.Append("{\"JZID\":\"").Append(((dynamic)jiuZhenItem).JZID).Append("\"");
                sb.Append(",\"ID\":\"").Append(id).Append("\"");
                sb.Append(",\"PlatformCode\":\"").Append(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PlatformCode).Append("\"");
                sb.Append(",\"username\":\"").Append(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).GWAccount).Append("\"");
                sb.Append(",\"Time\":\"").Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).Append("\"}");

                // The text is Base64-encoded as UTF-8 and sent as the data query parameter.
                WdCommUtil.OpenChromeBrowserUrl(jbgkUrl + "?data=" + StringUtil.Base64Encode(sb.ToString(), Encoding.GetEncoding("utf-8")));
            }
            catch (Exception ex)
            {
                // Every failure above, including the thrown checks, ends here as a prompt showing
                // its message.
                WdWinUtils.Alert(ex.Message, "提示");
            }
        }
#endif
    }
}
