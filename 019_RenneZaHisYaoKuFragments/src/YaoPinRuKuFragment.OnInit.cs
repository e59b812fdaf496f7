using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using Prism.Commands;
using Top.Api.Request;
using Top.Api.Response;
using Renneza.Service.Client;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YaoKu.Model;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Common.Util;
using RenneZa.Controls.Component;
using RenneZa.Common.Extension;
using RenneZa.ThirdParty.Interface.Soldevex;
using static RenneZa.Common.Fragments.WdMessageBox;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// YaoPinRuKuFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YaoPinRuKuFragment : FragmentList
    {

        [SuppressMessage("ReSharper", "VoidMethodWithoutReturn")]
        private async void OnInit()
        {
            // Starts as an empty list so the conversion below still has a list after a failed
            // request.
            List<YkProcurePlane> procurePlanes = new List<YkProcurePlane>();
            try
            {
                DateTime now = DateTime.Now;
                // The range covers the whole previous month and the whole current month.
                DateTime startTime = DateTimeUtil.GetMonthsFirstDay(now.AddMonths(-1));
                DateTime endTime = DateTimeUtil.GetMonthsLastDay();
                procurePlanes = await (ServiceRequestV2.Get("His.Ypzs.YkProcurePlane.GetProcurePlaneList")
                    .Arg("StartCreateTime", DateTimeUtil.DateTimeToLongTimeStamp(startTime))
                    .Arg("EndCreateTime", DateTimeUtil.DateTimeToLongTimeStamp(endTime))
                    .Arg("DocumentStatus", 2)
                    .RequestList<YkProcurePlane>("加载采购计划信息失败，"));
                if((procurePlanes?.Count ?? 0) == 0)
                {
                    WdWinUtils.Alert(Messager, "无入库采购计划单",IconType.Warning);
                    return;
                }
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                Loading?.Show();
                var cacheDoctors = HisLocalCacheUtil.LoadTableAllData(HisLocalCacheUtil.Doctor_Info);
                 // Auditor and author ids are replaced in place with user names, so the form later
                 // shows names rather than ids.
                 foreach (var plane in procurePlanes)
                {
                    var cd = cacheDoctors.FirstOrDefault(r=>((dynamic)r).doc_id == plane.AuditorId);
                    var cd1 = cacheDoctors.FirstOrDefault(r => ((dynamic)r).doc_id == plane.AuthorId);
                    plane.AuditorId = ((dynamic) cd).user_name;
                    plane.AuthorId = ((dynamic) cd1).user_name;
                    }
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Warning);
            }
            finally
            {
                Loading?.Hide();
            }

            // Plans are converted to dynamic objects so the search box and the action can read
            // fields by name.
            List<Object> items = new List<object>(JsonConvert.DeserializeObject<List<ExpandoObject>>(JsonConvert.SerializeObject(procurePlanes)));
            FindSearchBoxPanel findBox = new FindSearchBoxPanel("搜索药品批发入库", "请选择采购单");
            findBox.DisplayPath = "documentNumber";
            findBox.ValuePath = "documentNumber";
            findBox.Items = items;
            findBox.ShowStyle = "表格视图";
            findBox.ActionTask = async delegate(Object arg0)
            {
                foreach (YkProcurePlane obj in procurePlanes)
                {
                    // The picked row is matched back to its typed plan by document number, and the
                    // first match wins.
                    if (obj.DocumentNumber.Equals(((dynamic) arg0).documentNumber))
                    {
                        Model.DocumentNumber = obj.DocumentNumber;
                        Model.CreateDate = obj.CreateDate;
                        Model.GoodsNumber = obj.GoodsNumber;
                        Model.Manufacturer = obj.Manufacturer;
                        Model.AuthorId = obj.AuthorId;
                        Model.AuditorId = obj.AuditorId;
                        Model.SupervisorId = obj.SupervisorId;
                        
                        Model.SExpirationDate = DateTime.Now;
                        Model.PharmacyId = RenneZa.His.Common.Util.HisConfiguration.GetConfig("ypzs_default_storehouse");
                        Model.ReturnCodeInfo = "请扫描追溯码";
                        // Focus goes to the trace-code box so scanner input lands there.
                        ReturnCodeView.Focus();
                        // Save re-checks whether it can run once the model is filled.
                        ((RenneZa.Common.Command.ActionCommand)Model.CommandSave).Executable = true;
                        return;
                    }
                }

                // Reached only when no plan has the picked document number.
                WdMessageBox.AlertConfirm("找不到药房采购记录或药房备忘表");
            };
            ParentFragment.FragmentStackPush(new FragmentHolder(findBox));
        }


        [SuppressMessage("ReSharper", "VoidMethodWithoutReturn")]
        private async void OnSave()
        {
            if (Model.SoldevexRuKu == 1)
            {
                int soldevexTraceCount = Model.SoldevexTraceCount;
                // Repeated scans count once. For example, a trace count of 3 with scans A, A and B
                // gives 2 distinct codes, so saving is refused.
                List<string> soldevexTraceCodes = Model.SoldevexTraceCodes.Distinct().ToList();
                string purchFrom = "";
                string purchEntId = "";
                string purchBillId = "";
                string preEntId = "";
                if (soldevexTraceCount != soldevexTraceCodes.Count())
                {
                    WdMessageBox.Alert(Messager, "提示信息", IconType.Warning);
                    return;
                }

                // Fills the four ref strings from the manufacturer before the bill is built.
                UploadBillCompanyInfo(Model.Manufacturer, ref purchFrom, ref purchEntId, ref purchBillId, ref preEntId);
                bool resp = await UploadBill(Model.DocumentNumber, Model.CreateDate, Model.GoodsNumber, Model.Manufacturer,
                    purchFrom, string.Join(",", soldevexTraceCodes), purchBillId, preEntId, purchEntId, true);
                if (resp)
                {
                    WdWinUtils.Alert("上传成功", "上传入库单成功");
                }
            }

        }


        private async void NetworkLoadData()
        {
            // Nothing is queried until a plan has been picked.
            if (string.IsNullOrEmpty(Model.DocumentNumber))
            {
                return;
            }
            Model.Message = "正在查询...";
            Model.MessageLevel = IconType.Warning;
            // The waiting overlay shows only on the first load, while Items is still null.
            Model.WaitMessage = Model.Items == null ? "正在查询..." : null;
            try
            {
                await Init(Model.DocumentNumber);
                Model.ShowMessage($"表格中一共 {Model.Items.Count} 行请扫描追溯码",IconType.Success);
            }
            catch (Exception e)
            {
                Model.MessageLevel = IconType.Warning;
                Model.Message = "查询时遇到一个异常，异常信息:" + e.GetMessage();
            }
            finally
            {
                Model.WaitMessage = null;
            }
        }

