/*
 * Loads the settings a hospital-maintenance screen needs and handles a few of its save actions.
 * LoadSetting resets HospitalInfo and fills lookup dictionaries from the local cache and the
 * service. It then fetches the current hospital record and creates the screen's commands.
 * SetCommonPassword validates a password, sends its MD5 hash and masks the stored value. SaveData
 * sends HospitalInfo with POST or PUT and then calls FindHospitalYbData to reload the insurance
 * list. LoadDipSetting fetches the DIP setting unless IsWeiShengJu is "2".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Renneza.Service.Client.Network;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
namespace RenneZa.His.WeiHu.Fragments
{
    public partial class HospitalManageViewModel : ListViewModel<ExpandoObject>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SetCommonPassword(GyDictHospitalInfo hospital, string value)
        {
            // A null or empty value returns at once, so no request is sent and
            // hospital.CommonPassword is left as it was.
            if (!string.IsNullOrEmpty(value))
            {
                // The check runs before hashing. A failed check throws to the caller, and no
                // request is sent.
                if (!Regex.IsMatch(value, SysConstant.PasswordRegex))
                {
                    throw new Exception("初始密码只能是数字，字母和下划线！");
                }
                // The server receives only the MD5 hash of the value, never the plain text.
                await ServiceRequestV2.Post("Doctor/SetCommonPassword").Add("CommonPassword", NetUtils.Md5(value, false), false).RequestAsync("", true, 1);
                // This runs only after the awaited request returns. The model then holds a mask
                // instead of the typed password.
                hospital.CommonPassword = "******";
                Messager?.Success("初始密码设置成功");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void SaveData(bool isAdd)
        {
            // Whether POST or PUT is used depends on isAdd, and the whole HospitalInfo goes as
            // JSON data values. Because the method is async void, an exception here cannot be
            // observed by the caller.
            var succ = (await (isAdd ? ServiceRequestV2.Post() : ServiceRequestV2.Put()).Json().AddDataValues(HospitalInfo).RequestAsync("", true, 1)).Status;
            {
                if (succ)
                {
                    // For example, isAdd true builds "医保基础数据新建成功", and false builds "医保基础数据保存成功".
                    WdWinUtils.Alert("医保基础数据" + (isAdd ? "新建" : "保存") + "成功", "BHM");
                    // The list reload is fired without being awaited, because FindHospitalYbData
                    // is async void.
                    FindHospitalYbData();
                }
            }
        }

        /// <summary>
        /// 加载医保机构
        /// </summary>
        private async void FindHospitalYbData()
        {
            var list = await ServiceRequestV2.Get("Hospital/HospitalInfo/List").RequestList<ExpandoObject>("");
            // A new collection replaces the old one, so bindings see a new instance rather than
            // item-by-item changes.
            YiBaoDatas = new ObservableCollection<object>(list);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void LoadSetting()
        {
            try
            {
                Loading?.Show(null);
                // A blank HospitalInfo is created first, so no values from an earlier load remain.
                HospitalInfo = new GyDictHospitalInfo();
                IsWeiShengJu = Common.His.his.Iswsj;
                CurrentOrgLevel = Common.His.his.OrgLevel;
                LoadOrgData(Common.His.his.HospitalCode, true, 1);

                // LoadTableData reads the local cache, so every lookup below must wait until the
                // cache is loaded. The loading indicator is shown again once the wait ends.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                Loading?.Show(null);

                // Each lookup reads the DictionaryValue rows whose Type matches, ordered by
                // OrderNo, and maps Value to Name. A duplicate Value makes ToDictionary throw. The
                // catch below then shows the error, and every property after that point stays
                // unset.
                var list = HisLocalCacheUtil.LoadTableData("DictionaryValue", new Dictionary<string, object>
                {
                     {"Type", "OrgLevel" }
                }, "OrderNo");
                OrgLevelDatas = list.ToDictionary(x => x.Value, x => x.Name);
                list = HisLocalCacheUtil.LoadTableData("DictionaryValue", new Dictionary<string, object>
                {
                     {"Type", "OrgType" }
                }, "OrderNo");
                OrgTypeDatas = list.ToDictionary(x => x.Value, x => x.Name);

                list = HisLocalCacheUtil.LoadTableData("DictionaryValue", new Dictionary<string, object>
                {
                     {"Type", "TrueFalse" }
                }, "OrderNo");

                TrueFalseDatas = list.ToDictionary(x => x.Value, x => x.Name);

                // The parameter is looked up with the default "0", and IsUseCommonPwd takes the
                // result of HaveHisParam.
                IsUseCommonPwd = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100291, "0", "数字【0，1】，是否医生默认密码为自身医院初始密码", false);

                //医院机构性质
                var attributeDatas = await ServiceRequestV2.Get("system/BaseHospitalType/Get").RequestList<BaseHospitalType>("");
                AttributeDatas = attributeDatas;
                // Maps each HospitalTypeCode to its HospitalTypeName. A repeated code throws, as
                // with the cached lookups.
                OrgAttributeDatas = attributeDatas.ToDictionary<BaseHospitalType, object, object>(x => x.HospitalTypeCode, x => x.HospitalTypeName);

                list = HisLocalCacheUtil.LoadTableData("DictionaryValue", new Dictionary<string, object>
                {
                     {"Type", "RemoteType" }
                }, "OrderNo");
                RemoteDatas = list.ToDictionary(x => x.Value, x => x.Name);

                list = HisLocalCacheUtil.LoadTableData("DictionaryValue", new Dictionary<string, object>
                {
                     {"Type", "HealthPlatform" }
                }, "OrderNo");
                HealthPlatform = list.ToDictionary(x => x.Value, x => x.Name);


                list = HisLocalCacheUtil.LoadTableData("DictionaryValue", new Dictionary<string, object>
                {
                     {"Type", "HospitalYaoPinComeFrom" }
                }, "OrderNo");
                YaoPinComeFrom = list.ToDictionary(x => x.Value, x => x.Name);

                list = HisLocalCacheUtil.LoadTableData("DictionaryValue", new Dictionary<string, object>
                {
                     {"Type", "HospitalOrgLevel" }
                }, "OrderNo");
                YbOrgLevelDatas = list.ToDictionary(x => x.Value, x => x.Name);

                // If the service returns null here, reading HospitalCode on the next line throws,
                // and the catch reports the error.
                var attr = await ServiceRequestV2.Get("/System/Hospital/HospitalInfo/S/Get/WithOutAudit").RequestOne<GyDictHospitalInfo>("");

                ParentCode = attr.HospitalCode.ToString();
                CurrentDate = DateTime.Now.ToString(HisUtils.DateFomatShort);

                // The keys are the labels shown to the user, and the values are sample outputs
                // built from the current date. For example, "机构编码[MMdd]" becomes today's month and
                // day followed by "xxx".
                PrefixDatas = new Dictionary<object, object>
                {
                    {"(权限文件夹类型)", "(权限文件夹类型)" },
                    {"机构编码[MMdd]", DateTime.Now.ToString("MMdd")+"xxx" },
                    {"UTC[yyyyMMdd]", DateTime.Now.ToString("yyyyMMdd")+"00001" },
                    {"国家代码[yyyyMMdd]", DateTime.Now.ToString("yyyyMMdd")+"xxx" },
                    {"民族代码[yyyyMMdd]", DateTime.Now.ToString("yyyyMMdd")+"xxx" }
                };

                // The keys are the HospitalType enum names as strings, so a selected key can be
                // compared with HospitalType.X.ToString().
                HospitalTypeDatas = new Dictionary<object, object>()
                {
                    {HospitalType.Self.ToString() , "本院机构" },
                    {HospitalType.Province.ToString() , "省级机构" },
                    {HospitalType.City.ToString() , "市级机构" },
                    {HospitalType.Area.ToString() , "区级机构" }
                };

                IsWeiHu = Common.His.IsWeiHuOrg;

                // The commands are created last. If any step above fails, they stay unassigned.
                CommandHospitalOptation = new ActionCommand(HospitalOptation);
                CommandSave = new ActionCommand(OnCommandSave);
                CommandSaveGuiZe = new ActionCommand(OnCommandSaveGuiZe);
                CommandGetAttr = new ActionCommand(OnCommandGetAttr);
                CommandSaveDip = new ActionCommand(SaveDipInfo);
                CommandNewHospitalYb = new ActionCommand(NewHospitalYb);
                CommandEditHospitalYb = new ActionCommand(EditHospitalYb);
                CommandWomanChild = new ActionCommand(UploadWomanChild);
                CommandCommonPassword = new ActionCommand(CommonPassword);
                CommandCopyChangeCode = new ActionCommand(CopyChangeCode);
            }
            catch (Exception ex)
            {
                // Any failure during loading is shown as an error alert rather than rethrown.
                WdWinUtils.Alert(Messager, ex.Message, IconType.Error, "BHM");
            }
            finally
            {
                // The indicator is hidden on success and on failure.
                Loading?.Hide();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void LoadDipSetting()
        {
            try
            {
                // When IsWeiShengJu is "2", no request is made and DipSetting keeps its previous
                // value.
                if (!"2".Equals(IsWeiShengJu))
                {
                    var dipSetting = await ServiceRequestV2.Get("/HealthInsurance/Dip/Setting/Get").RequestOne<HospitalDipSetting>("");
                    if (dipSetting == null)
                    {
                        // When the server returns no setting, a default is built from the current
                        // HospitalInfo.HospitalCode.
                        dipSetting = new HospitalDipSetting() { HospitalCode = HospitalInfo.HospitalCode, HospitalType = "中国-中国" };
                    }
                    // A setting without an AppId is flagged IsAdd, even when it came from the
                    // server.
                    if (string.IsNullOrEmpty(dipSetting.AppId))
                    {
                        dipSetting.IsAdd = true;
                    }
                    DipSetting = dipSetting;
                }
            }
            catch
            {
            }
        }
    }
}
