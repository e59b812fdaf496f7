/*
 * Adds two command handlers to the patient upload view model: one reloads the record list, the
 * other passes all of RecList, or only the selected record, to YibaoBackRegist for the current
 * patient. Both wrap their work in a loading indicator and show any exception as an error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.Emr.Models;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class PatientUploadViewModel: ListViewModel<object>
    {
        async void toRefund(object param)
        {
            try
            {
                Loading?.Show("正在获取单据列表");
                // Any failure lands in the catch below, because this async void method has no
                // caller to observe it.
                await LoadData(0);
            }
            catch (Exception e)
            {
                ShowErrorMsg("加载单据失败：" + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private async void guahao(object param)
        {
            try
            {
                if(Patient == null)
                {
                    throw new Exception("没有患者信息，请重新选择患者");
                }
                List<object> recList = RecList;
                // With the "hand" parameter, only SelectedRec is processed. If nothing is
                // selected, the list becomes null and the check below rejects it.
                if ("hand".Equals(param))
                {
                    if(SelectedRec != null)
                    {
                        recList = new List<object>();
                        recList.Add(SelectedRec);
                    }
                    else
                    {
                        recList = null;
                    }
                }
                if (recList == null || !recList.Any())
                {
                    throw new Exception("无有效单据，请停止操作");
                }
                Loading?.Show("正在获取单据列表");
                
                await Task.Delay(500);
                // The index starts at zero, so the second of three records shows 2/3.
                int res = await YibaoBackRegist(Patient.PatientID, Patient.ClinicID, recList, false, new Action<int, object>((index, rec) =>
                {
                    MgrPanelVm.Loading?.Show($"正在处理,({(index + 1)}/{recList.Count})");
                }));
                // The integer result is stored on the patient as a string.
                Patient.MedicalType = res.ToString();
                ShowInfoMsg("退费成功");
            }
            catch (Exception e)
            {
                ShowErrorMsg("加载单据失败：" + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