#if false // repeat: UploadBill is built from YaoPinRuKuFragment.Commands.cs (the fuller copy; every caller passes its parameter order)
        public async Task<bool> UploadBill(string billId, DateTime createDate, string fromEntId, string traceCodes,string fromAddress, string toAddress, string sendBillId, string sendUserNeme, string fromRefEntId, bool isRedo)
        {
            AlibabaAlihealthDrugtraceTopYljgUploadinoutbillRequest req = new AlibabaAlihealthDrugtraceTopYljgUploadinoutbillRequest();
            // The logged-in user is both the operator and the receiving person.
            string entCheckerName = RenneZa.His.Common.His.his.UserName;
            req.BillCode = billId;
            req.BillTime = createDate;
            req.BillType = 102L;
            req.PhysicType = 3L;
            req.FromUserId = fromEntId;
            req.ToUserId = AliSoldevexApiUtil.EntId;
            req.OperIcName = entCheckerName;
            req.TraceCodes = traceCodes;
            req.FromAddress = fromAddress;
            req.ToAddress = toAddress;
            req.FromBillCode = sendBillId;
            req.OrderCode = "";
            req.FromPerson = sendUserNeme;
            req.ToPerson = entCheckerName;
            req.DisRefEntId = fromRefEntId;
            req.DisEntId = fromEntId;

            try
            {
                Loading?.Show();
                // With isRedo, a bill the service already confirms is reported as uploaded without
                // being sent again.
                if (isRedo)
                {
                    SoldevexBillQueryResult result1 = await Task.Run(() =>
                        AliSoldevexApiUtil.QueryBillTraceCode(req.BillCode));
                    if (result1.Success)
                    {
                        return true;
                    }
                }
                // Success is judged only by the later bill queries.
                await Task.Run(() => { TopClientV2FixSingleton.Instance.Execute(req); });
                int i = 0;
                bool isShowWin = true;
                SoldevexBillQueryResult result=null;
                // Polling runs until the query succeeds or the prompt stops it. Each failed query
                // adds 1 to i and waits 2 seconds, so the prompt appears after 5 failed queries,
                // about 10 seconds. If WinConfirm returns true, the count resets and polling goes
                // on. If it returns false, polling stops and the method returns false.
                while (i<6)
                {
                    result = await Task.Run(() => AliSoldevexApiUtil.QueryBillTraceCode(req.BillCode));
                    if (result.Success)
                    {
                        break;
                    }

                    i++;
                    await Task.Delay(2000);
                    if (i == 5)
                    {
                        if (WinConfirm("当前入库单生成用码发码明细中，请确认是否等待。选择【否】将放弃等待"+result.Msg))
                        {
                            i = 0;
                            continue;
                        }

                        isShowWin = false;
                        break;
                    }
                }
                return isShowWin;
            }
            catch (Exception e)
            {
                WdMessageBox.Alert(Messager, "入库单上传时遇到一个异常，异常信息：" + e.Message, IconType.Warning);
                return false;
            }
            finally
            {
                Loading?.Hide();
            }
        }
#endif
    }
}
