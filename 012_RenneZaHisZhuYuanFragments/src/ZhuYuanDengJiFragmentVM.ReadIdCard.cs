/*
 * Fills the admission form from a read ID card, copies the ID number to the clipboard with a
 * notice, and may preset the patient cost type.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public partial class ZhuYuanDengJiFragmentVM : ModalViewModel
    {
        /// <summary>
        /// 读身份证
        /// </summary>
        private void ReadIdCard(IdCardInfo cardInfo, int port)
        {
            NewInfo();
            PatientName = cardInfo.Name;
            Sex = cardInfo.SexCode;
            IDNumber = cardInfo.IDC;
            Address = cardInfo.Address;
            Clipboard.SetText(IDNumber);
            // The error-message helper is used with the Info icon, so this shows as a notice.
            base.ShowErrorMsg("身份证号码:" + IDNumber + "已复制到剪贴板", RenneZa.Common.Constant.IconType.Info);
            if (IsAutoOpenYiBao && YBCommUtil.IsYbPatient(AutoOpenPatientCostType))
            {
                // This runs only when auto-open is on and YBCommUtil.IsYbPatient accepts the
                // configured type; int.Parse throws if that text is not an integer.
                PatientCostType = int.Parse(AutoOpenPatientCostType);
            }
        }
    }
}
