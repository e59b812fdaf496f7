/*
 * Sends edits of the organisation management view to the back-end service and, for the DIP
 * settings, to the external DIP platform. Update saves a new or edited hospital record,
 * SaveOrUpdateProvinceRule saves the inpatient number rule, and SaveOrUpdateLicense saves the DIP
 * settings locally before registering or modifying the organisation on the platform. Each one
 * validates view-model state first and stops with a warning on the first failed check. Flags such
 * as IsEdit, IsAddOrg, HaveGuiZeRow and DipSetting.IsAdd choose between the save and edit
 * endpoints and are updated after success, so the next call takes the other path.
 */
using NPOI.HSSF.UserModel;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Helper;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Busi.DIP;
using RenneZa.ThirdParty.Api.Busi.DIP.Request;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Api.Busi.ComLib.Enum;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// 机构管理
    /// </summary>
    public partial class HospitalManageViewModel : ListViewModel<ExpandoObject>
    {
        // 3.编辑
        private async void Update()
        {
            try
            {
                var gyDictHospitalInfo = HospitalInfo;

                // The loader is shown before any check, so the finally block hides it on every
                // path, early returns included.
                Loading.Show();
                if (!IsAddOrg)
                {
                    return;
                }

                // 验证
                if (!IsEdit && string.IsNullOrEmpty(QuXianValue))
                {
                    // 上级机构编码
                    gyDictHospitalInfo.ParentCode = QuXianValue;
                    Messager?.Warning("上级机构为空，保存失败");
                    return;
                }

                if (!IsEdit)
                {
                    if (string.IsNullOrEmpty(gyDictHospitalInfo.HospitalName))
                    {
                        Messager?.Warning("机构名称为空，保存失败");
                        return;
                    }
                    // 上级机构编码
                    gyDictHospitalInfo.ParentCode = QuXianValue;
                }

                try
                {
                    // The URL suffix follows IsEdit: "/edit" for an existing record and "/save"
                    // for a new one.
                    var r = await ServiceRequestV2.Post($"/wd/admin/dict/hospitalInfo{(IsEdit ? "/edit" : "/save")}")
                        .Json().AddDataValues(gyDictHospitalInfo)
                        .RequestAsync("", true, 1); // 新增、修改机构

                    string tipMessage = "保存成功";
                    // On edit, the displayed name is refreshed from the saved data; on add,
                    // HospitalInfo is replaced with the "HospitalInfo" object from the response.
                    if (IsEdit)
                    {
                        HospitalName = gyDictHospitalInfo.HospitalName;
                        tipMessage = "修改成功";
                    }
                    else
                    {
                        HospitalInfo = r.One<GyDictHospitalInfo>("HospitalInfo");
                    }

                    Messager?.Send(tipMessage, IconType.Success);
                    // Both flags are cleared so the form leaves add or edit mode, and the view is
                    // asked to select tab index 1 if a handler is attached.
                    IsAddOrg = false;
                    IsEdit = false;
                    SelectTabControlIndex?.Invoke(1);
                }
                catch (Exception ex)
                {
                    // The inner catch reports request failures with an error icon; the outer catch
                    // only receives exceptions thrown before the request.
                    Messager?.Send(ex.Message, IconType.Error);
                }
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading.Hide();
            }
        }

        private async void SaveOrUpdateProvinceRule()
        {
            try
            {
                //1、前缀验证
                if (string.IsNullOrWhiteSpace(QianZhui))
                {
                    Messager?.Warning("前缀不能为空");
                    return;
                }

                //2、起始产生数验证
                if (!BeginCode.HasValue)
                {
                    Messager?.Warning("顺序数不能为空");
                    return;
                }

                //3、起始编码位数验证
                if (!MaxZYCodeLength.HasValue)
                {
                    Messager?.Warning("起始编码位数不能为空");
                    return;
                }

                //4、规则验证
                if ((ZhuYuanGuiZe?.Length ?? 0) != MaxZYCodeLength)
                {
                    WdWinUtils.Alert("住院号规则必须与最大位数一致！");
                    return;
                }

                var data = new Dictionary<string, object>
                {
                    { "Prefix", QianZhui },
                    { "Increment", DiZeng },
                    { "SeedValue", BeginCode },
                    { "RowWidth", MaxZYCodeLength.GetValueOrDefault() },
                    { "PlaceholderV", BuLing },
                };

                // HaveGuiZeRow chooses "/edit" when a rule row already exists and "/save"
                // otherwise.
                await ServiceRequestV2.Post($"/wd/admin/provinceCode/hospitalRule{(HaveGuiZeRow ? "/edit" : "/save")}")
                    .AddDataValues(data, false, false).RequestAsync("", true, 1); // 新增、修改住院规则

                Messager?.Success("住院号规则保存成功");
                // After the first successful save, later saves go to the edit endpoint.
                HaveGuiZeRow = true;
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
        }

        /// <summary>
        /// HIHP 保存和修改
        /// </summary>
        private async void SaveOrUpdateLicense()
        {
            var hospitalDipSetting = DipSetting;
            // Validate fills ErrorMessage, which is shown as the warning when validation fails.
            if (!hospitalDipSetting.Validate())
            {
                Messager?.Warning(hospitalDipSetting.ErrorMessage);
                return;
            }
            Loading?.Show();

            var errorMessage = "";
            try
            {
                // 本地保存
                if (hospitalDipSetting.IsAdd && !string.IsNullOrEmpty(hospitalDipSetting.AppId))
                {
                    if (!WdWinUtils.WinConfirm("当前机构已包含有DIP注册号，重新注册会变更现有的机构代码及HIHP，请确认是否重新注册？"))
                    {
                        return;
                    }
                    hospitalDipSetting.IsAdd = false;
                }
                // The local save runs first. If it throws, the outer catch shows a warning and the
                // platform is not contacted.
                await ServiceRequestV2.Post("/wd/admin/hospital/dip")
                    .AddDataValues(hospitalDipSetting)
                    .RequestOne();
                var easClient = new DefaultWdDIPClient(hospitalDipSetting.ReqAddr);
                var eassuccess = false;
                // Enum.Parse on HospitalType runs inside the request initializers, outside the
                // inner try blocks, so an unparsable type reaches the outer catch.
                if (hospitalDipSetting.IsAdd)
                {
                    // 联网注册
                    var eRequest = new BelviVexDIPOrgRegistAddRequest
                    {
                        ClinetIp = hospitalDipSetting.ClinetIp,
                        OrgCode = hospitalDipSetting.Code,
                        OrgName = hospitalDipSetting.Name,
                        OrgType = (OrgTypeEnum)Enum.Parse(typeof(OrgTypeEnum), hospitalDipSetting.HospitalType),
                        Contacts = hospitalDipSetting.Linker,
                        Address = hospitalDipSetting.Address,
                        Phone = hospitalDipSetting.Phone,
                        RegCode = hospitalDipSetting.RegCode
                    };
                    // 联网重新注册
                    try
                    {
                        // Execute runs synchronously. Its Success flag and Message feed the final
                        // summary message.
                        var eresponse = easClient.Execute(eRequest);
                        eassuccess = eresponse.Success;
                        errorMessage = eresponse.Message;
                        if (eassuccess)
                        {
                            // The AppId issued by the platform is stored on the setting and then
                            // written back to the local service.
                            hospitalDipSetting.AppId = eresponse.AppId;
                            // 更新本地
                            try
                            {
                                await ServiceRequestV2.Post($"/wd/admin/hospital/dip/editAppId")
                                   .Add("AppId", hospitalDipSetting.AppId, false).RequestAsync("", true, 1);
                            }
                            catch (Exception)
                            {
                                // If the write-back fails, the user is alerted, the error is
                                // logged and the method returns, so no summary message appears and
                                // IsAdd is not cleared.
                                var message = $"当前注册到平台数据已保存，请更改ReqAddr：{hospitalDipSetting.AppId}到配置文件后，重启程序！";
                                WdWinUtils.Alert(message);
                                log.Error(message);
                                return;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Platform exceptions are alerted and logged, and eassuccess stays false,
                        // so the summary reports a partial failure.
                        WdWinUtils.Alert(ex.Message);
                        log.Error(ex.Message + ex.StackTrace);
                    }
                }
                else
                {
                    var eRequest = new BelviVexDIPOrgRegistModifyRequest
                    {
                        AppId = hospitalDipSetting.AppId,
                        OrgCode = hospitalDipSetting.Code,
                        OrgName = hospitalDipSetting.Name,
                        OrgType = (OrgTypeEnum)Enum.Parse(typeof(OrgTypeEnum), hospitalDipSetting.HospitalType),
                        Contacts = hospitalDipSetting.Linker,
                        Address = hospitalDipSetting.Address,
                        Phone = hospitalDipSetting.Phone
                    };
                    try
                    {
                        var eresponse = easClient.Execute(eRequest);
                        eassuccess = eresponse.Success;
                        errorMessage = eresponse.Message;
                    }
                    catch (Exception ex)
                    {
                        WdWinUtils.Alert(ex.Message);
                        log.Error(ex.Message + ex.StackTrace);
                    }
                }
                // opName reads IsAdd before it is cleared below, so it names the branch that just
                // ran.
                var opName = hospitalDipSetting.IsAdd ? "注册" : "修改";
                // Reaching this line means the local save succeeded, so the failure text reports a
                // local success with a failed platform sync and includes the platform's message.
                Messager?.Success(eassuccess ? "保存成功" : $"本地{opName}成功，已同步至平台{opName}失败，原因：【{errorMessage}】。如果认为平台功能会影响正常使用，请忽略该提示。");

                if (eassuccess)
                {
                    // IsAdd is cleared only when the platform call succeeds, so after a failure
                    // the next save attempts registration again.
                    hospitalDipSetting.IsAdd = false;
                }
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
