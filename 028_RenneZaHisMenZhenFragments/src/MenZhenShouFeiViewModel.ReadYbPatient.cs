/*
 * View-model handlers for a charging screen: refunding the held charged patient, refreshing and
 * paging the settlement list, and reading a medical-insurance patient. They share state such as
 * TabIndex, PageIndex and QueryKey, and each reload goes through GetJieSuanPatientList.
 * ReadYbPatient first settles a patient type, then fetches the patient through YBService and
 * reloads the list filtered by the patient's ID number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenShouFeiViewModel : ListViewModel<object>
    {
        private async void TuiFeiChargedPatient()
        {
            // Accessed as dynamic, so a missing AMULETItems member fails only at run time.
            dynamic chargedPatientItem = HaveChargedPatientItem;
            if (chargedPatientItem == null)
            {
                return;
            }
            await TuiFei(chargedPatientItem.AMULETItems);
        }

        private async void RefreshSettlementPatient()
        {
            await GetJieSuanPatientList("", TabIndex);
        }

        private async void ChangeSettlementPage(object parameter)
        {
            if (PageTotal == 0)
            {
                return;
            }

            // A parameter that is not an int becomes page 0, so passing "3" as a string loads page
            // 0.
            PageIndex = (parameter as int?).GetValueOrDefault();
            await GetJieSuanPatientList("", TabIndex);
        }

        private async void ReadYbPatient()
        {
            try
            {
                // With two or more types the user picks one in a dialog; if the dialog is
                // cancelled, the previous SelBrlxValue is kept and reading continues.
                if (BrlxDictYB?.Count > 1)
                {
                    YbTypeFgm ybTypeFgm = new YbTypeFgm(BrlxDictYB, SelBrlxValue);
                    if (new FragmentDialogWindow(ybTypeFgm).ShowDialog() ?? false)
                    {
                        YbTypeItem ybType = Enumerable.ToList<YbTypeItem>(ybTypeFgm.Model.YbTypeList).Find(x => x.IsSelected);
                        SelBrlxValue = ybType.YbTypeId;
                    }
                }
                else
                {
                    // A null or empty dictionary makes both checks false, so nothing is read.
                    if (BrlxDictYB?.Count == 1)
                    {
                        SelBrlxValue = Enumerable.First<KeyValuePair<object, object>>(BrlxDictYB).Key.ToString();
                    }
                    else
                    {
                        return;
                    }
                }
                // A non-numeric value throws here and ends in the general catch as a warning.
                int brlxId = int.Parse(SelBrlxValue);
                if (!YBCommUtil.IsYbPatient(brlxId))
                {
                    Messager.Warning("本地病人标记为医保病人，但实际所选病人类型非医保，请重新输入病人号进行读取。");
                    return;
                }
                Loading?.Show("正在载入医保病人数据");
                // Resident is "2" for non-local insurance and "0" otherwise.
                ybServiceM = YBService.New(brlxId, new YBContext { { "Resident", (IsNonlocalYb ? "2" : "0") } }, true);
                ybPatientM = ybServiceM.Input(InputProperty.AutoReg, "2").Input(InputProperty.AutoToGetPatient, true).GetPatient();
                if (ybPatientM == null)
                {
                    throw new Exception("未找到医保病人");
                }
                QueryKey = ybPatientM.IDNo;
                // The tab is reset to 0 so the reload searches by the ID number set in QueryKey.
                TabIndex = 0;
                await GetJieSuanPatientList("", TabIndex);
            }
            catch (YBException ybException)
            {
                // A user cancel shows no alert; the loading indicator is only hidden.
                if (!ybException.IsCancel)
                {
                    string message = ybException.Message ?? "";
                    if (ybException.Context.Exception != null)
                    {
                        message = string.Concat(message, "\r\n", ybException.Context.Exception.Message);
                    }
                    WdWinUtils.Alert(message, "提示");
                }
                Loading?.Hide();
            }
            catch (Exception ex)
            {
                Messager.Warning(string.Concat("读取医保病人失败：", ex.Message));
                Loading?.Hide();
            }
        }
    }
}
