using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.Common.Constant;
using RenneZa.Common.Converter;

namespace RenneZa.Emr.Main.Fragments.DIP
{
    public partial class PatientDIPMgrFgmVM : ListViewModel<object>
    {
        #region InitLocalCache
        public async void InitLocalCache()
        {
            try
            {
                // Without a DIP authorisation code nothing else is loaded; the finally block still
                // clears WaitMessage.
                var auth = await GyHospAuthorizationApi.GetHospitalAuth(RenneZa.His.Common.His.his.HospitalCode);
                if (auth == null || string.IsNullOrEmpty(auth.DipAuthCode))
                {
                    WdWinUtils.Alert("系统授权认证未成功，请检查授权配置", "提示信息");
                    return;
                }
                // The page's commands start disabled (constructor) and run only once this check has passed.
                SetCommandsExecutable(true);
                WaitMessage = "正在载入基础数据...";
                // Any ToDictionary here throws on a duplicate key, which ends the whole load in
                // the catch block.
                DoctorMap = HisLocalCacheUtil.LoadDoctorList(RenneZa.His.Common.His.his.HospitalCode)?.ToDictionary(v => (object)v.Id, v => (object)v.Name);
                var doctos = LocalCachedQuery<CachedDoctor>.New().Query();
                // Nurses are the cached doctors whose work name is 护士, as the front page picks them.
                NurseMap = doctos.FindAll(e => e.WorkName == "护士").ToDictionary(v => (object)v.Id, v => (object)v.Name);
                NurseConverter = new KeyValueConverter();
                NurseConverter.KeyValues = NurseMap;
                NurseConverter.SplitChar = ",";
                SexMap = HisLocalCacheUtil.LoadBaseDict("BRXB")?.ToDictionary(v => (object)v.Id, v => (object)v.Name);
                UserMap = LocalCachedQuery<CachedUser>.New().Query()?.ToDictionary(u => (object)u.Id, u => (object)u.Name);

                // The "全部" entry is keyed by its label, and DipUploadStatus starts on that key.
                DipUploadStatusMap = new Dictionary<object, object>
                {
                    { "全部", "0" },
                    { "1", "未上传" },
                    { "2", "已上传" },
                    { "3", "已上传变动" }
                };
                DipUploadStatus = "全部";

                DipStatusMap = new Dictionary<object, object>
                {
                    { "全部", "0" },
                    { "1", "新入院" },
                    { "2", "已出院" },
                    { "3", "在院变动" }
                };
                DipStatus = "全部";
                DateMap = new Dictionary<string, string>
                {
                    { "按入院时间", "ryrq" },
                    { "按出院时间", "cyrq" },
                    { "按开始日期", "ksrq" }
                };
                DateType = "按开始日期";
                WorkDriverManager = new global::BribeFen.TDataDriver.WorkDriverManager();
                WorkDriverManager.AddProfile("localhost", RenneZa.His.Common.His.his.HospitalCode).LoadWork(
                      "dip_temp",
                      typeof(PatientDIPMgrFgm), "pathway",
                   null);
                var deptMap = WorkDriverManager.FindDict("patientFind.dept");
                // The empty key is added first so that KeShiId "" has an entry; department entries
                // with the same key replace it.
                var map = new Dictionary<string, object>
                                    {
                                        {"","0"},
                                    };
                foreach (var item in deptMap)
                {
                    map[item.Key] = item.Value;
                }
                KeShiMap = map;
                KeShiId = "";
                // The first page loads only after every map is set, because the query reads the
                // selected filters.
                LoadData(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("发生异常：" + ex.Message, IconType.Error);
            }
            finally
            {
                WaitMessage = null;
            }
        }
        #endregion
        #region SetCommandsExecutable
        private void SetCommandsExecutable(bool executable)
        {
            foreach (var command in new[] { SearchCommand, CommandPage, ImportCommand, EditCommand, DeleteCommand, DipUploadCommand,
                DipDeleteCommand, DipUploadQueryCommand, DipExportCommand, SellectAllCommand, CleanCommand }.OfType<RenneZa.Common.Command.ActionCommand>())
            {
                command.Executable = executable;
            }
        }
        #endregion
        #region LoadData
        public async void LoadData(int index)
        {
            try
            {
                Loading?.Show("正在查询数据...");

                Dictionary<string, object> map = new Dictionary<string, object>
                                    {
                                        {"hospCode", RenneZa.His.Common.His.his.HospitalCode},
                                        { "dateType", DateType},
                                        { "begin", Begin},
                                        { "end", End?.Date.AddDays(1).AddSeconds(-1)},
                                        {"deptId", KeShiId },
                                        {"doctorName", DoctorName },
                                        {"doctorId", DoctorId },
                                        {"dipUploadStatus", DipUploadStatus},
                                        {"dipStatus", DipStatus},
                                        {"key", PKey},
                                    };
                var paged = await DipPatientApi.List(map, PageSize, index);
                // PageIndex and PageTotal change only after the query returns, so a failed query
                // leaves the previous page values.
                PageIndex = index;
                PageTotal = paged.Total;
                // A JSON round trip turns the untyped page items into DipPatientModel objects,
                // matching by property names.
                PatientList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DipPatientModel>>(JsonConvert.SerializeObject(paged.DataList));
                PatientList?.ForEach(i => i.RefreshUI());

            }
            catch (Exception e)
            {
                ShowErrorMsg($"查询发生异常:{e.Message}", IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        #endregion
        #region DeletePatientCmd
        public async void DeletePatientCmd()
        {
            if (null == Patient)
            {
                ShowErrorMsg("当前无选中病人", IconType.Error);
                return;
            }
            // Nothing is deleted unless the user answers Yes.
            if (WdWinUtils.AskYesNo($"确定要删除病人{((DipPatient)Patient).Xm}的记录吗？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }
            long patientId = ((DipPatient)Patient).Id;
            try
            {
                await DipPatientAutoApi.Delete(patientId);
                WdWinUtils.Alert("删除成功", "提示信息");
                // After deleting, the same page reloads so the list drops the removed patient.
                LoadData(PageIndex);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"删除发生异常：{ex.Message}", IconType.Error);
            }
        }
        #endregion
#if false // another version's upload: written against a WorkDriver flavour with a data bus and shared callbacks the program lacks (TemporaryCallback, ShareArgs, GetUploadArgs, FindNode, DataBus); nothing calls it, the upload command runs UploadDipAsync (PatientDIPMgrFgmVM.UploadDipAsync.cs)
        #region UploadPaitentsWork
        private async Task UploadPaitentsWork(global::BribeFen.TDataDriver.WorkDriver work, long patientId, Action<object> callback)
        {
            // This work runs on a thread-pool thread.
            await Task.Run(async () =>
            {
                var call = new TemporaryCallback();
                // This throws if the work has no "BcDipPatient" node.
                var node = work.FindNode("BcDipPatient")[0];
                // The handler posts its args to the same node, and a synchronous failure shows as
                // an alert.
                call.Handler = (args) =>
                {
                    try
                    {
                        Execute(node, args);
                    }
                    catch (Exception ex)
                    {
                        WdWinUtils.Alert(ex.Message, "上传遇到异常");
                    }
                };
                ShareArgs share = GetUploadArgs(work, patientId, call);
                // The share args are put on the data bus as "share" before the first request.
                work.DataBus.AddGlobal("share", share);
                // Execute is awaited, so callback(true) runs once the request has ended.
                await Execute(node, new object[] { share, 0 });
                callback(true);
            });
        }
        #endregion
#endif
        #region Execute
        private async Task<ResponseEntityV2> Execute(global::BribeFen.TDataDriver.DataNode node, params object[] ps)
        {
            // The parameters go in the JSON body under "args".
            return await Renneza.Service.Client.ServiceRequestV2.Post(node.ApiId).Json().Add("args", ps, false).RequestAsync("", true, 1);
        }
        #endregion
        #region GetHospitalDipInfo
        private async Task GetHospitalDipInfo()
        {
            // The DIP info is fetched once and reused while it is non-null.
            if (HospitalDipInfo == null)
            {
                HospitalDipInfo = await GyHospitalDipInfoApi.GetHospitalDipInfo(RenneZa.His.Common.His.his.HospitalCode);
            }
            if (HospitalDipInfo == null)
            {
                throw new Exception("没有维护相应医院对应的DIP信息，请确定对应的医院编景姆姆");

            }
        }
        #endregion
    }
}
