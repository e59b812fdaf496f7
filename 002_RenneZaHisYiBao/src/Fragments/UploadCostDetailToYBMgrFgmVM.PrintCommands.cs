using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;

using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;

using System.Reflection;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToYBMgrFgmVM : RenneZa.Common.Fragments.ListViewModel<object>, RenneZa.His.YiBao.Model.IYbProcessMessage
    {
        private void OnEditBLHomeCommand(object obj)
        {
            if (Patient == null) { ShowErrorMsg("没有选择病人", IconType.Error); return; }

            try
            {
                // Both the assembly and the panel type are looked up by name at run time. A
                // missing assembly makes Assembly.Load throw, which the catch below reports. A
                // missing type gives null instead, so it gets its own message.
                var t = System.Reflection.Assembly.Load("DALMEVIA.HIS.YiBao").GetType("RenneZa.His.YiBao.YBListManagerPanel");
                if (t == null)
                {
                    ShowErrorMsg("医生站没有载入程序集：DALMEVIA.HIS.YiBao", IconType.Error);
                    return;
                }

                // The panel is dynamic, so a missing ViewModel or Search member only fails at run
                // time. That error lands in the same catch.
                dynamic p = Activator.CreateInstance(t);
                // A null InpatientId becomes "", so long.Parse throws and the error is shown to
                // the user.
                var id = long.Parse(Patient.InpatientId + "");
                p.ViewModel.Search(id);

                var v = $"病人({Patient.Name}) 的医保记录列表";
                Fragment.FragmentStackPush(new FragmentHolder(p) { Title = v });
            }
            catch (Exception ex) { ShowErrorMsg("没有找到医保记录列表加载方法：" + ex.Message, IconType.Error); }
        }

        private void OnPrintCommand(object obj)
        {
            if (Patient == null) { ShowErrorMsg("没有选择病人", IconType.Error); return; }
            // "预览" and "预览2" both run as a preview. Only "预览" marks the request as a 门诊处方.
            var query = "预览".Equals(obj) || "预览2".Equals(obj);
            var context = YBPanelVM.NewContext();
            var pa = Patient;
            context.Messager = this;
            context["HospitalCity"] = HospitalCity;
            context["Type"] = Type;
            context["IsMenZhenChuFang"] = "预览".Equals(obj);
            context["PatientName"] = Patient.Name;
            context["PatientId"] = Patient.Id;
            context["YBContextInfo"] = obj;
            // The loading overlay is hidden even if the upload throws. The exception itself is not
            // caught here.
            try
            {
                LoadingEx?.Show("医保正在执行...");
                var ucupload = GetUploadInstance((int)Patient.TypeCode);
                ucupload.PrintCostDetail(context, pa, query);
            }
            finally
            {
                LoadingEx?.Hide();
            }
        }
        #region cmd yilB 取消转院备案
        private void OnZhuanYuanBeiAnCancelCommand(object obj)
        {
            if (Patient == null) { ShowErrorMsg("没有选择病人", IconType.Error); return; }

            try
            {
                int pid = (int)Patient.TypeCode;
                var svc = RenneZa.His.YiBao.Service.YBService.New(pid, YBPanelVM?.NewContext(), true);
                // The outcome arrives through OnUploadCompleted. The catch only sees exceptions
                // thrown while the command is being issued.
                svc.Interface.OnYiBaoCommand(new RenneZa.His.YiBao.Service.YBCommandParameter
                {
                    YBId = pid,
                    Data = Patient,
                    Option = RenneZa.His.YiBao.Service.YBCommand.转院备案撤销,
                    Callback = OnUploadCompleted
                });

            }
            catch (Exception ex) { ShowErrorMsg("执行转院备案撤销异常：" + ex.Message, IconType.Error); }
        }
        #endregion
    }
}
